/*
 * Skin variant for a dialog tree: ModifierSkin swaps the objects and lights icons to the sprites
 * set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;


public class SkinForDialogTree : SkinGeneric 
{
    public Image iconeObjets;
    public Image iconeLights;
    public Sprite objets;
    public Sprite lights;

    public override void ModifierSkin()
    {
        iconeObjets.sprite = objets;
        iconeLights.sprite = lights; 
    }

}

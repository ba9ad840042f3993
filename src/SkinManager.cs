/*
 * Collects every SkinGeneric under parent, including inactive ones and parent itself, and calls
 * ModifierSkin on each in hierarchy order. lesSkins is refilled on every call, so its inspector
 * contents do not matter.
 */
using UnityEngine;
using UnityEngine.UI;


public class SkinManager : MonoBehaviour {

    public SkinGeneric[] lesSkins;
    public GameObject parent;

    public void GenererSkinPelbetecLighting ()
    {
        lesSkins = parent.GetComponentsInChildren<SkinGeneric>(true); 
        foreach (SkinGeneric skin in lesSkins)
        {
            skin.ModifierSkin(); 
        }     
    }
}

/*
 * Re-skins the confirmation dialog. ModifierSkin recolors the window and title backgrounds, sets
 * the close cross to white, and swaps the Cancel and OK button sprites.
 */
using UnityEngine;
using UnityEngine.UI;


public class SkinForPanelConfirmation : SkinGeneric
{

    public Image imFondWindow;
    public Image imFondTitre;
    public Image imCroixFermer;
    public Image imButtonAnnuler;
    public Image imButtonOk;

    public Sprite ButtonAnnuler;
    public Sprite ButtonOk;

    public Color FondWindow;
    public Color FondTitre;

    void Awake()
    {
    }

    public override void ModifierSkin()
    {
        imFondWindow.color = FondWindow;
        imFondTitre.color = FondTitre;
        // White leaves the cross sprite untinted, whatever color the skin gives the title bar.
        imCroixFermer.color = Color.white;
        imButtonAnnuler.sprite = ButtonAnnuler;
        imButtonOk.sprite = ButtonOk;
    }
}

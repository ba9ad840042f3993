/*
 * Re-skins the About panel. ModifierSkin recolors the window and title backgrounds, forces the
 * close cross to white, and swaps the logo, icon and OK button sprites.
 */
using UnityEngine;
using UnityEngine.UI;


public class SkinForPanelAbout : SkinGeneric {

    public Image imFondWindow;
    public Image imFondTitre;
    public Image imCroixFermer;
    public Image imLogoTitre;
    public Image imIcone;
    public Image imButtonOK;

    public Color FondWindow;
    public Color FondTitre;
    public Sprite LogoTitre;
    public Sprite Icone;
    public Sprite ButtonOK;

    void Awake()
    {
    }

    /// <summary>
    /// Every Image reference must be assigned, or the call throws partway and the later fields keep
    /// their old look.
    /// </summary>
    public override void ModifierSkin()
    {
        imFondWindow.color = FondWindow;
        imFondTitre.color = FondTitre;
        imCroixFermer.color = Color.white;
        imLogoTitre.sprite = LogoTitre;
        imIcone.sprite = Icone;
        imButtonOK.sprite = ButtonOK;
    }
}

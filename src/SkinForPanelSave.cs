/*
 * ModifierSkin colours the window, title and list backgrounds and swaps the logo and home sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelSave : SkinGeneric {

	public Image imFondWindow;
	public Image imFondTitre;
	public Image imLogoTitre;
	public Image imCroixFermer;
	public Image imButtonHome;
	public Image imFondListe;
	// Use this for initialization
	void Awake () {
	}

    override public void ModifierSkin()
    {
		imFondWindow.color = FondWindow;
		imFondTitre.color = FondTitre;
		imCroixFermer.color = Color.white;
		// The list background reuses the title colour.
		imFondListe.color = FondTitre;
		imButtonHome.sprite = ButtonHome;
		imLogoTitre.sprite = LogoTitre;
    }
	public Sprite LogoTitre;
	public Sprite ButtonHome;

	public Color FondWindow;
	public Color FondTitre;
}

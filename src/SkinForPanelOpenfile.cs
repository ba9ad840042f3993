/*
 * ModifierSkin swaps the logo and home sprites and colours the window, list, title and cancel
 * images.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelOpenfile : SkinGeneric {

	public Image imFondWindow;
	public Image imFondListe;
	public Image imFondTitre;
	public Image imButtonAnnuler;
	public Image imResize;
	public Image imLogoTitre;
	public Image imHome;

	public Sprite LogoTitre;
	public Sprite Home;

	public Color FondWindow;
	public Color FondListe;
	public Color FondTitre;

    // Use this for initialization
    void Awake()
    {
    }

    override public void ModifierSkin()
    {
		imLogoTitre.sprite = LogoTitre;
		imHome.sprite = Home;

		imFondWindow.color = FondWindow;
		imFondListe.color = FondListe;
		imFondTitre.color = FondTitre;
		// The cancel button uses the list background colour, not a colour of its own.
		imButtonAnnuler.color = FondListe;
		imResize.color = Color.white;
    }
}

/*
 * ModifierSkin swaps the logo and four button sprites and colours the window, list, info and title
 * backgrounds, then sets the close and resize controls to white.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelScene : SkinGeneric {

	public Image imFondWindow;
	public Image imFondListe;
	public Image imFondInfos;
	public Image imFondInfosLight;
	public Image imFondTitre;
	public Image imCroixFermer;
	public Image imButtonResize;
	public Image imLogoTitre;
	public Image imButtonObjet;
	public Image imButtonPatch ;
	public Image imButtonPoubelle ;
	public Image imButtonHome ;

	public Sprite LogoTitre;
	public Sprite ButtonObjet;
	public Sprite ButtonPatch;
	public Sprite ButtonPoubelle;
	public Sprite ButtonHome;

	public Color FondWindow;
	public Color FondListe;
	public Color FondTitre;

    override public void ModifierSkin()
    {
		imLogoTitre.sprite = LogoTitre;
		imButtonObjet.sprite = ButtonObjet;
		imButtonPatch.sprite = ButtonPatch;
		imButtonHome.sprite = ButtonHome;
		imButtonPoubelle.sprite = ButtonPoubelle;

		imFondWindow.color = FondWindow;
		imFondListe.color = FondListe;
		// The list, info and light-info backgrounds all take FondListe; only the window and title
		// have colours of their own.
		imFondInfos.color = FondListe;
		imFondInfosLight.color = FondListe;
		imFondTitre.color = FondTitre;
		imCroixFermer.color = Color.white;
		imButtonResize.color = Color.white;
    }
}

/*
 * ModifierSkin colours the panel's window, title and inner backgrounds and swaps the sprites of
 * its logo, icon, OK button and three tab buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelOptions : SkinGeneric {

	public Image imFondWindow ;
	public Image imFondTitre;
	public Image imLogoTitre;
	public Image imCroixFermer;
	public Image ImageFond1;
	public Image ImageFond2;
	public Image ImageFond3;
	public Image ImageFond4;
	public Image ImageFond5;
	public Image imButtonOk;
	public Image imButtonGeneral;
	public Image imButtonReseaux;
	public Image imButtonGraphisme;
	public Image imIcone;

	public Sprite LogoTitre;
	public Sprite ButtonOk;
	public Sprite ButtonGeneral;
	public Sprite ButtonReseaux;
	public Sprite ButtonGraphisme;
	public Sprite icone;

	public Color FondWindow;
	public Color FondTitre;
	public Color FondWin;

    // Use this for initialization
    void Awake()
    {
    }

    override public void ModifierSkin()
    {
		imFondWindow.color = FondWindow;
		imFondTitre.color = FondTitre;
		imLogoTitre.sprite = LogoTitre;
		imCroixFermer.color = Color.white;
		imButtonOk.sprite = ButtonOk;
		imIcone.sprite = icone;
		imButtonGeneral.sprite = ButtonGeneral;
		imButtonReseaux.sprite = ButtonReseaux;
		imButtonGraphisme.sprite = ButtonGraphisme;
		// All five inner backgrounds share FondWin, which is separate from the outer FondWindow
		// colour.
		ImageFond1.color = FondWin;
		ImageFond2.color = FondWin;
		ImageFond3.color = FondWin;
		ImageFond4.color = FondWin;
		ImageFond5.color = FondWin;
    }
}

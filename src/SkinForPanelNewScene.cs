/*
 * ModifierSkin reskins the panel: it colours the window and title backgrounds, swaps the logo,
 * button and toggle sprites, and resets the close cross.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelNewScene : SkinGeneric {

	public Image imFondWindow;
	public Image imFondTitre;
	public Image imLogoTitre;
	public Image imCroixFermer;
	public Image imButtonFermer;
	public Image imButtonOk;
	public Image imToggleBack1;
	public Image imToggleCheck1;

	public Sprite ToggleBack;
	public Sprite ToggleCheck;
	public Sprite LogoTitre;
	public Sprite ButtonFermer;
	public Sprite ButtonOk;

	public Color FondWindow;
	public Color FondTitre;

	// Use this for initialization
	void Awake () {
	}

    override public void ModifierSkin()
    {
		imFondWindow.color = FondWindow;
		imFondTitre.color = FondTitre;
		imLogoTitre.sprite = LogoTitre;
		// The close cross takes no skin colour; each call sets it to plain white.
		imCroixFermer.color = Color.white;
		imButtonFermer.sprite = ButtonFermer;
		imButtonOk.sprite = ButtonOk;
		imToggleBack1.sprite = ToggleBack;
		imToggleCheck1.sprite = ToggleCheck;
    }
}

/*
 * ModifierSkin colours the window background and swaps the two answer buttons' sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelPatch : SkinGeneric {


	public Image imFondWindow;
	public Image imButtonNon;
	public Image imButtonOui;

	public Sprite ButtonNon;
	public Sprite ButtonOui;

	public Color FondWindow;

	// Use this for initialization
	void Awake () {
	}

    override public void ModifierSkin()
    {
		imFondWindow.color = FondWindow;
		imButtonNon.sprite = ButtonNon;
		imButtonOui.sprite = ButtonOui;
    }
}

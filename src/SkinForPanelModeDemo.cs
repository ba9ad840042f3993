/*
 * Applies the panel skin when ModifierSkin is called: both backgrounds get their colours, and one
 * icon sprite fills both the window and the title images.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelModeDemo : SkinGeneric {

	public Image imFondWindow;
	public Image imFondTitre;
	public Image imIconeTitre;
	public Image imIcone;

	public Sprite icone;

	public Color FondWindow;
	public Color FondTitre;

	void Awake () {
	}

    override public void ModifierSkin()
    {
		imFondWindow.color = FondWindow;
		imFondTitre.color = FondTitre;
		imIcone.sprite = icone;
		imIconeTitre.sprite = icone;
    }
}

/*
 * ModifierSkin gives every text label the single texte colour, gives both background bands the
 * fond colour and swaps the icon sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinSplashScreen : SkinGeneric {

	public Image fondHaut;
	public Image fondBas;
	public Image icone;

	public Sprite spIcone;

	public Text version;
	public Text connect;
	public Text mode;
	public Text Desc1;
	public Text Desc2;
	public Text Desc3;
	public Text Desc4;

	public Color fond;
	public Color texte;


	public override void ModifierSkin () {
		version.color = texte;
		connect.color = texte;
		icone.sprite = spIcone;
		mode.color = texte;
		Desc1.color = texte;
		Desc2.color = texte;
		Desc3.color = texte;
		Desc4.color = texte;
		fondBas.color = fond;
		fondHaut.color = fond;
	}
}

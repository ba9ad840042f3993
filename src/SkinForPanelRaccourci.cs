/*
 * ModifierSkin colours the panel backgrounds and swaps the icon, then forces the icon's placement.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelRaccourci : SkinGeneric {

	public Image imFondWindow ;
    public Image imFond1;
    public Image imFond2;
	public Image imFondTitre;
	public Image imIcone;
	public Image imCroixFermer;

	public Sprite icone;

	public Color FondWindow;
    public Color Fond;
    public Color FontTitre;

	// Use this for initialization
	void Awake () {
	}

    override public void ModifierSkin()
    {
		imFondWindow.color = FondWindow;
		imFondTitre.color = FontTitre;
        imFond1.color = Fond;
        imFond2.color = Fond;

		imCroixFermer.color = Color.white;

		imIcone.sprite = icone;

		// The icon's rect is set to 24 by 24 units at anchored x 8, so each sprite set here shows
		// at that size.
		RectTransform rt = imIcone.GetComponent<RectTransform>();
		rt.anchoredPosition = new Vector2(8.0f,0.0f);
		rt.sizeDelta = new Vector2 (24.0f, 24.0f);
    }
}

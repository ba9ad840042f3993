/*
 * Re-skins the camera-movement pad. ModifierSkin swaps the four arrow and four zoom sprites, and
 * it also moves each button to a fixed anchored position, so applying the skin changes the layout
 * as well as the look.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelCamMvt : SkinGeneric {

    public Image Imhaut;
    public Image Imbas;
    public Image Imgauche;
    public Image Imdroit;
    public Image ImZoomPlusPLus;
    public Image ImZoomMoinsMoins;
    public Image ImZoomMoins;
    public Image ImZoomPlus;

    public Sprite haut;
    public Sprite bas;
    public Sprite gauche;
    public Sprite droite;
    public Sprite zoomPlus;
    public Sprite zoomMoins;


    void Awake()
    {
    }

    public override void ModifierSkin()
    {
        Imhaut.sprite = haut;
        Imbas.sprite = bas;
        Imgauche.sprite = gauche;
        Imdroit.sprite = droite;
        // The arrows form a cross centered on x = 17. Down, left and right share y = -35, left and
        // right sit 48 units to either side, and up is 48 above down.
        Imhaut.rectTransform.anchoredPosition = new Vector2(17, 13);
        Imbas.rectTransform.anchoredPosition = new Vector2(17, -35);
        Imgauche.rectTransform.anchoredPosition = new Vector2(-31, -35);
        Imdroit.rectTransform.anchoredPosition = new Vector2(65, -35);
        // The zoom buttons sit in one row at y = -90, spaced 35 apart from -25 to 80. The two left
        // ones get the minus sprite and the two right ones the plus sprite.
        ImZoomPlusPLus.rectTransform.anchoredPosition = new Vector2(80, -90);
        ImZoomPlus.rectTransform.anchoredPosition = new Vector2(45, -90);
        ImZoomMoins.rectTransform.anchoredPosition = new Vector2(10, -90);
        ImZoomMoinsMoins.rectTransform.anchoredPosition = new Vector2(-25, -90);
        ImZoomPlusPLus.sprite = zoomPlus;
        ImZoomMoinsMoins.sprite = zoomMoins;
        ImZoomMoins.sprite = zoomMoins;
        ImZoomPlus.sprite = zoomPlus;
    }

}

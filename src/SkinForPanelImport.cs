/*
 * Re-skins the import panel. ModifierSkin colors the window with FondWindow and both the list and
 * title backgrounds with FondTitre, swaps the logo, home and four arrow sprites, and resets three
 * images to white.
 */
using UnityEngine;
using UnityEngine.UI;


public class SkinForPanelImport : SkinGeneric {

    public Image imFondWindow;
    public Image imFondListe;
    public Image imFondTitre;
    public Image imLogoTitre;
    public Image imCroixFermer;
    public Image imButtonHome;
    public Image imFlecheHaut;
    public Image imFlecheGauche;
    public Image imFlecheBas;
    public Image imFlecheDroite;
    public Image imButtonImporter;
    public Image imResize;

    public Sprite ButtonHome; 
    public Sprite LogoTitre;
    public Sprite FlecheHaut;
    public Sprite FlecheGauche;
    public Sprite FlecheBas;
    public Sprite FlecheDroite;


    public Color FondWindow;
    public Color FondTitre;

    void Awake()
    {
    }

    public override void ModifierSkin()
    {
        imFondWindow.color = FondWindow;
        // The file list reuses the title color, because the panel has no separate list color
        // field.
        imFondListe.color = FondTitre;
        imFondTitre.color = FondTitre;
        imCroixFermer.color = Color.white;
        imLogoTitre.sprite = LogoTitre;
        imButtonHome.sprite = ButtonHome;
        imFlecheHaut.sprite = FlecheHaut;
        imFlecheGauche.sprite = FlecheGauche;
        imFlecheBas.sprite = FlecheBas;
        imFlecheDroite.sprite = FlecheDroite;
        // The import button and the resize handle only get a white tint; their sprites stay
        // whatever the prefab holds.
        imButtonImporter.color = Color.white;
        imResize.color = Color.white;
    }
}

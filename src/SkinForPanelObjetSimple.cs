/*
 * ModifierSkin reskins the panel. Each sprite field is copied onto the image field that has the
 * same name without its leading s. This covers the six shape buttons, OK, the title and the four
 * arrows. After that, the title and window backgrounds get their colours and the close cross is
 * set to white.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelObjetSimple : SkinGeneric {

	public Image boutonCube ;
	public Image boutonSphere ;
	public Image boutonCylindre ;
	public Image boutonPlane ;
	public Image boutonCone ;
	public Image boutonPyramide ;
	public Image boutonOk ;
	public Image imageTitre ;

	public Image flecheGauche ;
	public Image flecheHaut ;
	public Image flecheBas ;
	public Image flecheDroite ;

	public Sprite sboutonCube ;
	public Sprite sboutonSphere ;
	public Sprite sboutonCylindre ;
	public Sprite sboutonPlane ;
	public Sprite sboutonCone ;
	public Sprite sboutonPyramide ;
	public Sprite sboutonOk ;
	public Sprite simageTitre ;

	public Sprite sflecheGauche ;
	public Sprite sflecheHaut ;
	public Sprite sflecheBas ;
	public Sprite sflecheDroite ;

	public Image imfondTitre;
	public Image imfondWindow;
	public Image imCroixFermeture;

	public Color fondTitre;
	public Color fondWindow;

	// Use this for initialization
	void Awake () {
	}

    public override void ModifierSkin()
    {
        // Every Image field must be assigned in the Inspector; an unassigned one throws here, so
        // the remaining lines do not run.
        boutonCube.sprite = sboutonCube;
        boutonSphere.sprite = sboutonSphere;
        boutonCylindre.sprite = sboutonCylindre;
        boutonPlane.sprite = sboutonPlane;
        boutonCone.sprite = sboutonCone;
        boutonPyramide.sprite = sboutonPyramide;
        boutonOk.sprite = sboutonOk;
        imageTitre.sprite = simageTitre;

        flecheGauche.sprite = sflecheGauche;
        flecheHaut.sprite = sflecheHaut;
        flecheBas.sprite = sflecheBas;
        flecheDroite.sprite = sflecheDroite;

		imfondTitre.color = fondTitre;
		imfondWindow.color = fondWindow;
		imCroixFermeture.color = Color.white;
    }
}

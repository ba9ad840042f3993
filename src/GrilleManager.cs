/*
 * Shows, hides and sizes a grid drawn as a cube in interior mode or as a flat plane in exterior
 * mode, and tiles three materials to match its size. Both resize methods end in modifierSizeUV;
 * changeUnite and modifierPrecision only store factors, which apply at the next resize.
 */
using UnityEngine;

public class GrilleManager : MonoBehaviour {
    public float sizeX;
    public float sizeY;
    public GameObject cubeGrille;
    public GameObject planGrille;
	public bool grilleVisible;
	public Material sol;
	public Material cote;
	public Material face;

	//coeficient pour modifier l'UV d'une unite
	public float coefUnite = 1.0f;
	/// <summary>
	/// Second multiplier on the texture tiling, applied together with coefUnite.
	/// </summary>
	public float precis = 1.0f;

	// Use this for initialization
	void Start () {
	}
	
	public bool afficherGrille(bool interieur){
		// Flips the shared flag but sets only the object for the given mode, so the other object
		// keeps whatever state it had.
		grilleVisible = !grilleVisible;
		if(interieur)//affiche le cube
			cubeGrille.SetActive(grilleVisible);
		else//affiche le plan
			planGrille.SetActive(grilleVisible);
		return grilleVisible;
	}
	public void cacherGrille(bool interieur){
		grilleVisible = false;
		cubeGrille.SetActive (false);
		planGrille.SetActive (false);
	}
	public void afficherGrilleForcing(bool interieur){
		grilleVisible = true;
		cubeGrille.SetActive (interieur);
		planGrille.SetActive (!interieur);
	}
	public void ModifierSizeGrille(Vector3 dim){
        // Shrunk to 99.5% and raised by half its height so its base sits at zero, e.g. dim.y 3
        // puts its centre at 1.5.
        cubeGrille.transform.localScale = dim*0.995f;
        cubeGrille.transform.localPosition = new Vector3(0,dim.y*0.5f,0);
		modifierSizeUV (dim);
	}
	public void ModifierSizeGrilleExt(Vector3 dim){
		planGrille.transform.localScale = dim;
		planGrille.transform.localPosition = new Vector3 (0, 0.01f, 0);
		modifierSizeUV (dim);
	}

	public void modifierSizeUV(Vector3 dim){
		// e.g. dim (4,3,2) with both factors at 1 tiles the floor (4,2), the side (2,3) and the
		// face (4,3).
		sol.mainTextureScale = new Vector2 (dim.x * coefUnite * precis, dim.z * coefUnite *precis);
		cote.mainTextureScale = new Vector2 (dim.z * coefUnite *precis, dim.y * coefUnite *precis);
		face.mainTextureScale = new Vector2 (dim.x * coefUnite *precis, dim.y * coefUnite *precis);
	}

	public void changeUnite(float coef){
		coefUnite = coef;
	}

	public void modifierPrecision(float val){
		precis = val;
	}
}

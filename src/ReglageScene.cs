/*
 * Builds and sizes the room around the scene. Awake reuses or creates six cube faces, each with
 * its own material, and appliquer places them from dimension and epaisseur; in exterior mode only
 * the floor is kept, at the tailleExt size. Dimension edits flow from the UI fields through
 * ValiderDimension and changeDim, which also resize the grid and mark the scene modified.
 * materiaux returns the face materials in a fixed order that texture and colour code rely on.
 */
using UnityEngine;
using UnityEngine.UI;

//reglage de l'environement (sur "Environement") : la salle et ses six faces
public class ReglageScene : MonoBehaviour
{
    public bool interieurEnv = true;
    public Vector3 dimension = new Vector3(15, 8, 20);
    public Vector3 tailleExt = new Vector3(200, 1, 200);
    public float epaisseur = 0.1f;

    public GameObject gaoSol;
    public GameObject gaoPlafond;
    public GameObject gaoMurGauche;
    public GameObject gaoMurDroit;
    public GameObject gaoFond;
    public GameObject gaoFace;

    public Material sol;
    public Material plafond;
    public Material murGauche;
    public Material murDroit;
    public Material fond;
    public Material face;

    public GameObject cubeChiffre;
    public Text texteLargeur;
    public Text texteHauteur;
    public Text texteProfondeur;
    public InputField inputLargeur;
    public InputField inputHauteur;
    public InputField inputProfondeur;
    public GrilleManager grille;

    void Awake()
    {
        // An assigned face object or material is kept and a missing one is created; the ref
        // parameter writes a new material back into its field, so materiaux returns it.
        gaoSol = creerFace(gaoSol, "Sol", ref sol);
        gaoPlafond = creerFace(gaoPlafond, "Plafond", ref plafond);
        gaoMurGauche = creerFace(gaoMurGauche, "MurGauche", ref murGauche);
        gaoMurDroit = creerFace(gaoMurDroit, "MurDroit", ref murDroit);
        gaoFond = creerFace(gaoFond, "Fond", ref fond);
        gaoFace = creerFace(gaoFace, "Face", ref face);
        appliquer();
    }

    GameObject creerFace(GameObject gao, string nom, ref Material mat)
    {
        if (gao == null)
        {
            // CreatePrimitive gives a unit cube, so the localScale set in placer equals the face
            // size in scene units.
            gao = GameObject.CreatePrimitive(PrimitiveType.Cube);
            gao.name = nom;
            gao.transform.SetParent(transform, false);
        }
        Renderer r = gao.GetComponent<Renderer>();
        if (mat == null)
        {
            mat = new Material(Shader.Find("Legacy Shaders/Diffuse"));
            mat.name = nom;
        }
        if (r != null)
        {
            r.sharedMaterial = mat;
        }
        return gao;
    }

    //place et dimensionne les six faces
    void appliquer()
    {
        float e = epaisseur;
        Vector3 d = dimension;
        if (interieurEnv)
        {
            // The floor's top lies at y = 0 (centre -e/2, thickness e); it covers the room
            // footprint inside and the tailleExt footprint outside.
            placer(gaoSol, new Vector3(0, -e * 0.5f, 0), new Vector3(d.x, e, d.z));
        }
        else
        {
            placer(gaoSol, new Vector3(0, -e * 0.5f, 0), new Vector3(tailleExt.x, e, tailleExt.z));
        }
        placer(gaoPlafond, new Vector3(0, d.y + e * 0.5f, 0), new Vector3(d.x, e, d.z));
        // Walls are centred half a thickness beyond the room edge so their inner faces sit exactly
        // at ±d.x/2; with a width of 15 and a thickness of 0.1, the left wall centre is at -7.55
        // and its inner face at -7.5.
        placer(gaoMurGauche, new Vector3(-(d.x + e) * 0.5f, d.y * 0.5f, 0), new Vector3(e, d.y, d.z));
        placer(gaoMurDroit, new Vector3((d.x + e) * 0.5f, d.y * 0.5f, 0), new Vector3(e, d.y, d.z));
        placer(gaoFond, new Vector3(0, d.y * 0.5f, (d.z + e) * 0.5f), new Vector3(d.x, d.y, e));
        placer(gaoFace, new Vector3(0, d.y * 0.5f, -(d.z + e) * 0.5f), new Vector3(d.x, d.y, e));
        gaoPlafond.SetActive(interieurEnv);
        gaoMurGauche.SetActive(interieurEnv);
        gaoMurDroit.SetActive(interieurEnv);
        gaoFond.SetActive(interieurEnv);
        gaoFace.SetActive(interieurEnv);
    }

    void placer(GameObject gao, Vector3 position, Vector3 taille)
    {
        gao.transform.localPosition = position;
        gao.transform.localScale = taille;
    }

    //les materiaux des six faces : 0 sol, 1 plafond, 2 mur gauche, 3 mur droit, 4 fond, 5 face
    public Material[] materiaux()
    {
        return new Material[] { sol, plafond, murGauche, murDroit, fond, face };
    }

    //nouvel environement : faces par defaut
    public void reinitEnv(bool interieur)
    {
        interieurEnv = interieur;
        // Resets every face material: the texture is removed, tiling goes back to 1x1 and the
        // colour to opaque white through ModifierCouleur.
        foreach (Material m in materiaux())
        {
            m.mainTexture = null;
            m.mainTextureScale = new Vector2(1, 1);
            ModifierCouleur(m, Color.white);
        }
        appliquer();
    }

    //changement de dimension par l'utilisateur
    public void changeDim(Vector3 dim)
    {
        // Only this path refreshes the fields and marks the scene modified.
        changeDim2(dim);
        UpdateInfos();
        ConfigManager.modifierScene();
    }

    //changement de dimension au chargement
    public void changeDim2(Vector3 dim)
    {
        dimension = dim;
        appliquer();
        if (grille != null)
        {
            // The grid follows the room size inside and the exterior size outside.
            if (interieurEnv)
                grille.ModifierSizeGrille(dimension);
            else
                grille.ModifierSizeGrilleExt(tailleExt);
        }
    }

    public void nouveauExt(Vector3 dim)
    {
        // tailleExt only sizes the floor while interieurEnv is false, but the grid is resized to
        // it in either mode.
        tailleExt = dim;
        appliquer();
        if (grille != null)
        {
            grille.ModifierSizeGrilleExt(tailleExt);
        }
    }

    //les champs du panel environement, dans l'unitee courante
    public void UpdateInfos()
    {
        string x = ConvertisseurManager.Get(dimension.x, 2);
        string y = ConvertisseurManager.Get(dimension.y, 2);
        string z = ConvertisseurManager.Get(dimension.z, 2);
        // All six widgets show the same three strings, and any widget left unassigned is skipped.
        if (inputLargeur != null) inputLargeur.text = x;
        if (inputHauteur != null) inputHauteur.text = y;
        if (inputProfondeur != null) inputProfondeur.text = z;
        if (texteLargeur != null) texteLargeur.text = x;
        if (texteHauteur != null) texteHauteur.text = y;
        if (texteProfondeur != null) texteProfondeur.text = z;
    }

    //validation des champs du panel environement
    public void ValiderDimension()
    {
        float x = lireDimension(inputLargeur, dimension.x);
        float y = lireDimension(inputHauteur, dimension.y);
        float z = lireDimension(inputProfondeur, dimension.z);
        // A zero, negative or unparsable entry rejects all three values and rewrites the fields
        // from the current dimension.
        if (x > 0 && y > 0 && z > 0)
        {
            changeDim(new Vector3(x, y, z));
        }
        else
        {
            UpdateInfos();
        }
    }

    //un champ qui n'a pas ete retape garde sa dimension exacte (son texte est arrondi a 2 decimales)
    float lireDimension(InputField champ, float valeur)
    {
        float v;
        // A dimension of 15.004 is shown with two decimals; while the field still holds that exact
        // text, 15.004 is returned instead of the rounded value.
        if (champ.text == ConvertisseurManager.Get(valeur, 2))
        {
            return valeur;
        }
        // Typed text is parsed in the current culture and converted by
        // ConvertisseurManager.Convert; unparsable text yields 0, which ValiderDimension rejects.
        return float.TryParse(champ.text, out v) ? ConvertisseurManager.Convert(v) : 0;
    }

    public void ModifierCouleur(Material mat, Color c)
    {
        // Alpha strictly between 0.05 and 1 selects the transparent shader, so 0.5 is drawn
        // transparent while 0.03 and 1 stay opaque Diffuse.
        if (c.a > 0.05f && c.a < 1)
        {
            mat.shader = Shader.Find("Transparent/Diffuse");
        }
        else
        {
            mat.shader = Shader.Find("Legacy Shaders/Diffuse");
        }
        mat.color = c;
    }

    public void afficheCubeChiffre()
    {
        if (cubeChiffre != null)
        {
            // The fields are refreshed before showing so they match the current dimension.
            UpdateInfos();
            cubeChiffre.SetActive(true);
        }
    }

    public void cacherCubeChiffre()
    {
        if (cubeChiffre != null)
        {
            cubeChiffre.SetActive(false);
        }
    }

    //la grille exterieure suit la vue de la camera (movePositionCam.PositionCam)
    public void RotationGrille(int vue)
    {
        if (grille == null || grille.planGrille == null) return;
        Vector3 angle = Vector3.zero;
        // The int is cast to the camera view enum; views not listed leave the grid at zero
        // rotation.
        switch ((movePositionCam.PositionCam)vue)
        {
            case movePositionCam.PositionCam.vue_face:
                angle = new Vector3(-90, 0, 0);
                break;
            case movePositionCam.PositionCam.vue_dos:
                angle = new Vector3(90, 0, 0);
                break;
            case movePositionCam.PositionCam.vue_gauche:
                angle = new Vector3(0, 0, -90);
                break;
            case movePositionCam.PositionCam.vue_droite:
                angle = new Vector3(0, 0, 90);
                break;
        }
        grille.planGrille.transform.localRotation = Quaternion.Euler(angle);
    }

    public void retirerTexture(string nomMat)
    {
        foreach (Material m in materiaux())
        {
            // Names are compared without the " (Instance)" suffix, so either form matches, and
            // every matching material is cleared.
            if (m.name.Replace(" (Instance)", string.Empty) == nomMat.Replace(" (Instance)", string.Empty))
            {
                m.mainTexture = null;
                m.mainTextureScale = new Vector2(1, 1);
            }
        }
    }
}

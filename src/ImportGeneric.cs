/*
 * Lets the user browse local drives and folders, pick a 3D model file or a built-in primitive,
 * preview it, and import one or more copies into the scene. Each folder and file row is a button
 * whose GameObject name holds the folder or file name. Clicks go to AllerA, AllerRacine or
 * chargement, which update the shared directoryInfo and strPath and rebuild the list. A chosen
 * model is loaded or cloned into theGameObject and parked near y = -200, where the preview camera
 * looks. It is then sized through GizmoSelect and the dimension fields, and importer duplicates it
 * into ObjectManager. afficherImporter has to run first so the extension filter and drive bar
 * exist, and file names are appended straight onto strPath, so strPath has to end with a
 * separator.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// One component holds the browsing state, the preview object theGameObject and the size input
/// fields; almost every public method is a UI callback that reads or replaces theGameObject.
/// </summary>
public class ImportGeneric : MonoBehaviour
{
    //-----------------------------------
    //Variables nécessaires a l'ordinateur
    //-----------------------------------
    public TypeImport typeImport;
	/// <summary>
	/// In this class, _Models is the only value that drives listing, loading and importing;
	/// _Texture only fills the extension filter, and _Gobos has no branch here.
	/// </summary>
	public enum TypeImport 	{ _Texture, _Models, _Gobos };
	public float vitesse = 5;
	/// <summary>
	/// Number of copies importer creates per click. It is reset to 1 after every importer call, and
	/// retirerQuantite never lowers it below 1.
	/// </summary>
	public int quantiteAjout = 1;
	/// <summary>
	/// Target size that the Create* methods write into localScale and that modifierScale rebuilds
	/// from the three fields; initScale resets it to (1,1,1).
	/// </summary>
	public Vector3 dim = new Vector3(1,1,1);
	
	/// <summary>
	/// Folder currently listed. AllerA, AllerRacine, AllerParent and allerHome replace it and then
	/// call UpdateListe to redraw.
	/// </summary>
	public DirectoryInfo directoryInfo;
	public GameObject gaoFichier;		//le panel pour le scroll des fichiers
	public GameObject prefabBoutonForFichier;
	public Scrollbar scrollFichier;
	public GameObject gaoDossier;		//le panel pour le scroll des dossiers
	public GameObject prefabBoutonForDossier;
	public Scrollbar scrollDossier;
	private string path;
	//
	public Material texPreviewForTexture;
	public Material texPreviewForModels;

	public GameObject cible;
	// gestion des extensions
	public List<string> listeExtension;

	public Texture2D thetexture;
	public ReglageScene regScene;
	 
	public GameObject theGameObject;
	public ObjectManager objetManager;
	public GameObject prefabMesh;
	//
	public Camera cameraPreview;
	/// <summary>
	/// Set to true once a preview object is ready and set back to false by detruire.
	/// </summary>
	public bool chargerOk;
	public float angle;
	public GameObject spriteChargement;
	public bool chargementEnCours;
	public List<GameObject> listePrefab;
    /// <summary>
    /// Drive and folder buttons made by ajouterButton and createDisqueDur, all destroyed in
    /// afficherImporter. File buttons are not added here; ViderListeDossier removes them instead.
    /// </summary>
    private List<GameObject> listeBouton = new List<GameObject>();
    //
    //----------------------------------
    //Variable necessaire au smartPhone
    //----------------------------------
    public List<GameObject> listeObjetInterne;

	public GameObject prefabDisqueDur;
	public GameObject gaoPanel;
	public RectTransform rectDD;
	/// <summary>
	/// -1 marks that the bar's design width has not been captured yet. The first createDisqueDur
	/// stores it, and every later call resets the bar to it before adding 32 per drive, so the
	/// width does not pile up.
	/// </summary>
	float largeurDD = -1; // largeur de la barre des disques sans leurs boutons
	// pour les taille 
	// le nombre et les dimensions
	public InputField nbElement;
	public InputField dimX; 
	public InputField dimY;
	public InputField dimZ;
	public string[] nametex3D;
    //---------------------------------- 
    public RectTransform RectDossier;
    public RectTransform RectFichier;
    public ResizeScrollBar scrollResizeDossier;
    public ResizeScrollBar scrollResizeFichier;

    public Toggle isEmitter;
    /// <summary>
    /// Path text used to build file paths. AllerA appends "name/", AllerParent appends "../",
    /// AllerRacine replaces it with a drive, and OnEnable and allerHome rebuild the home folder.
    /// </summary>
    public string strPath = string.Empty;
    public float vitesseRot = 1;
    /// <summary>
    /// File name of the last external model loaded by chargerAllFormat; importer uses it to build
    /// cheminRelatif.
    /// </summary>
    string nomObjet3D = string.Empty;

    public OBJ ObjScript;
    DAE DaeScript;
    public ZoomForPreview zooom;
    public float angleX;
    public float angleY;

    public GameObject fenetreDemo;
    public GameObject messageError;
    /// <summary>
    /// True only after chargerAllFormat succeeds. chargementGeneric and initScale clear it, and
    /// importer writes cheminRelatif only while it is set.
    /// </summary>
    bool isObjetWithPath;

    public Material defMat;
    // affiche le btn selected
    public Image LastSelected;
    /// <summary>
    /// Builds the home folder two levels up from Application.dataPath, or three levels up in the
    /// macOS editor because of the extra "/.."; for example "X/Assets" becomes
    /// "X/Assets/../System/Objects3D/".
    /// </summary>
    public void OnEnable()
    {
        string str = string.Empty;
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            str = "/..";
        }


        strPath = Application.dataPath + str + "/../System/Objects3D/";
        zooom.actif2 = false;
        messageError.SetActive(false);
        // The previous highlight is dropped so chargement does not recolour a button from an
        // earlier session.
        LastSelected = null;
    }

    public void OnDisable()
    {
        // The path is cleared here and rebuilt by the next OnEnable.
        strPath = string.Empty;
    }

    //utiliser pour faire l'affichage sur le mobile
    public void afficherImporter()
    {
        // The order matters: old buttons go first, then the extension list is cleared before
        // remplirListe adds the entries again, because otherwise each opening would duplicate
        // them.
        foreach (GameObject g in listeBouton)
        {
            DestroyImmediate(g);
        }
        listeBouton.Clear();
        listeExtension.Clear();
        remplirListe();
        createDisqueDur();
    }

    private void remplirListe()
    {
        // Extensions are stored in lower case with the leading dot, which matches the
        // Path.GetExtension(...).ToLower() test in UpdateListe.
        if (typeImport == TypeImport._Texture)
        {
            listeExtension.Add(".png");
            listeExtension.Add(".jpg");
            listeExtension.Add(".jpeg");
            listeExtension.Add(".gif");
            listeExtension.Add(".bmp");
            listeExtension.Add(".dds");
        }
        if (typeImport == TypeImport._Models)
		{
			listeExtension.Add(".obj");
			listeExtension.Add(".dae");
			listeExtension.Add(".fbx");
			listeExtension.Add(".3ds");
			listeExtension.Add(".c4d");
			listeExtension.Add(".dxf");
			listeExtension.Add(".stl");
			listeExtension.Add(".x");

            // Only the model mode resets the listed folder to strPath and draws the list; texture
            // mode fills the filter without listing.
            path = strPath;
            directoryInfo = new DirectoryInfo(strPath);
            UpdateListe();
		}
	}

	/// <summary>
	/// Creates a row under parent at vertical offset h and names it after the folder. The lambda
	/// captures bt, so each button passes itself to AllerA, which reads its name back. nomFonction
	/// is not read.
	/// </summary>
	private void ajouterButton(string s, GameObject prefab, GameObject parent, string nomFonction, float h)
	{
		GameObject bt = Instantiate(prefab) as GameObject;
        listeBouton.Add(bt);
		bt.name = s;
		bt.transform.SetParent(parent.transform, false);
		bt.transform.localScale = new Vector3(1, 1, 1);

		Text t = bt.GetComponentInChildren<Text>();
		RectTransform rect = bt.GetComponent<RectTransform>();
		rect.anchoredPosition = new Vector2(0, h);
		t.text = s;

		Button b = bt.GetComponent<Button>();
		UnityAction action = () => { AllerA(bt); };
		b.onClick.AddListener(action);
    
}

/// <summary>
/// Parents file rows under gaoDossier, not gaoFichier, so files appear below the folders in the
/// same list and are cleared by ViderListeDossier. Each click hands the button, whose name is the
/// file name, to chargement.
/// </summary>
private void ajouterButtonFichier(string s,float h)
{
	GameObject bt = Instantiate(prefabBoutonForFichier) as GameObject;
	if (bt==null)
	{
		Debug.LogError("instantiate error sur prefabBoutonForFichier");
	}
	bt.name = s;
	bt.transform.SetParent(gaoDossier.transform, false);
	bt.transform.localScale = new Vector3(1, 1, 1);
		
	Text t = bt.GetComponentInChildren<Text>();
	RectTransform rect = bt.GetComponent<RectTransform>();
	rect.anchoredPosition = new Vector2(0,h);
	t.text = s;
		
	Button b = bt.GetComponent<Button>();
	if (b==null)
	{
		Debug.LogError(" le bouton est null !!!!!");
	}
	UnityAction action = () => { chargement(bt); };
	b.onClick.AddListener(action);
}

public void createDisqueDur()
{
	// Creates one button per logical drive, with x starting at 2 and stepping by 35 while the bar
	// grows by 32. With three drives the buttons sit at x = 2, 37 and 72, and the bar is 96 wider
	// than its design width.
	string[] lecteurs = Directory.GetLogicalDrives();
	float x = 2;
	if (largeurDD < 0)
	{
		largeurDD = rectDD.sizeDelta.x;
	}
	rectDD.sizeDelta = new Vector2(largeurDD, rectDD.sizeDelta.y);
	foreach(string l in lecteurs)
	{
        GameObject bt = Instantiate(prefabDisqueDur) as GameObject;
        listeBouton.Add(bt);
		bt.transform.SetParent(gaoPanel.transform, false);
		bt.transform.localScale = new Vector3(1 ,1, 1);
		Text t = bt.GetComponentInChildren<Text>();
        RectTransform rect = bt.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(x, 0);

        rectDD.sizeDelta += new Vector2(32, 0);
		string s = l;
		t.text = s;
		// In the macOS editor every drive button is replaced by the same fixed volume path
		// labelled "HD".
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			s = "/Volumes/Macintosh HD/";
			t.text = "HD";
		}
		// Backslashes become forward slashes, so "C:\" is stored as "C:/"; AllerRacine uses this
		// name as the new root.
		bt.name = s.Replace("\\","/");
		Button b = bt.GetComponent<Button>();
		UnityAction action = () => { AllerRacine(bt); };
		b.onClick.AddListener(action);
		x += 35;
	}
}

public void UpdateListe()
{
	// Rebuilds the list: both panels are emptied, then folders and matching files are added with a
	// shared offset h that starts at -25 and drops 25 per row. Two folders and one matching file
	// give rows at -25, -50 and -75, and the gaoDossier panel grows by 75.
	ViderListeDossier();
	ViderListeFichier();
	float h = -25;
	foreach (DirectoryInfo subDirInfo in directoryInfo.GetDirectories())
	{
		ajouterButton(subDirInfo.Name, prefabBoutonForDossier, gaoDossier, "AllerA", h);
        gaoDossier.GetComponent<RectTransform>().sizeDelta += new Vector2(0f, 25);
        h -= 25;
	}
	// Puts the folder scrollbar at value 1, which is the top when the scrollbar uses the default
	// bottom-to-top direction.
	scrollDossier.value = 1;
	// An empty listeExtension shows every file; otherwise only files whose lower-cased extension
	// is in the list are shown, so "CHAIR.OBJ" matches ".obj".
	foreach(FileInfo f in directoryInfo.GetFiles())
	{			
		// seulement les fichiers qui nous intéressent
		if(listeExtension.Count==0 || listeExtension.Contains(Path.GetExtension(f.Name).ToLower()))
		{	
			ajouterButtonFichier(f.Name,h);
            gaoDossier.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 25);
			h-=25;		
		}
	}

    scrollResizeDossier.refresh();
}

private void ViderListeDossier()
{
	// The row named "ButtonParent" is kept and every other button is destroyed at once, so the old
	// rows are gone before UpdateListe adds new ones in the same frame.
	RectDossier.sizeDelta = new Vector2(150,25);
	Button[] buttons = gaoDossier.GetComponentsInChildren<Button>();
	foreach(Button bt in buttons)
	{
		if(!bt.name.Equals("ButtonParent"))
		DestroyImmediate(bt.gameObject);
	}
}
private void ViderListeFichier()
{
	// The file panel height drops to 0 and every button under gaoFichier is removed.
	RectFichier.sizeDelta = new Vector2(150,0);
	Button[] buttons = gaoFichier.GetComponentsInChildren<Button>();
	foreach (Button bt in buttons)
	{
		DestroyImmediate(bt.gameObject);
	}
}
public void AllerA(GameObject g)
{
	// TrimEnd followed by adding "/" leaves exactly one separator: both "C:/data" and "C:/data/"
	// plus "models" give "C:/data/models".
	string slash = directoryInfo.ToString().TrimEnd('/')+"/";
	directoryInfo = new DirectoryInfo(slash+g.name);
		
    // This assumes strPath already ends with a separator; "…/Objects3D/" plus "chairs" gives
    // "…/Objects3D/chairs/".
    strPath = strPath  + g.name +"/";
    UpdateListe();
}

public void AllerRacine(GameObject g)
{
	// Both the listed folder and strPath become the drive path, for example "C:/".
	directoryInfo = new DirectoryInfo(g.name);
	strPath = g.name;
	UpdateListe();
}

public void AllerParent()
{
		// In the macOS editor, "/" jumps to "/Volumes/" without touching strPath, and at "Volumes"
		// nothing happens. Elsewhere, the climb stops at a root, whose Parent is null.
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			if (directoryInfo.Name.Equals("/"))
			{
				directoryInfo = new DirectoryInfo("/Volumes/");
				UpdateListe();
			}
			else if (!directoryInfo.Name.Equals("Volumes"))
			{
				directoryInfo = directoryInfo.Parent;
			    // strPath is never trimmed; "../" is appended instead, for example
			    // "…/Objects3D/../". Path.GetFullPath later resolves these segments in
			    // chargerAllFormat and chargementFini.
			    strPath = strPath  +"../";
			    UpdateListe();
			}
		}
		else if(directoryInfo.Parent!=null)
		{
			directoryInfo = directoryInfo.Parent;
		    strPath = strPath  +"../";
		    UpdateListe();
		}
}

public void allerHome()
{
    var str = string.Empty;
    if (Application.platform == RuntimePlatform.OSXEditor)
    {
        str = "/..";
    }
    // This rebuilds the same home path as OnEnable and also resets the listed folder to it.
    strPath = Application.dataPath + str + "/../System/Objects3D/";
    directoryInfo = new DirectoryInfo(strPath);

    UpdateListe();
}
public void chargement(GameObject g)
{
        // Highlights the clicked row and clears the previous highlight to alpha 0 before the new
        // one is stored in LastSelected.
        g.GetComponent<Image>().color = new Color(0f, 0.2f, 0.4f, 0.4f);
        if (LastSelected)
        {
            LastSelected.color = new Color(0f, 0f, 0.4f, 0f);
        }
        LastSelected = g.GetComponent<Image>();

        // The previous preview object is destroyed before any new load. Only model mode loads
        // anything after that.
        detruire();
    if (typeImport == TypeImport._Texture)
	{

	}
	if (typeImport == TypeImport._Models)
	{
		messageError.SetActive(false);
		chargementGeneric(g.name);
	}		

}
//------------------------------------------------------------------------------
// verifier que le nom el'objet est dans la liste du projet 
// si c'est le cas , on l'instantiate sinon on fait un chargement classique
//------------------------------------------------------------------------------
bool IsInterne(string name)
{
    // Keeps only the text before the first dot, so "Chair.dae" becomes "Chair" and "a.b.obj"
    // becomes "a". That text must equal a prefab name exactly; unlike chargementInterne,
    // underscores are not stripped.
    string nodae = name.Split('.')[0];

    foreach (GameObject g in listeObjetInterne)
    {
        if (g.name == nodae)
        {
            return true;
        }
    }
    return false;
}

public void chargementGeneric(string nom, bool coll = true)
{
    // The external loader runs only when the file exists at strPath + nom and the name does not
    // match an internal prefab. All other names go to chargementInterne, including primitive names
    // such as "Cube", which have no file.
    isObjetWithPath = false;
    string fullpath = strPath + nom;
    if (!IsInterne(nom) && File.Exists(fullpath))
    {
        chargerAllFormat(nom);
        return;
       
    }
    else {
            chargementInterne(nom);
    }
}

public void chargementObj(GameObject g)
{
	// The button's name is the file name relative to strPath.
	chargerOBJ(g.name);
}

public void ChargerObjet3D(string name, bool coll = true)
{
	// chargement du gameObjet
	if (name.Contains(".OBJ") || name.Contains(".obj"))
	{
		chargerOBJ(name, coll);
	}
	if (name.Contains(".DAE") || name.Contains(".dae"))
	{
		chargerDAE(name, coll);
	}
}

public void chargerAllFormat(string nom)
{
   nomObjet3D = nom;
   isObjetWithPath = true;

   // ImportRuntime loads the file at strPath + nom and exposes its root. A null root shows the
   // error panel and leaves nothing to preview.
   ImportRuntime.init(strPath, nom);
   theGameObject = ImportRuntime.ObjectRoot;
   if (theGameObject == null)
   {
        ErrorLoad();
        return;
   }
   // The object is parked at y = -200, the pivot that ReinitCam and the rotate methods use.
   theGameObject.transform.position = new Vector3(0, -200, 0);

    // getSize adds a BoxCollider and a GizmoSelect when they are missing, so gz is normally found
    // just below.
    getSize();
    
   GizmoSelect gz = theGameObject.GetComponent<GizmoSelect>();
   if (gz)
   {
        // Stores the model's folder as an absolute path with a trailing slash, with any "../"
        // resolved by GetFullPath.
        gz.path = Path.GetDirectoryName(Path.GetFullPath(strPath + nom)) + "/";
        dimX.text = ConvertisseurManager.Get(gz.dimActuel.x, 2);
        dimY.text = ConvertisseurManager.Get(gz.dimActuel.y, 2);
        dimZ.text = ConvertisseurManager.Get(gz.dimActuel.z, 2);

   }

   modifierAlpha(1);

}


public void chargerOBJ(string name, bool coll = true)
{
	// When no scene object has this nomObjet, a fresh holder gets an OBJ component that loads
	// strPath + name. chargerOk is not set in this branch; chargementFini sets it. An existing
	// match is cloned with its transform reset instead.
	if (existeDeja(name)==null)
	{
		theGameObject = new GameObject();
		theGameObject.name = name;
		theGameObject.AddComponent<TmpTexture>();
		ObjScript = theGameObject.AddComponent<OBJ>();
		ObjScript.objPath = strPath+name;
        ObjScript.gaotmpT = theGameObject;
		ObjScript.MakeCollider = coll;
        ObjScript.SaveToProject = false;
        ObjScript.importGeneric = gameObject; 
		theGameObject.transform.position = new Vector3(0, -200, 0);
	}
	else {
		GameObject pref = existeDeja(name);

		theGameObject = Instantiate(pref) as GameObject;
        theGameObject.name = name; 
		theGameObject.transform.position = new Vector3(0, -200, 0);
		theGameObject.transform.localScale = new Vector3(1, 1, 1);
		theGameObject.transform.rotation = Quaternion.identity;
        modifierAlpha(1f);

		chargerOk = true;
    }
}

public void ErrorLoad()
{
    messageError.SetActive(true);
}

/// <summary>
/// Finishes a file load. It makes sure a GizmoSelect exists and adds a BoxCollider sized from the
/// OBJ or DAE component. An OBJ size of (2, 4, 1) gives center (0, 2, 0), so the box sits on the
/// object's base.
/// </summary>
public void chargementFini()
{
    Debug.Log(" chargement fini");

    GizmoSelect gz = theGameObject.GetComponent<GizmoSelect>();
    if (gz == null)
    {
        gz = theGameObject.AddComponent<GizmoSelect>();
    }

    BoxCollider col = theGameObject.AddComponent<BoxCollider>();
    if (col == null)
    {
        Debug.Log("boxCollider est vraiment null");
    }
    OBJ obj = theGameObject.GetComponent<OBJ>();
    if (obj == null)
    {
        DAE dae = theGameObject.GetComponent<DAE>();
        if (dae!=null)
        {
            col.center = dae.center;
            col.size = dae.size;
        }
    }else 
    {
        col.center = new Vector3(0, obj.size.y*0.5f, 0);
        col.size = obj.size;
    }

    if (gz && col)
    {
        // Treats a start size shorter than 0.1 as unset; a real start size is kept, so later
        // scaling stays relative to it.
        if(gz.dimDepart.sqrMagnitude<0.01f)
        {
            gz.dimDepart = col.size;
            gz.dimActuel = col.size;
        }

        dimX.text = ConvertisseurManager.Get(gz.dimActuel.x, 2);
        dimY.text = ConvertisseurManager.Get(gz.dimActuel.y, 2);
        dimZ.text = ConvertisseurManager.Get(gz.dimActuel.z, 2);

        // strPath is normalised to an absolute path here, which also resolves any "../" that
        // AllerParent appended.
        strPath = Path.GetFullPath(strPath);
        gz.path = strPath;
        gz.initmaterial();
        
    }else
    {

    }


    modifierAlpha(1);
	chargerOk = true;
}

public GameObject getPrefab(string s)
{
	// Returns the first internal prefab whose name matches exactly, or null.
	foreach(GameObject g in listeObjetInterne)
	{
		if(g.name.Equals(s))
			return g;
	}
	return null;
}

public void chargerDAE(string name, bool coll = true)
{
	// Works like chargerOBJ with a DAE component, but adds no TmpTexture and does not call
	// modifierAlpha in the reuse branch.
	if (existeDeja(name)==null)
	{
		theGameObject = new GameObject();
		theGameObject.name = name;
		DaeScript = theGameObject.AddComponent<DAE>();
        DaeScript.importGeneric = gameObject;
		DaeScript.objPath = strPath + name;
		DaeScript.MakeCollider = coll;
        DaeScript.SaveToProject = false;
        theGameObject.transform.position = new Vector3(0, -200, 0);
	}
	else {
		GameObject pref = existeDeja(name);
        theGameObject = Instantiate(pref) as GameObject;
        theGameObject.name = name;
        theGameObject.transform.position = new Vector3(0, -200, 0);
		theGameObject.transform.localScale = new Vector3(1, 1, 1);
		theGameObject.transform.rotation = Quaternion.identity;
		chargerOk = true;
	}
}

	/// <summary>
	/// Runs as a coroutine. For each mesh it zeroes the local rotation, waits for the end of the
	/// frame, reads the mesh bounds scaled by localScale, restores the rotation and then adds one
	/// box spanning all of them. With no MeshFilter the ±100000 starting values stay, giving center
	/// 0 and a size of -200000.
	/// </summary>
	public IEnumerator computeBox()
	{
		Debug.Log(" computeBox ...........");
		float minX = 100000;
		float minY = 100000;
		float minZ = 100000;
		float maxX = -100000;
		float maxY = -100000;
		float maxZ = -100000;

		MeshFilter[] mfilter = theGameObject.GetComponentsInChildren<MeshFilter>();

		foreach (MeshFilter m in mfilter)
		{						
			Vector3 LocalAngle = m.gameObject.transform.localEulerAngles;
			m.gameObject.transform.localEulerAngles = Vector3.zero;
			yield return new WaitForEndOfFrame();

			float tmpx = m.sharedMesh.bounds.min.x * m.gameObject.transform.localScale.x;
			float tmpy = m.sharedMesh.bounds.min.y * m.gameObject.transform.localScale.y;
			float tmpz = m.sharedMesh.bounds.min.z * m.gameObject.transform.localScale.z;

			float tmpx2 = m.sharedMesh.bounds.max.x * m.gameObject.transform.localScale.x;
			float tmpy2 = m.sharedMesh.bounds.max.y * m.gameObject.transform.localScale.y;
			float tmpz2 = m.sharedMesh.bounds.max.z * m.gameObject.transform.localScale.z;
			if (minX > tmpx) // tmpx --> m.sharedMesh.bounds.min.x * m.gameObject.transform.localScale.x
				minX = tmpx;
			if (minY > tmpy)
				minY = tmpy;
			if (minZ > tmpz)
				minZ = tmpz;

			if (maxX < tmpx2)
				maxX = tmpx2;
			if (maxY < tmpy2)
				maxY = tmpy2;
			if (maxZ < tmpz2)
				maxZ = tmpz2;

			m.gameObject.transform.localEulerAngles = LocalAngle;
		}
		BoxCollider box = theGameObject.AddComponent<BoxCollider>();
		box.center = new Vector3(((minX + maxX) * 0.5f), ((minY + maxY) * 0.5f), ((minZ + maxZ) * 0.5f));
		box.size = new Vector3(maxX - minX, maxY - minY, maxZ - minZ);
		yield return null;
	}

    /// <summary>
    /// Computes the union of every child mesh's bounds scaled by its own localScale, ignoring child
    /// positions. Bounds of (-1,0,-1)…(1,2,1) at scale 1 and (0,0,0)…(3,1,1) at scale (2,1,1) give
    /// min (-1,0,-1) and max (6,2,1), so center (2.5,1,0) and size (7,2,2).
    /// </summary>
    void getSize()
    {
        float minX = 1000000;
        float minY = 1000000;
        float minZ = 1000000;
        float maxX = -1000000;
        float maxY = -1000000;
        float maxZ = -1000000;
        MeshFilter[] mfilter = theGameObject.GetComponentsInChildren<MeshFilter>();
        foreach (MeshFilter m in mfilter)
        {
            float tmpx = m.sharedMesh.bounds.min.x * m.gameObject.transform.localScale.x;
            float tmpy = m.sharedMesh.bounds.min.y * m.gameObject.transform.localScale.y;
            float tmpz = m.sharedMesh.bounds.min.z * m.gameObject.transform.localScale.z;
            float tmpx2 = m.sharedMesh.bounds.max.x * m.gameObject.transform.localScale.x;
            float tmpy2 = m.sharedMesh.bounds.max.y * m.gameObject.transform.localScale.y;
            float tmpz2 = m.sharedMesh.bounds.max.z * m.gameObject.transform.localScale.z;
            if (minX > tmpx) // tmpx --> m.sharedMesh.bounds.min.x * m.gameObject.transform.localScale.x
                minX = tmpx;
            if (minY > tmpy)
                minY = tmpy;
            if (minZ > tmpz)
                minZ = tmpz;

            if (maxX < tmpx2)
                maxX = tmpx2;
            if (maxY < tmpy2)
                maxY = tmpy2;
            if (maxZ < tmpz2)
                maxZ = tmpz2;
        }

        BoxCollider box= theGameObject.GetComponent<BoxCollider>();
        // An existing BoxCollider is left as it is, and its size, not the computed one, becomes
        // the GizmoSelect start size below.
        if (box == null)
        {
            box = theGameObject.AddComponent<BoxCollider>();
            box.center = new Vector3(((minX + maxX) * 0.5f), ((minY + maxY) * 0.5f), ((minZ + maxZ) * 0.5f));
            box.size = new Vector3(maxX - minX, maxY - minY, maxZ - minZ);

        }
        // correction dimention
        GizmoSelect gz = theGameObject.GetComponent<GizmoSelect>();
        if(gz)
        {
            if (gz.dimDepart.sqrMagnitude < 0.01f)
            {
                gz.dimDepart = box.size;
                gz.dimActuel = box.size;
            }
        }else
        {
            gz = theGameObject.AddComponent<GizmoSelect>();
            if(gz)
            {
                 if (gz.dimDepart.sqrMagnitude < 0.01f)
                {
                    gz.dimDepart = box.size;
                    gz.dimActuel = box.size;
                }
            }
        }



        
    }

    public void chargementInterne(string name, bool coll = true)
    {
        // These six names skip prefab lookup and are built by creationObjet3D.
        if (name.Equals("Cube") || name.Equals("Cylinder") || name.Equals("Sphere")  || name.Equals("Cone")  || name.Equals("Plane_Double")||name.Equals("pyramide"))
        {
            creationObjet3D(name);
            return;
        }
        // deux syntaxe possible ce sont les seuls caractere que l'on peut preever pour le nommage
        name = name.Replace("_", string.Empty);
        name = name.Replace(".dae", string.Empty);
        name = name.Replace(".obj", string.Empty);
        if (existeDeja(name) == null)
        {
            GameObject pref = getPrefab(name);
            if (pref == null)
            {
                Debug.Log(" pas trouvé en interne :" + name);
                // An unknown name returns here without building or showing anything.
                return;// erreur sur le nom de l'objet
            }

            theGameObject = Instantiate(pref) as GameObject;
            theGameObject.name = name;
            GizmoSelect gz = theGameObject.GetComponent<GizmoSelect>();
            if (gz == null)
            {
                theGameObject.AddComponent<GizmoSelect>();
            }
            if (coll)
            {
                getSize();
            }

            BoxCollider boxcol = theGameObject.GetComponent<BoxCollider>();
            float ypos = boxcol.center.y;
            // Lowers the object by its box center height so the box center lands on y = -200; a
            // center.y of 0.5 gives y = -200.5.
            theGameObject.transform.position = new Vector3(0,  - 200 - ypos, 0);
            chargerOk = true;
        }
        else {			
            // An object already in the scene with this nomObjet is cloned instead of the prefab,
            // with position, scale and rotation reset.
            GameObject pref = existeDeja(name);
            theGameObject = Instantiate(pref) as GameObject;
            theGameObject.name = name;
            theGameObject.transform.position = new Vector3(0, -200, 0);
            theGameObject.transform.localScale = new Vector3(1, 1, 1);
            theGameObject.transform.rotation = Quaternion.identity;            
            chargerOk = true;
        }

        GizmoSelect g = theGameObject.GetComponent<GizmoSelect>();
        if (g)
        {
            dimX.text = ConvertisseurManager.Get(g.dimActuel.x, 2);
            dimY.text = ConvertisseurManager.Get(g.dimActuel.y, 2);
            dimZ.text = ConvertisseurManager.Get(g.dimActuel.z, 2);
        }
        modifierAlpha(1);
    }

public void modifierAlpha(float val)
{
    // Turns on the zoom and resets the camera before tinting. Every call changes the alpha of
    // every material whose shader name lacks "Transparent"; importer passes 0 before cloning, and
    // the loaders pass 1.
    zooom.actif2 = true;

    ReinitCam();
    MeshRenderer[] allmesh = theGameObject.GetComponentsInChildren<MeshRenderer>();
    foreach (MeshRenderer mr in allmesh)
    {
        // Reading mr.materials gives per-renderer material instances, so the alpha change does not
        // reach shared materials on other objects.
        foreach (Material mat in mr.materials)
        {
            if (!mat.shader.name.Contains("Transparent"))
            {
                Color col = mat.color;
                col.a = val;
                mat.color = col;

            }
        }
    }
}
	
public void creationObjet3D(string name)
{
	// listePrefab indices are 0 Cube, 1 Sphere, 2 Cylinder, 3 Cone and 5 Plane_Double. "pyramide"
	// is built as a four-sided mesh rather than taken from index 4, and none of these branches
	// renames the clone.
	if (name.Equals("Cube"))
	{
		theGameObject = Instantiate(listePrefab[0]) as GameObject;
		theGameObject.transform.position = new Vector3(0, -200, 0);
		theGameObject.transform.localScale = new Vector3(1, 1, 1);
		theGameObject.transform.rotation = Quaternion.identity;
		chargerOk = true;
	}
	if (name.Equals("Sphere"))
	{
		theGameObject = Instantiate(listePrefab[1]) as GameObject;
		theGameObject.transform.position = new Vector3(0, -200, 0);
		theGameObject.transform.localScale = new Vector3(1, 1, 1);
		theGameObject.transform.rotation = Quaternion.identity;
		chargerOk = true;
	}
	if (name.Equals("Cylinder"))
	{
		theGameObject = Instantiate(listePrefab[2]) as GameObject;
		theGameObject.transform.position = new Vector3(0, -200, 0);
		theGameObject.transform.localScale = new Vector3(1, 1, 1);
		theGameObject.transform.rotation = Quaternion.identity;
		chargerOk = true;
   }
	if (name.Equals("Cone"))
	{
		theGameObject = Instantiate(listePrefab[3]) as GameObject;
		theGameObject.transform.position = new Vector3(0, -200, 0);
		theGameObject.transform.localScale = new Vector3(1, 1, 1);
		theGameObject.transform.rotation = Quaternion.identity;
		chargerOk = true;
      }
	if (name.Equals("pyramide"))
	{
		CreatePyramide(4);
		theGameObject.transform.position = new Vector3(0, -200, 0);
		theGameObject.transform.localScale = new Vector3(1, 1, 1);
		theGameObject.transform.rotation = Quaternion.identity;
		chargerOk = true;
   }
	if (name.Equals("Plane_Double"))
	{
		theGameObject = Instantiate(listePrefab[5]) as GameObject;
		theGameObject.transform.position = new Vector3(0, -200, 0);
		theGameObject.transform.localScale = new Vector3(1, 1, 1);
		theGameObject.transform.rotation = Quaternion.identity;
		chargerOk = true;
   }
}

	public GameObject existeDeja(string name)
	{
		// Scans ObjectManager's objects for a GizmoSelect whose nomObjet equals name and skips
		// objects without one; it returns the first match or null.
		foreach(GameObject   g in objetManager.listeObjets)
		{
			GizmoSelect gz = g.GetComponent<GizmoSelect>();
			if (gz!=null&&gz.nomObjet.Equals(name))
				return g;
		}					
		return null;
		}

		private void PlacerCamera(Vector3 v)
		{
            Debug.Log("obsolete");
			// The orthographic size becomes the largest of the three extents. For v = (2, 3, 1)
			// the size is 3, and the camera sits at (0, -198.5, -10), half the height above -200.
			float tailleMax = Mathf.Max(v.x, v.y);// taille maximum entre x et y
			tailleMax = Mathf.Max(tailleMax, v.z);// taille maximum entre le maxxy et le z
            Vector3 target = new Vector3(0, -200+v.y*0.5f, -10f);

			cameraPreview.orthographicSize = tailleMax;
			cameraPreview.gameObject.transform.localPosition = target;
			angle = 0;
			chargerOk = true;
		}

public IEnumerator charger(string nom)
{
		WWW www = new WWW("file://" + strPath + nom);
		yield return www;
		texPreviewForTexture.mainTexture = www.texture;
		texPreviewForTexture.mainTexture.name = strPath + nom;
        yield return null;
}

public void detruire()
{
	chargerOk = false;
	if (theGameObject != null)
	{
		// Destroy takes effect at the end of the frame, so theGameObject can still be used until
		// then in the same frame.
		Destroy(theGameObject);
	}
}
	
//------------------------------------------------------------------------------
//function permettant d'importer le gameObject créé
//------------------------------------------------------------------------------
public void importer()
{ 
	// si il y'a rien a charger on ne fait rien 
	if (theGameObject == null)
	{
		// Nothing is imported when there is no preview object.
		return;
	}
	// Creates quantiteAjout copies of the preview. The count check is skipped when
	// SocketClient.limited is 1 or more; otherwise the current count plus the quantity must not
	// exceed Limit.nbObjet. With 8 objects, a quantity of 3 and a limit of 10, 11 > 10, so the
	// demo window opens instead.
	if (typeImport == TypeImport._Models)
	{
        if (SocketClient.limited >= 1 || (SocketClient.limited <= 0 && objetManager.getNbObjets() + quantiteAjout <= SocketClient.Limit.nbObjet))
		{
            modifierAlpha(0);

			// si l'objet est bien chargé , alors on instantiate une copie
			// et on l'ajoute a la liste des objet
			Vector3 pos = Vector3.zero;
			for (int i = 0; i < quantiteAjout; i++)
			{
				GameObject tmp = Instantiate(theGameObject) as GameObject;
				BoxCollider box = tmp.GetComponent<BoxCollider>();
				if (box == null)
				{
					box = tmp.AddComponent<BoxCollider>();
				}
				Vector3 boxSize = box.size;
				Vector3 boxCenter = box.center;
				tmp.name=theGameObject.name;
				tmp.transform.localScale = theGameObject.transform.localScale;
				// Offsets the copy so the bottom of its box rests at y = 0; a center.y of 1 with a
				// size.y of 2 gives pos.y = 0.
				pos.y =-boxCenter.y + boxSize.y * 0.5f;

                initTexture(tmp);
				// si on a coché la case emettrice on creer un projecteur
				// sinon on creer un objet
				if (isEmitter.isOn)
				{
					// With the emitter box ticked the copy becomes a projector, otherwise a plain
					// object at pos.
					objetManager.AjouterProjecteur(tmp,false,false);
				}
				else {
					objetManager.ImporterNewObjet(tmp, pos);
                }

                GizmoSelect gz = tmp.GetComponent<GizmoSelect>();
                if (isObjetWithPath && gz != null)
                {
                    // Keeps the part of strPath from "/System/Objects3D/" onward:
                    // ".../System/Objects3D/chairs/" with "chair.obj" gives
                    // "./System/Objects3D/chairs/chair.obj". Paths outside that folder leave
                    // cheminRelatif unset.
                    string toSearch = "/System/Objects3D/";
                    int index = strPath.IndexOf(toSearch);
                    if (index >= 0)
                    {
                        string deb = strPath.Substring(index);
                        gz.cheminRelatif = "."+deb + nomObjet3D;
                    }
                }
                // Because Destroy is deferred to the end of the frame, later iterations can still
                // clone theGameObject in this frame.
                detruire();
				// Each copy moves right by its box width times its scale; a width of 1 at scale 2
				// moves the next copy by 2.
				pos.x += boxSize.x * tmp.transform.localScale.x;

			}

		}
		else
		{
            if(fenetreDemo)
			     fenetreDemo.SetActive(true);
        }
		

	}
	// The quantity returns to 1 after every call, including a blocked one.
	quantiteAjout = 1;
	nbElement.text = "1";
}
    //-----------------------
    //ici l'on cherche toutes les textures de l'objet
    //-----------------------
    public void initTexture(GameObject gg)
     {
        GizmoSelect gz = gg.GetComponent<GizmoSelect>();
            if (gg.name.Contains(".obj") || gg.name.Contains(".OBJ"))
            {
                ObjScript = gg.GetComponent<OBJ>();
                if (ObjScript.strTextures != null)
                {
                    gz.nametexture = new string[ObjScript.strTextures.Length];
                    for (int i = 0; i < ObjScript.strTextures.Length; i++)
                    {
                        string tmp = ObjScript.strTextures[i].Replace("file:///", string.Empty);
                        string fullpath = Path.GetFullPath(tmp);
                        gz.nametexture[i] = fullpath;
                    }
                }
            }

            if (gg.name.Contains(".dae") || gg.name.Contains(".DAE"))
            {
                DaeScript = gg.GetComponent<DAE>();
                gz.nametexture = new string[DaeScript.strTextures.Length];
                for (int i = 0; i < DaeScript.strTextures.Length; i++)
                {
                    string fullpath = Path.GetFullPath(DaeScript.strTextures[i]);
                   
                    Debug.Log(" texture name : " + fullpath);
                    gz.nametexture[i] =fullpath;
                }
            }
        }
//------------------------------------------------------------------------------
//function pour ajouter un cube prefabriqué
//------------------------------------------------------------------------------
public void CreateCube()
{
	// Drops the old preview and forces model mode. initScale resets the fields and dim to 1 before
	// the cube prefab is scaled by dim. Cube, cylinder and sphere add no GizmoSelect here, while
	// plane, cone and pyramid add one with a start size equal to dim.
	detruire();
	typeImport = TypeImport._Models;
	initScale();
	theGameObject = Instantiate(listePrefab[0]) as GameObject;
	theGameObject.transform.position = new Vector3(0, -200, 0);
	theGameObject.transform.localScale = dim;
	theGameObject.transform.rotation = Quaternion.identity;
	chargerOk = true;
    modifierAlpha(1);
}

public void CreateCylindre()
{
	detruire();
	typeImport = TypeImport._Models;
	theGameObject = Instantiate(listePrefab[2]) as GameObject;
	theGameObject.transform.position = new Vector3(0, -200, 0);
	initScale();
	theGameObject.transform.localScale = dim;
	theGameObject.transform.rotation = Quaternion.identity;
	chargerOk = true;
    modifierAlpha(1);
}

public void CreateSphere()
{
	detruire();
	typeImport = TypeImport._Models;
	theGameObject = Instantiate(listePrefab[1]) as GameObject;
	theGameObject.transform.position = new Vector3(0, -200, 0);
	initScale();
	theGameObject.transform.localScale = dim;
	theGameObject.transform.rotation = Quaternion.identity;
	chargerOk = true;
    modifierAlpha(1);
}

public void CreatePlan()
{
	detruire();
	typeImport = TypeImport._Models;
	theGameObject = Instantiate(listePrefab[5]) as GameObject;
	theGameObject.transform.position = new Vector3(0, -200, 0);
	initScale();
	theGameObject.transform.localScale = dim;
	theGameObject.transform.rotation = Quaternion.identity;
	chargerOk = true;
	GizmoSelect gz = theGameObject.AddComponent<GizmoSelect>();
	gz.dimDepart = gz.dimActuel = dim;
    modifierAlpha(1);
}

public void CreateCone()
{
	detruire();
	typeImport = TypeImport._Models;
	theGameObject = Instantiate(listePrefab[3]) as GameObject;
	theGameObject.transform.position = new Vector3(0, -200, 0);
	initScale();
	theGameObject.transform.localScale = dim;
	theGameObject.transform.rotation = Quaternion.identity;
	chargerOk = true;
	GizmoSelect gz = theGameObject.AddComponent<GizmoSelect>();
	gz.dimDepart = gz.dimActuel = dim;
    modifierAlpha(1);
}

public void CreatePyramide()
{
	detruire();
	typeImport = TypeImport._Models;
	// The button path clones prefab index 4, whereas creationObjet3D builds the pyramid mesh with
	// CreatePyramide(4).
	theGameObject = Instantiate(listePrefab[4]) as GameObject;
	theGameObject.transform.position = new Vector3(0, -200, 0);
	initScale();
	theGameObject.transform.localScale = dim;
	theGameObject.transform.rotation = Quaternion.identity;
	chargerOk = true;
	GizmoSelect gz = theGameObject.AddComponent<GizmoSelect>();
	gz.dimDepart = gz.dimActuel = dim;
    modifierAlpha(1);
}

public void CreatePyramide(int sides)
{
	// Builds a cone-like mesh with a collapsed top. For sides = 4 the layout is 20 vertices: 0 is
	// the base center, 1–4 the base ring, 5 the tip, 6–9 the top ring, 10–17 the side pairs (tip,
	// base) and 18–19 a copy of pair 10–11 that closes the seam.
	theGameObject = new GameObject("pyramide");
	MeshRenderer mr = theGameObject.AddComponent<MeshRenderer>();
	BoxCollider col = theGameObject.AddComponent<BoxCollider>();
	col.size = new Vector3(1, 1, 1);
	mr.material = defMat;

	MeshFilter mf = theGameObject.AddComponent<MeshFilter>();
	Mesh mesh = mf.mesh;
	mesh.Clear();

	float length = 1;
	float width = 1;
	// An apex radius of 0 collapses the top ring onto the tip at (0, 1, 0), so the top-cap
	// triangles have zero area and the sides meet in a point.
	float apex = 0;

	int segments = sides;
	int numSideCaps = 1;

	int sideCapStartIndex = segments + 1;
	// For sides = 4 this is index 10, the first side vertex; neddVerts is 10 + 8 + 2 = 20.
	int baseCenterVertIndex = segments + 1 + segments + 1;

	int neddVerts = baseCenterVertIndex + (segments * numSideCaps * 2) + numSideCaps * 2;
	Vector3[] vertices = new Vector3[neddVerts];

	int vert = 0;
	float _2pi = Mathf.PI * 2f;

	// Bottom center vert
	vertices[vert++] = new Vector3(0f, 0f, 0f);

	// Bottom cap
	//hauteur basse
	while (vert <= segments)
	{
		// The ring starts at vert = 1, so the angles run 90°, 180°, 270°, 360° for four sides;
		// with width 1 the base corners are (0,0,1), (-1,0,0), (0,0,-1) and (1,0,0).
		float rad = (float)vert / segments * _2pi;
		vertices[vert] = new Vector3(Mathf.Cos(rad) * width, 0f, Mathf.Sin(rad) * width);
		vert++;
	}

	// Top center vert
	vertices[vert++] = new Vector3(0f, length, 0f);

	//hauteur haute 
	// Top cap
	// ajoute de la hauteur au point de la pyramide ..le point est une variable trÃ¨s faible en fait l'on a la mÃªme chose qu'un cone mais sans apex 
	//ce fait en gÃ©rant le nombres de sidescap et le nombre de s segments 

	while (vert <= segments * 2 + 1)
	{
		// vert - segments - 1 restarts the angle count for the top ring, which begins at index
		// segments + 2.
		float rad = (float)(vert - segments - 1) / segments * _2pi;
		vertices[vert] = new Vector3(Mathf.Cos(rad) * apex, length, Mathf.Sin(rad) * apex);
		vert++;
	}

	// Sides
	int v = 0;
	// Stops four before the end: for sides = 4 it fills pairs at 10, 12, 14 and 16, and the last
	// pair at 18 repeats the first so the seam can take UV u = 1.
	while (vert <= vertices.Length - 4)
	{
		float rad = (float)v / segments * _2pi;
		vertices[vert] = new Vector3(Mathf.Cos(rad) * apex, length, Mathf.Sin(rad) * apex);
		vertices[vert + 1] = new Vector3(Mathf.Cos(rad) * width, 0, Mathf.Sin(rad) * width);
		vert += 2;
		v++;
	}
	vertices[vert] = vertices[segments * 2 + 2];
	vertices[vert + 1] = vertices[segments * 2 + 3];

	// bottom + top + sides
	Vector3[] normales = new Vector3[vertices.Length];
	// The cap normals point straight down and up; each side pair shares the horizontal direction
	// of its angle.
	vert = 0;
	while (vert <= segments)
	{
		normales[vert++] = Vector3.down;
	}

	while (vert <= segments * 2 + 1)
	{
		normales[vert++] = Vector3.up;
	}

	v = 0;
	while (vert <= vertices.Length - 4)
	{
		float rad = (float)v / segments * _2pi;
		float cos = Mathf.Cos(rad);
		float sin = Mathf.Sin(rad);

		normales[vert] = new Vector3(cos, 0f, sin);
		normales[vert + 1] = normales[vert];

		vert += 2;
		v++;
	}
	normales[vert] = normales[segments * 2 + 2];
	normales[vert + 1] = normales[segments * 2 + 3];

	// Uvs
	Vector2[] uvs = new Vector2[vertices.Length];

	//fond 
	int u = 0;
	// The cap UVs map the ring onto a circle of radius 0.5 centred in the texture.
	uvs[u++] = new Vector2(0.5f, 0.5f);
	while (u <= segments)
	{
		float rad = (float)u / segments * _2pi;
		uvs[u] = new Vector2(Mathf.Cos(rad) * .5f + .5f, Mathf.Sin(rad) * .5f + .5f);
		u++;
	}

	//haut 
	uvs[u++] = new Vector2(0.5f, 0.5f);
	while (u <= segments * 2 + 1)
	{
		float rad = (float)u / segments * _2pi;
		uvs[u] = new Vector2(Mathf.Cos(rad) * .5f + .5f, Mathf.Sin(rad) * .5f + .5f);
		u++;
	}

	// Sides
	int u_sides = 0;
	// Side UVs run u = 0, 0.25, 0.5, 0.75 for four sides; the closing pair then gets u = 1.
	while (u <= uvs.Length - 4)
	{
		float t = (float)u_sides / segments;
		uvs[u] = new Vector3(t, 1);
		uvs[u + 1] = new Vector3(t, 0);
		u += 2;
		u_sides++;
	}
	uvs[u] = new Vector2(1, 1);
	uvs[u + 1] = new Vector2(1, 0);

	// Triangles
	int nbTriangles = segments + segments + segments * 2;
	// For sides = 4 there are 16 triangles, and the 51 slots are filled exactly: 12 for the base,
	// 15 for the top and 24 for the sides.
	int[] triangles = new int[nbTriangles * 3 + 3];

	//nombre de triangle 
	//dessous 
	int tri = 0;
	int i = 0;

	// The base is a fan around vertex 0: (0,1,2), (0,2,3), (0,3,4) and the wrap triangle (0,4,1).
	while (tri < segments - 1)
	{
		triangles[i] = 0;
		triangles[i + 1] = tri + 1;
		triangles[i + 2] = tri + 2;
		tri++;
		i += 3;
	}

	triangles[i] = 0;
	triangles[i + 1] = tri + 1;
	triangles[i + 2] = 1;
	tri++;
	i += 3;

	//dessus
	while (tri < segments * 2)
	{
		// The top fan around the tip, index segments + 1, covers (6,5,5), (7,6,5), (8,7,5),
		// (9,8,5) and then (6,9,5).
		triangles[i] = tri + 2;
		triangles[i + 1] = tri + 1;
		triangles[i + 2] = sideCapStartIndex;
		tri++;
		i += 3;
	}

	triangles[i] = sideCapStartIndex + 1;
	triangles[i + 1] = tri + 1;
	triangles[i + 2] = sideCapStartIndex;
	tri++;
	i += 3;

	//cotes
	tri++;
	// Each step builds the two triangles of one side quad; with tri starting at 10 the first quad
	// is (12,11,10) and (12,13,11).
	while (tri <= nbTriangles)
	{
		triangles[i] = tri + 2;
		triangles[i + 1] = tri + 1;
		triangles[i + 2] = tri + 0;
		tri++;
		i += 3;

		triangles[i] = tri + 1;
		triangles[i + 1] = tri + 2;
		triangles[i + 2] = tri + 0;
		tri++;
		i += 3;
	}

	mesh.vertices = vertices;
	mesh.normals = normales;
	mesh.uv = uvs;
	mesh.triangles = triangles;
	mesh.RecalculateBounds();
	mesh.Optimize();
}
// pour le nombre d'instance de l'objet
public void AjouterQuantite()
{
	// Unparseable text leaves both the field and quantiteAjout unchanged.
	int tmp = 0;
	bool est = int.TryParse(nbElement.text, out tmp);
	if (est)
	{
		quantiteAjout = tmp;
		quantiteAjout++;
		nbElement.text = quantiteAjout.ToString();
	}
}

public void retirerQuantite()
{
	int tmp = 0;
	bool est = int.TryParse(nbElement.text, out tmp);
	if (est)
	{
		quantiteAjout = tmp;
		// The quantity never drops below 1 here.
		if (quantiteAjout > 1)
		{
			quantiteAjout--;
			nbElement.text = quantiteAjout.ToString();
		}
	}
}

public void UpdateQuantite()
{
	int tmp = 1;
	// Any parsed value is taken as it is, including 0 or negatives; 0 makes importer create no
	// copies.
	bool est = int.TryParse(nbElement.text, out tmp);
	if (est)
	{
		quantiteAjout = tmp;
	}
}

	public void initScale()
	{
		// Resets the three fields to 1 through ConvertisseurManager formatting. It also clears
		// isObjetWithPath, because primitives have no file path.
		dimX.text = ConvertisseurManager.Get(1, 1);
		dimY.text = ConvertisseurManager.Get(1, 1);
		dimZ.text = ConvertisseurManager.Get(1, 1);

		dim = new Vector3(1, 1, 1);
		isObjetWithPath = false;
	}

	public void modifierSizeX()
	{
		InputFieldEvent inf = dimX.gameObject.GetComponent<InputFieldEvent>();
		// Acts when the field needs no focus or currently has it.
		if (!inf.necessiteFocus || (inf.necessiteFocus && inf.focus))
		{
			float tmp = 0;
			bool est = float.TryParse(dimX.text, out tmp);
			// Field text goes through ConvertisseurManager.Convert before use. A failed parse
			// still runs Convert on 0, but the result is discarded.
			tmp = ConvertisseurManager.Convert(tmp);
			if (est)
			{
				Vector3 dimDepart = theGameObject.GetComponent<GizmoSelect>().dimDepart;
				// Scale is the requested size divided by the start size: a start width of 2 and a
				// requested 3 give scale 1.5.
				theGameObject.transform.localScale = new Vector3(tmp / dimDepart.x, theGameObject.transform.localScale.y, theGameObject.transform.localScale.z);
				theGameObject.GetComponent<GizmoSelect>().dimActuel.x = tmp;
			}
		}
	}

	public  void modifierSizeY()
	{
		InputFieldEvent inf = dimY.gameObject.GetComponent<InputFieldEvent>();
		if (!inf.necessiteFocus || (inf.necessiteFocus && inf.focus))
		{
			float tmp = 0;
			bool est = float.TryParse(dimY.text, out tmp);
			tmp = ConvertisseurManager.Convert(tmp);
			if (est)
			{
				Vector3 dimDepart = theGameObject.GetComponent<GizmoSelect>().dimDepart;
				theGameObject.transform.localScale = new Vector3(theGameObject.transform.localScale.x, tmp / dimDepart.y, theGameObject.transform.localScale.z);
				theGameObject.GetComponent<GizmoSelect>().dimActuel.y = tmp;
			}
		}
	}

	public  void modifierSizeZ()
	{
		InputFieldEvent inf = dimZ.gameObject.GetComponent<InputFieldEvent>();
		if (!inf.necessiteFocus || (inf.necessiteFocus && inf.focus))
		{
			float tmp = 0;
			bool est = float.TryParse(dimZ.text, out tmp);
			tmp = ConvertisseurManager.Convert(tmp);
			if (est)
			{
				Vector3 dimDepart = theGameObject.GetComponent<GizmoSelect>().dimDepart;
				theGameObject.transform.localScale = new Vector3(theGameObject.transform.localScale.x, theGameObject.transform.localScale.y, tmp / dimDepart.z);
				theGameObject.GetComponent<GizmoSelect>().dimActuel.z = tmp;
			}
		}
	}

	public void modifierSizeXmoins()
	{
		float tmp = 0;
		bool est = float.TryParse(dimX.text, out tmp);
		tmp = ConvertisseurManager.Convert(tmp);
		// Steps down by 0.1 only when the size is above 0.1, so the result stays positive: 0.15
		// becomes 0.05, and 0.1 is left as it is.
		if (est && tmp > 0.1f)
		{
			tmp -= 0.1f;
			dimX.text = ConvertisseurManager.Get(tmp, 2);

			Vector3 dimDepart = theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale = new Vector3(tmp / dimDepart.x, theGameObject.transform.localScale.y, theGameObject.transform.localScale.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel.x = tmp;
		}
	}
	public void modifierSizeXplus()
	{
		float tmp = 0;
		bool est = float.TryParse(dimX.text, out tmp);
		tmp = ConvertisseurManager.Convert(tmp);
		// Steps up by 0.1 and rewrites the field before scaling against the start size.
		if (est)
		{
			tmp += 0.1f;
			dimX.text = ConvertisseurManager.Get(tmp, 2);

			Vector3 dimDepart = theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale = new Vector3(tmp / dimDepart.x, theGameObject.transform.localScale.y, theGameObject.transform.localScale.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel.x = tmp;
		}
	}

	public void modifierSizeYmoins()
	{
		float tmp = 0;
		bool est = float.TryParse(dimY.text, out tmp);
		tmp = ConvertisseurManager.Convert(tmp);
		if (est && tmp > 0.1f)
		{
			tmp -= 0.1f;
			dimY.text = ConvertisseurManager.Get(tmp, 2);
			Vector3 dimDepart = theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale = new Vector3(theGameObject.transform.localScale.x, tmp / dimDepart.y, theGameObject.transform.localScale.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel.y = tmp;
		}
	}
	public  void modifierSizeYplus()
	{
		float tmp = 0;
		bool est = float.TryParse(dimY.text, out tmp);
		tmp = ConvertisseurManager.Convert(tmp);
		if (est)
		{
			tmp += 0.1f;
			dimY.text = ConvertisseurManager.Get(tmp, 2);
			Vector3 dimDepart = theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale = new Vector3(theGameObject.transform.localScale.x, tmp / dimDepart.y, theGameObject.transform.localScale.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel.y = tmp;
		}
	}

	public  void modifierSizeZmoins()
	{
		float tmp = 0;
		bool est = float.TryParse(dimZ.text, out tmp);
		tmp = ConvertisseurManager.Convert(tmp);
		if (est && tmp > 0.1f)
		{
			tmp -= 0.1f;
			dimZ.text = ConvertisseurManager.Get(tmp, 2);
			Vector3 dimDepart = theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale = new Vector3(theGameObject.transform.localScale.x, theGameObject.transform.localScale.y, tmp / dimDepart.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel.z = tmp;
		}
	}
	public  void modifierSizeZplus()
	{
		float tmp = 0;
		bool est = float.TryParse(dimZ.text, out tmp);
		tmp = ConvertisseurManager.Convert(tmp);
		if (est)
		{
			tmp += 0.1f;
			dimZ.text = ConvertisseurManager.Get(tmp, 2);
			Vector3 dimDepart = theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale = new Vector3(theGameObject.transform.localScale.x, theGameObject.transform.localScale.y, tmp / dimDepart.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel.z = tmp;
		}
	}
	// appelé lorsque l'on change la taille de l'objet
	public void modifierScale()
	{
		float x, y, z;
		bool estX = float.TryParse(dimX.text, out x);
		bool estY = float.TryParse(dimY.text, out y);
		bool estZ = float.TryParse(dimZ.text, out z);


		// Nothing changes unless all three fields parse.
		if (estX && estY && estZ)
		{
			x = ConvertisseurManager.Convert(x); y = ConvertisseurManager.Convert(y); z = ConvertisseurManager.Convert(z);
			dim = new Vector3(x, y, z);
			//on divise par dimdepart pour qu'il y ait une uniformite dans les unités
			Vector3 dimDepart = theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale = new Vector3(x / dimDepart.x, y / dimDepart.y, z / dimDepart.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel = dim;
		}
	}

	public void TournerCamHaut()
	{        
		// Each call turns the camera by vitesseRot × 0.05 degrees (0.05° at speed 1) around the
		// preview pivot (0, -200, 0).
		angleX = -vitesseRot * 0.05f;
		cameraPreview.transform.RotateAround(new Vector3(0, -200, -0), Vector3.left, angleX);
	}
	public void TournerCamDroite()
	{ 
        angleY = -vitesseRot * 0.05f;
		cameraPreview.transform.RotateAround(new Vector3(0, -200, -0), Vector3.up, angleY);
	}

	public void TournerCamBas()
	{        
		angleX = vitesseRot * 0.05f;
		cameraPreview.transform.RotateAround(new Vector3(0, -200, -0), Vector3.left, angleX);
	}
	public void TournerCamGauche()
	{ 
		// Turns by +vitesseRot × 0.05 degrees about the world up axis.
		angleY = vitesseRot * 0.05f;
		cameraPreview.transform.RotateAround(new Vector3(0, 200, -0), Vector3.up, angleY);
	}
	public void ReinitCam()
	{ 
		// Puts the camera 3 units in front of and 0.5 above the preview pivot, tilted 10°
		// downward.
		cameraPreview.transform.localPosition = new Vector3(0, -200 + 0.5f, -3);
		cameraPreview.transform.localRotation = Quaternion.Euler(10, 0, 0);
	}
}

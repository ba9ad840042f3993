using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// Permet de sauvegarder un fichier projet
/// Permet de Charger un fichier projet ou une texture
/// </summary>
public class OpenFileDialog2 : MonoBehaviour
{
    /// <summary>
    /// enumerator de type de fenetre
    /// </summary>
    public enum TypeFenetre
    {
        _Sauvegarde,
        _Chargement,
        _Texture
    }
    /// <summary>
    /// information sur le repertoire selectionnée
    /// </summary>
    DirectoryInfo directoryInfo;
    /// <summary>
    /// prefab du bouton d'un dossier
    /// </summary>
    public GameObject prefabBoutonDossier;
    /// <summary>
    /// parent gameObject of the dossier(folder)
    /// </summary>
    public GameObject gaoDossierParent;
    /// <summary>
    /// prefab du bouton d'un fichier
    /// </summary>
    public GameObject prefabBoutonFichier;
    /// <summary>
    /// parent gameObject of the file(fichier)
    /// </summary>
    public GameObject gaoFichierParent;
    /// <summary>
    /// parent gameObject of the panelCharger
    /// </summary>
    public GameObject panelParent;
    /// <summary>
    /// prefab du disque dur
    /// </summary>
    public GameObject prefabDisqueDur;
    /// <summary>
    /// gameObject parent of the hardDisk
    /// </summary>
    public GameObject parentForDisqueDur;
    /// <summary>
    /// liste des extensions que l'on peut afficher
    /// </summary>
    public List<string> listeExtension;
    /// <summary>
    /// inputfield du nom du chemin
    /// </summary>
    public InputField input;
    /// <summary>
    /// scrollbar pour les dossiers
    /// </summary>
    public Scrollbar scrollDossier;
    /// <summary>
    /// scrollbar pour les fichier
    /// </summary>
    public Scrollbar scrollFichier;
    /// <summary>
    /// reference to the scene manager
    /// </summary>
    public SceneManager sceneManager;
    /// <summary>
    /// zone de selection de dossier
    /// </summary>
    public RectTransform RectDossier;
    /// <summary>
    /// zone de selection de fichier
    /// </summary>
    public RectTransform RectFichier;
    /// <summary>
    /// Type de fenetre actuelle
    /// </summary>
    public TypeFenetre typeWindow;
    /// <summary>
    /// Component to resize scroll bar of the directory
    /// </summary>
    public ResizeScrollBar scrollResizeDossier;
    /// <summary>
    /// Component to resize scroll bar of the file
    /// </summary>
    public ResizeScrollBar scrollResizeFichier;
    /// <summary>
    /// inputfield du nom du fichier
    /// </summary>
    public InputField inputNameFichier;
    /// <summary>
    /// gameObject of the window that load file
    /// Needed to disable it
    /// </summary>
    public GameObject FenetreCurrent;
    /// <summary>
    /// The window that handle the loading of texture
    /// </summary>
    public PanelWindowTextureScript windowTexture;
    /// <summary>
    /// La path par defaut du programme
    /// </summary>
    private string cheminParDefaut = string.Empty;
    /// <summary>
    ///  Ajout à la chemin par defaut pour la platform Mac
    /// </summary>
    private string ajoutChemin = string.Empty;

    /// <summary>
    ///  Script init
    /// </summary>
    void Start()
    {
        // On a macOS player one more "/.." is prepended, so the default path climbs one extra
        // level from Application.dataPath.
        if (Application.platform == RuntimePlatform.OSXPlayer) ajoutChemin = "/..";

        createDisqueDur();

        //mettre la fenetre au centre
        RectTransform rt = GetComponent<RectTransform>();
        // Puts the window's top-left at screen centre minus half its size, e.g. a 1920x1080 screen
        // and an 800x600 window give (560, -240).
        rt.anchoredPosition = new Vector2(Screen.width * 0.5f - rt.rect.width * 0.5f, -Screen.height * 0.5f + rt.rect.height * 0.5f);

    }
    /// <summary>
    /// Set up the window
    /// </summary>
    public void OnEnable()
    {
        //set de la path par defaut dans le cas echeant
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            ajoutChemin = "/..";
        }
        // listeExtension must hold at least one entry or this throws. Any other first extension
        // keeps the previous cheminParDefaut, empty at first, which lists dataPath itself.
        if (listeExtension[0].Contains("csd"))
        {
            cheminParDefaut = ajoutChemin + "/../Projects3D/";
        }
        if (listeExtension[0].Contains("cfx"))
        {
            cheminParDefaut = ajoutChemin + "/../Projects3D/";
        }

        //initialisation de la boite de dialogue
        directoryInfo = new DirectoryInfo(Application.dataPath + cheminParDefaut);

        // GetFullPath resolves the ".." segments so the field shows a normalized path.
        input.text = Path.GetFullPath(directoryInfo.ToString());
        
        directoryInfo = new DirectoryInfo(Application.dataPath + cheminParDefaut);

        input.text = Path.GetFullPath(directoryInfo.ToString());

        // UpdateListe lists directoryInfo, so directoryInfo must be assigned before this call.
        UpdateListe(input.text);

        if (inputNameFichier != null) inputNameFichier.text = string.Empty;
    }

    /// <summary>
    ///  Cette fenetre peut s'adapter à un type donnée
    /// </summary>
    /// <param name="listeExt"> les extension de types que peut avoir le projet actuel</param>
    public void initExtension(string[] listeExt)
    {
        // The list is replaced, not appended to.
        listeExtension.Clear();
        foreach (string ext in listeExt)
        {
            listeExtension.Add(ext);
        }

        // Only ".jpg" switches to texture mode; any other set keeps the current typeWindow.
        if (listeExtension.Contains(".jpg")) typeWindow = TypeFenetre._Texture;
    }

    //on ajoute le bouton du dossier
    public void ajouterButtonDossier(string str, float h)
    {
        GameObject go = Instantiate(prefabBoutonDossier) as GameObject;
        go.name = str;
        // With false the prefab keeps its local layout values instead of its world position.
        go.transform.SetParent(gaoDossierParent.transform, false);

        go.transform.localScale = new Vector3(1, 1, 1);

        Text buttonText = go.GetComponentInChildren<Text>();
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, h);
        buttonText.text = str;

        Button buttonC = go.GetComponent<Button>();

        // The lambda captures this button, so AllerA reads this row's folder name from go.name.
        UnityAction action = new UnityAction(delegate { AllerA(go); });
        buttonC.onClick.AddListener(action);

    }
    /// <summary>
    /// ajouter un button du type fichier
    /// </summary>
    /// <param name="s"> le nom du bouton</param>
    /// <param name="h"> la hauteur du bouton par rapport a l'anchor</param>
    void ajouterButtonFichier(string s, float h)
    {
        GameObject go = Instantiate(prefabBoutonFichier) as GameObject;
        go.name = s;
        go.transform.SetParent(gaoDossierParent.transform, false);

        go.transform.localScale = new Vector3(1, 1, 1);

        Text buttonText = go.GetComponentInChildren<Text>();
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, h);
        buttonText.text = s;

        Button buttonC = go.GetComponent<Button>();

        // The listener depends on typeWindow when the row is built, so a mode change only applies
        // after the list is rebuilt.
        if (typeWindow == TypeFenetre._Chargement)
        {
            UnityAction action = new UnityAction(delegate { chargement(go); });
            buttonC.onClick.AddListener(action);

            // onClick runs listeners in the order added, so the keyboard is re-enabled after
            // chargement.
            UnityAction action2 = new UnityAction(delegate { sceneManager.reactiveClavier(); });
            buttonC.onClick.AddListener(action2);
        }
        if (typeWindow == TypeFenetre._Sauvegarde)
        {
            Button buttonCH = go.GetComponent<Button>();

            UnityAction action = new UnityAction(delegate { choixFichier(go); });
            buttonCH.onClick.AddListener(action);
        }
        if (typeWindow == TypeFenetre._Texture)
        {
            Button buttonCH = go.GetComponent<Button>();

            UnityAction action = new UnityAction(delegate { choixTexture(go); });
            buttonCH.onClick.AddListener(action);
        }
    }

    /// <summary>
    /// lors du click sur un dossier on met a jour la liste
    /// </summary>
    public void UpdateListe(string chemin)
    {
        ViderListeDossier();
        ViderListeFichier();

        // Rows sit 25 units apart from -25; files continue below folders, so with 3 folders the
        // first file is at -100.
        float height = -25;

        foreach (DirectoryInfo d in directoryInfo.GetDirectories())
        {
            ajouterButtonDossier(d.Name, height);

            //on agrandit la liste
            RectDossier.sizeDelta += new Vector2(0f, 25f);

            //on descend
            height -= 25;
        }

        //on scrolls en automatique
        scrollDossier.value = 1;

        foreach (FileInfo f in directoryInfo.GetFiles())
        {
            // An empty list shows every file. GetExtension keeps the dot and Contains is
            // case-sensitive, so ".JPG" does not match ".jpg".
            if (listeExtension.Count == 0 || listeExtension.Contains(Path.GetExtension(f.Name)))
            {
                ajouterButtonFichier(f.Name, height);

                //on agrandit la liste
                RectDossier.sizeDelta += new Vector2(0f, 25f);

                //on descend de 25px la liste
                height -= 25;

            }
        }
        //set de l'afficheur de chemin
        input.text = Path.GetFullPath(directoryInfo.ToString());

        //on met a jour la barre de scroll
        scrollResizeDossier.refresh();
    }

    /// <summary>
    /// creation disk dur
    /// </summary>
    public void createDisqueDur()
    {
        // Drive buttons start at -5 and are 35 units apart; the parent grows 35 per drive.
        float height = -5;
        string[] disques = Directory.GetLogicalDrives();

        foreach (string s in disques)
        {
            GameObject go = Instantiate(prefabDisqueDur) as GameObject;
            go.transform.SetParent(parentForDisqueDur.transform, false);
            go.transform.localScale = new Vector3(1, 1, 1);

            Text buttonText = go.GetComponentInChildren<Text>();

            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(4, height);
            var racine = s;

            buttonText.text = racine;

            // On macOS every entry points to the same fixed volume path, labelled "HD".
            if (Application.platform == RuntimePlatform.OSXPlayer)
            {
                racine = "/Volumes/Macintosh HD/";
                buttonText.text = "HD";
            }

            // AllerRacine reads the root path back from the name.
            go.name = racine;

            parentForDisqueDur.GetComponent<RectTransform>().sizeDelta += new Vector2(0f, 35f); //on agrandit la liste

            Button buttonC = go.GetComponent<Button>();

            UnityAction action = new UnityAction(delegate { AllerRacine(go); });
            buttonC.onClick.AddListener(action);

            height -= 35;
        }
    }
    /// <summary>
    ///  On vide la liste des dossiers
    /// </summary>
    void ViderListeDossier()
    {
        Button[] buttons = gaoDossierParent.GetComponentsInChildren<Button>();
        // Height is reset before rebuilding because UpdateListe adds 25 per row.
        RectDossier.sizeDelta = new Vector2(0.2f, 25f);
        foreach (Button buttonItem in buttons)
        {
            // The "ButtonParent" button is kept across refreshes.
            if (!buttonItem.name.Equals("ButtonParent"))
            {
                buttonItem.onClick.RemoveAllListeners();
                // DestroyImmediate removes rows now, before UpdateListe adds new ones in the same
                // frame; Destroy would wait until the end of the frame.
                DestroyImmediate(buttonItem.gameObject);
            }
        }
    }

    /// <summary>
    ///  On vide la liste des fichiers
    /// </summary>
    void ViderListeFichier()
    {
        Button[] buttons = gaoFichierParent.GetComponentsInChildren<Button>();
        RectFichier.sizeDelta = new Vector2(0.2f, 0f);
        foreach (Button buttonItem in buttons)
        {
            buttonItem.onClick.RemoveAllListeners();
            DestroyImmediate(buttonItem.gameObject);
        }
    }
    //methode appeler lorsqu'on clique sur un disque dur
    public void AllerRacine(GameObject g)
    {
        directoryInfo = new DirectoryInfo(g.name);

        UpdateListe(directoryInfo.ToString());
    }
    /// <summary>
    /// aller directement a la path projet
    /// </summary>
    public void AllerHome()
    {
        directoryInfo = new DirectoryInfo(Application.dataPath + cheminParDefaut);
        UpdateListe(directoryInfo.ToString());
    }
    /// <summary>
    /// selectionner un dossier
    /// </summary>
    /// <param name="g"></param>
    public void AllerA(GameObject g)
    {
        // Trailing slashes are trimmed and one is added back, so exactly one separator joins path
        // and folder name.
        string chemin = directoryInfo.ToString().TrimEnd('/') + "/";

        directoryInfo = new DirectoryInfo(chemin + g.name);

        UpdateListe(directoryInfo.ToString());
    }
    /// <summary>
    /// retour au dossier parent
    /// </summary>
    public void AllerParent()
    {
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            // On macOS "/" goes up to /Volumes, /Volumes itself stays put, and anything else moves
            // to its parent.
            if (directoryInfo.Name.Equals("/"))
            {
                directoryInfo = new DirectoryInfo("/Volumes/");
                UpdateListe(directoryInfo.ToString());
            }
            else if (!directoryInfo.Name.Equals("Volumes"))
            {
                directoryInfo = directoryInfo.Parent;
                UpdateListe(directoryInfo.ToString() + "/");
            }
        }
        else
        {
            // Parent is null at a drive root, so the listing stays there.
            if (directoryInfo.Parent != null)
            {
                directoryInfo = directoryInfo.Parent;
                UpdateListe(directoryInfo.ToString() + "/");
            }
        }

    }

    public void chargement(GameObject g)
    {

        // The window is hidden before the load starts.
        gameObject.SetActive(false);

        string chemin = directoryInfo.ToString();
        // Adds a separator when missing so the file name is not glued to the folder name.
        if (!chemin.EndsWith("/")) chemin += "/";
        sceneManager.charger(chemin + g.name);
    }

    public void choixFichier(GameObject g)
    {
        inputNameFichier.text = g.name;
    }

    public void choixTexture(GameObject g)
    {
        gameObject.SetActive(false);

        string chemin = directoryInfo.ToString();
        if (!chemin.EndsWith("/")) chemin += "/";

        // This tests the name with Contains, not the extension. Names containing ".jpg" or ".png"
        // are copied as textures; all others go to ajouterMovie.
        if (g.name.Contains(".jpg") || g.name.Contains(".png"))
        {
            windowTexture.copierTexture(chemin + g.name, g.name);
        }
        else
        {
            windowTexture.ajouterMovie(null, chemin + g.name, 1, true);
        }
    }

    /// <summary>
    /// sauvegarde le fichier dans ce repertoire
    /// </summary>
    public void sauvegarder()
    {
        bool valide = true;

        //pas de chemin defini
        if (input.text.Length == 0 || inputNameFichier.text.Length == 0) valide = false;
        //pas de nom de fichier hors extension
        if (inputNameFichier.text.Contains(listeExtension[0]))
        {
            string nomSansExtension = inputNameFichier.text.Replace(listeExtension[0], string.Empty);
            if (nomSansExtension.Length == 0) valide = false;
        }
        // Validity needs both fields filled, a name that is not only the extension, and an
        // existing folder.
        if (!Directory.Exists(input.text)) valide = false;
        // The extension is appended even when invalid, so the field shows the final name.
        if (inputNameFichier.text.Length != 0 && !inputNameFichier.text.Contains(listeExtension[0]))
            inputNameFichier.text += listeExtension[0];

        // macOS and Linux get "/", every other platform "\".
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer)
        {
            if (!input.text.EndsWith("/")) input.text += "/";
        }
        else
        {
            if (!input.text.EndsWith("\\")) input.text += "\\";
        }
        string chemin = input.text + inputNameFichier.text;

        if (valide)
        {
            // Order: save, close the window, re-enable the keyboard, then run the pending action.
            sceneManager.sauvegarder(chemin);
            FenetreCurrent.SetActive(false);
            sceneManager.reactiveClavier();
            sceneManager.ExecuterAction();
        }
        else
        {
            // On failure only a log is written and the window stays open.
            Debug.Log(" sauvegarde du fichier " + inputNameFichier.text + " impossible ici :" + input.text);
        }
    }
}

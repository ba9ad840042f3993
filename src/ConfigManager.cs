/*
 * Holds the application's global state in statics: options, the saved or modified flags of the
 * scene and the patch, and the window title built from them. sauverScene, sauverPatch,
 * modifierScene, modifierPatch and modifierName each change that state, then rebuild the title
 * through majTitre, which also writes it to texteTitre once an instance exists. Awake registers
 * the instance and resets both files to saved with empty names. sauverBientot puts back saved
 * flags after a delay, and Quitter asks for a save choice before quitting when unsaved content
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

//configuration du logiciel : options, titre de la fenetre, etat de sauvegarde
public class ConfigManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; while it is null majTitre uses its built-in name and only updates the static
    /// titre.
    /// </summary>
    public static ConfigManager instance;

    public static bool dejaSauvegarderScene = true;
    public static bool dejaSauvegarderPatch = true;
    public static bool patchAuto = true;
    public static bool showAdresse = true;
    public static bool shadows = true;
    public static int qualite = 1;
    public static GameObject gaoTooltipSt;

    //titre courant de la fenetre
    public static string titre = string.Empty;
    static string sceneCourante = string.Empty;
    static string patchCourant = string.Empty;
    /// <summary>
    /// When true, majTitre leaves the patch part out of the title.
    /// </summary>
    static bool sceneAvecPatch;

    public MenuBarController menubar;
    public SceneManager sceneManager;
    public PatchManager patchManager;
    public Toggle pleinEcran;
    public GameObject gaoTooltip;
    public Text texteTitre;
    public bool windowTransparente;

    void Awake()
    {
        instance = this;
        dejaSauvegarderScene = true;
        dejaSauvegarderPatch = true;
        sceneCourante = string.Empty;
        patchCourant = string.Empty;
        // The static tooltip is only replaced when this instance has one assigned.
        if (gaoTooltip != null)
        {
            gaoTooltipSt = gaoTooltip;
        }
        if (sceneManager == null)
        {
            sceneManager = GetComponent<SceneManager>();
        }
        if (patchManager == null)
        {
            patchManager = GetComponent<PatchManager>();
        }
        majTitre();
    }

    void Start()
    {
        if (pleinEcran != null)
        {
            pleinEcran.isOn = Screen.fullScreen;
            pleinEcran.onValueChanged.AddListener(ModifierPleinEcran);
        }
    }

    public void ModifierPleinEcran(bool b)
    {
        Screen.fullScreen = b;
    }

    //le titre : nom du logiciel, puis la scene et le patch ('*' si modifie)
    public static void modifierName(string scene, string patch, bool avecPatch = false)
    {
        // Null names are stored as empty because nomCourt reads their Length.
        sceneCourante = scene == null ? string.Empty : scene;
        patchCourant = patch == null ? string.Empty : patch;
        sceneAvecPatch = avecPatch;
        majTitre();
    }

    static void majTitre()
    {
        string nom = "Studio DMX v0.1.0";
        if (instance != null && instance.sceneManager != null)
        {
            nom = instance.sceneManager.nomLogiciel + instance.sceneManager.version;
        }
        string res = nom;
        // Example: sceneCourante "C:\plans\salle", unsaved, gives "salle.csd*", so the title
        // becomes the software name followed by " - salle.csd*".
        string partie = nomCourt(sceneCourante, ".csd");
        if (!dejaSauvegarderScene)
        {
            partie += "*";
        }
        // An empty but unsaved name leaves partie as "*" alone, which is still appended.
        if (partie.Length > 0)
        {
            res += " - " + partie;
        }
        if (!sceneAvecPatch)
        {
            partie = nomCourt(patchCourant, ".cfx");
            if (!dejaSauvegarderPatch)
            {
                partie += "*";
            }
            if (partie.Length > 0)
            {
                res += " - " + partie;
            }
        }
        titre = res;
        if (instance != null && instance.texteTitre != null)
        {
            instance.texteTitre.text = titre;
        }
    }

    static string nomCourt(string fichier, string extension)
    {
        if (fichier.Length == 0)
        {
            return string.Empty;
        }
        // Backslashes become slashes so GetFileName cuts Windows-style paths on every platform.
        string nom = Path.GetFileName(fichier.Replace('\\', '/'));
        // The extension is added only when missing, so "plan.csd" stays "plan.csd" and "plan"
        // becomes "plan.csd".
        if (!nom.EndsWith(extension))
        {
            nom += extension;
        }
        return nom;
    }

    public static void sauverScene()
    {
        dejaSauvegarderScene = true;
        majTitre();
    }

    public static void sauverPatch()
    {
        dejaSauvegarderPatch = true;
        majTitre();
    }

    public static void modifierScene()
    {
        dejaSauvegarderScene = false;
        majTitre();
    }

    public static void modifierPatch()
    {
        dejaSauvegarderPatch = false;
        majTitre();
    }

    //apres un chargement : ce qui est sauvegarde le reste malgre les modifications faites pendant la mise en place
    public void sauverBientot(float delai)
    {
        StartCoroutine(patienterSauver(delai));
    }

    IEnumerator patienterSauver(float delai)
    {
        // The flags are read one frame after the call; whichever were saved then are set back to
        // saved after delai, cancelling modified marks made during the setup.
        yield return null;
        bool scene = dejaSauvegarderScene;
        bool patch = dejaSauvegarderPatch;
        yield return new WaitForSeconds(delai);
        // A flag that was already false when captured keeps its current value.
        if (scene) dejaSauvegarderScene = true;
        if (patch) dejaSauvegarderPatch = true;
        majTitre();
    }

    //demande de fermeture du logiciel (menu "quitter")
    public void Quitter()
    {
        // Changes count as unsaved only when there is something to lose: at least one scene object
        // or one patched fixture.
        bool nonSauve = (!dejaSauvegarderScene && sceneManager.objetManager.listeObjets.Count > 0)
            || (!dejaSauvegarderPatch && sceneManager.patchManager.listeProjecteur.Count > 0);
        if (nonSauve)
        {
            sceneManager.initActionSuivante(3);
            // Hands the save dialog this object and the name of confirmationQuitterOK, the method
            // that quits.
            sceneManager.afficherChoixSauvegarde(gameObject, "confirmationQuitterOK");
        }
        else
        {
            confirmationQuitterOK();
        }
    }

    public void confirmationQuitterOK()
    {
        Application.Quit();
    }
}

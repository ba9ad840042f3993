/*
 * Re-skins the main menu bar and its drop-down entries. ModifierSkin gives each icon Image its
 * matching Sprite field: first the bar buttons, then five further groups of entries, and finally
 * the menu background color. The lock icon follows MenuBarController.VerrousBarre as it is at the
 * moment of the call, so the icon reflects that flag only as of the last reskin. The three manual
 * entries receive fixed labels instead of skin assets.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelMenuBar : SkinGeneric
{

    /// <summary>
    /// These are the bar buttons. Each pairs with the Sprite of the same name without the im
    /// prefix, except imCamera, which takes Cam, and imVerrous, which takes Verrous or pasVerrous.
    /// </summary>
    public Image imFichier;
    public Image imObjets;
    public Image imPatch;
    public Image imCamera;
    public Image imOptions;
    public Image imAide;
    public Image imVerrous;
    public Image imEpingler;
    public Image imListeObjets;
    public Image imListeProj;
    public Image imEnv;
    public Image imGizmo;
    public Image imFlecheCam;
    public Image imBeam;
    public Image imCapture;
    public Image imMvtCam;
    public Image imAttention;

    public Sprite Fichier;
    public Sprite Objets;
    public Sprite Patch;
    public Sprite Cam;
    public Sprite Options;
    public Sprite Aide;
    public Sprite Verrous;
    /// <summary>
    /// This sprite is shown on the lock button while VerrousBarre is true; Verrous is shown
    /// otherwise.
    /// </summary>
    public Sprite pasVerrous;
    public Sprite Epingler;
    public Sprite ListeObjets;
    public Sprite ListeProj;
    public Sprite Env;
    public Sprite Gizmo;
    public Sprite FlecheCam;
    public Sprite Beam;
    public Sprite Capture; 
    public Sprite MvtCam;
    public Sprite Attention;

    /// <summary>
    /// Each later Image group is followed by a Sprite group of the same size and order, and
    /// ModifierSkin pairs them one to one.
    /// </summary>
    public Image imNouveau;
    public Image imCharger;
    public Image imSave;
    public Image imSaveAs;
    public Image imCapturer;
    public Image imQuitter;

    public Sprite Nouveau;
    public Sprite Charger;
    public Sprite Save;
    public Sprite SaveAs;
    public Sprite Capturer;
    public Sprite Quitter;

    public Image imTruss;
    public Image imObjetsimple;
    public Image imImport;
    public Image imlisteObj;
    public Image imEnviron;

    public Sprite Truss;
    public Sprite Objetsimple;
    public Sprite Import;
    public Sprite listeObj;
    public Sprite Environ;

    public Image imNewpatch;
    public Image imChargerPatch;
    public Image imSavePatch;
    public Image imlistProjPatch;

    public Sprite Newpatch;
    public Sprite ChargerPatch;
    public Sprite SavePatch;
    public Sprite listProjPatch;

    public Image imManuel;
    public Image imRaccourci;
    public Image imAbout;

    public Sprite Manuel;
    public Sprite Raccourci;
    public Sprite About;

    public Image imVueFace;
    public Image imVueGauche;
    public Image imVueDerriere;
    public Image imVueDroite;
    public Image imVueDessus;
    public Image imVueDessous;
    public Image imPersp;
    public Image imOrtho;
    public Image imRotate;
    public Image imFleche;
    public Image imGizmoCam;
    public Image imAnim;


    public Sprite VueFace;
    public Sprite VueGauche;
    public Sprite VueDerriere;
    public Sprite VueDroite;
    public Sprite VueDessus;
    public Sprite VueDessous;
    public Sprite Persp;
    public Sprite Ortho;
    public Sprite Rotate;
    public Sprite Fleche;
    public Sprite GizmoCam;
    public Sprite Anim;

    public Image imFondMenu;

    public Color FondMenu;

    /// <summary>
    /// It is read only for VerrousBarre, which picks the lock sprite.
    /// </summary>
    public MenuBarController menuBar;

    /// <summary>
    /// These labels are overwritten with fixed English text on every call, without going through
    /// LangueManager as the splash screen does.
    /// </summary>
    public Text manuel2;
    public Text manuel3;
    public Text manuel4;

    void Awake()
    {
    }

    public override void ModifierSkin()
    {
        imFichier.sprite = Fichier;
        imObjets.sprite = Objets;
        imPatch.sprite = Patch;
        imCamera.sprite = Cam;
        imOptions.sprite = Options;
        imAide.sprite = Aide;
        // The pairing is inverted: a true VerrousBarre shows pasVerrous, and a false one shows
        // Verrous. This is the only branch in the method.
        if (menuBar.VerrousBarre)
        {
            imVerrous.sprite = pasVerrous;
        }
        else {
            imVerrous.sprite = Verrous;
           }
        imEpingler.sprite = Epingler;
        imListeObjets.sprite = ListeObjets;
        imListeProj.sprite = ListeProj;
        imEnv.sprite = Env;
        imGizmo.sprite = Gizmo;
        imFlecheCam.sprite = FlecheCam;
        imBeam.sprite = Beam;
        imCapture.sprite = Capture;
        imMvtCam.sprite = MvtCam;
        imAttention.sprite = Attention;

        imNouveau.sprite = Nouveau;
        imCharger.sprite = Charger;
        imSave.sprite = Save;
        imSaveAs.sprite = SaveAs;
        imCapturer.sprite = Capturer;
        imQuitter.sprite = Quitter;

        imTruss.sprite = Truss;
        imObjetsimple.sprite = Objetsimple;
        imImport.sprite = Import;
        imlisteObj.sprite = listeObj;
        imEnviron.sprite = Environ;

        imNewpatch.sprite = Newpatch;
        imChargerPatch.sprite = ChargerPatch;
        imSavePatch.sprite = SavePatch;
        imlistProjPatch.sprite = listProjPatch;

        imManuel.sprite = Manuel;
        imRaccourci.sprite = Raccourci;
        imAbout.sprite = About;

        imVueFace.sprite = VueFace;
        imVueGauche.sprite = VueGauche;
        imVueDerriere.sprite = VueDerriere;
        imVueDroite.sprite = VueDroite;
        imVueDessus.sprite = VueDessus;
        imVueDessous.sprite = VueDessous;
        imPersp.sprite = Persp;
        imOrtho.sprite = Ortho;
        imRotate.sprite = Rotate;
        imFleche.sprite = Fleche;
        imGizmoCam.sprite = GizmoCam;
        imAnim.sprite = Anim;
        // The background color is applied last, after all the sprites, so a missing Image
        // reference earlier in the list stops the call before this line.
        imFondMenu.color = FondMenu;
        manuel2.text = "How to manage fixtures"; 
        manuel3.text = "How to assemble trusses";
        manuel4.text = "How to animate a stage";
    }
}

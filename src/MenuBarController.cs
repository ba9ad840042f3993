/*
 * Handles the top menu bar: starting a new scene, leaving the light-plot view for 3D rendering,
 * closing drop-down panels, tinting the camera-mode icon and switching the interface language. A
 * new scene goes through SceneManager. If the scene has objects, or the patch has projectors, that
 * were not saved, a save choice is shown and given this GameObject and the ActiverNouvelleScene
 * method name. Otherwise the new-scene panel opens at once. A language change closes any open
 * panel before it is applied.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//barre de menu du haut
public class MenuBarController : MonoBehaviour
{
    public SceneManager sceneManager;
    public LangueManager langueManager;
    public CameraManager cameraManager;
    public bool VerrousBarre = false;
    public GameObject fondInfosPLanFeu;
    public List<GameObject> listePanels;
    public Image imageModeCam;
    public Color couleurOrtho = new Color(0.3f, 0.7f, 1f, 1f);
    public Color couleurPerspective = Color.white;

    //menu fichier : nouvelle scene (Ctrl+N)
    public void AfficherNouvelleScene()
    {
        // Registers pending action 1 before any save prompt; ActiverNouvelleScene later resets it
        // to _None once the panel opens.
        sceneManager.initActionSuivante(1);
        // A prompt is needed only when changes are unsaved and there is something to lose: objects
        // in the scene or projectors in the patch.
        if ((!ConfigManager.dejaSauvegarderScene && sceneManager.objetManager.listeObjets.Count > 0)
            || (!ConfigManager.dejaSauvegarderPatch && sceneManager.patchManager.listeProjecteur.Count > 0))
        {
            // The string must stay identical to the name of ActiverNouvelleScene.
            sceneManager.afficherChoixSauvegarde(gameObject, "ActiverNouvelleScene");
        }
        else
        {
            ActiverNouvelleScene();
        }
    }

    public void ActiverNouvelleScene()
    {
        CacherPanel();
        sceneManager.actionNext = SceneManager.ActionSuivante._None;
        sceneManager.panelNewScene.SetActive(true);
    }

    //retour au rendu 3D (sortie du plan de feu)
    public void ModeRendu3D()
    {
        if (cameraManager != null)
        {
            cameraManager.ChangeModeCameraPersp();
        }
        // Runs even when no camera manager is assigned, so the light-plot info is hidden either
        // way.
        cacherInfosPlanFeu();
    }

    public void cacherInfosPlanFeu()
    {
        if (fondInfosPLanFeu != null)
        {
            fondInfosPLanFeu.SetActive(false);
        }
        // Hides the local background first, when one is assigned, and then has SceneManager hide
        // its own light-plot info.
        sceneManager.CacherInfosPlanFeu();
    }

    //barre verrouillee, souris hors de la barre : on ferme les menus deroulants
    public void verifierPanelManuel()
    {
        // Stops at the first open panel, because one CacherPanel call closes every panel in the
        // list.
        foreach (GameObject g in listePanels)
        {
            if (g != null && g.activeSelf)
            {
                CacherPanel();
                return;
            }
        }
    }

    public void CacherPanel()
    {
        foreach (GameObject g in listePanels)
        {
            if (g != null)
            {
                g.SetActive(false);
            }
        }
    }

    public void changeCouleurModeCam(bool ortho)
    {
        if (imageModeCam != null)
        {
            // True gives couleurOrtho (light blue by default) and false gives couleurPerspective;
            // nothing happens when no icon is assigned.
            imageModeCam.color = ortho ? couleurOrtho : couleurPerspective;
        }
    }

    void ChangerLangue(LangueManager.TypeLangue type)
    {
        // Closes any open drop-down before handing the language to LangueManager.
        CacherPanel();
        langueManager.ChangeCurrentLangue(type);
    }

    /// <summary>
    /// One parameterless wrapper per language, so UI button events, which cannot pass an enum
    /// argument, can call them.
    /// </summary>
    public void ChangerLangueFrancais() { ChangerLangue(LangueManager.TypeLangue._Francais); }
    public void ChangerLangueAnglais() { ChangerLangue(LangueManager.TypeLangue._Anglais); }
    public void ChangerLangueChinois() { ChangerLangue(LangueManager.TypeLangue._Chinois); }
    public void ChangerLangueJaponais() { ChangerLangue(LangueManager.TypeLangue._Japonais); }
    public void ChangerLangueRusse() { ChangerLangue(LangueManager.TypeLangue._Russe); }
    public void ChangerLangueNeerlandais() { ChangerLangue(LangueManager.TypeLangue._Neerlandais); }
    public void ChangerLangueAllemand() { ChangerLangue(LangueManager.TypeLangue._Allemand); }
    public void ChangerLangueItalien() { ChangerLangue(LangueManager.TypeLangue._Italien); }
    public void ChangerLanguePortugais() { ChangerLangue(LangueManager.TypeLangue._Portugais); }
    public void ChangerLanguePolognais() { ChangerLangue(LangueManager.TypeLangue._Polognais); }
    public void ChangerLangueTcheque() { ChangerLangue(LangueManager.TypeLangue._Tcheque); }
    public void ChangerLangueKoreen() { ChangerLangue(LangueManager.TypeLangue._Koreen); }
    public void ChangerLangueGrec() { ChangerLangue(LangueManager.TypeLangue._Grec); }
    public void ChangerLangueEspagnol() { ChangerLangue(LangueManager.TypeLangue._Espagnol); }
}

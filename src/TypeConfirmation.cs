/*
 * Drives a save-before-continuing prompt with three outcomes. Saving lets the save carry on with
 * SceneManager's pending action. Skipping the save calls a named method on cible. Cancelling
 * clears the pending action. Each button hides the window first.
 */
using UnityEngine;
using UnityEngine.UI;

//fenetre "sauvegarder avant de continuer ?"
public class TypeConfirmation : MonoBehaviour
{
    public enum TypeFenetre { SAUVEGARDE = 0 }

    public TypeFenetre type = TypeFenetre.SAUVEGARDE;
    public GameObject cible;
    public string nomFonction = string.Empty;
    public SceneManager sceneManager;

    public void init(TypeFenetre t)
    {
        type = t;
        if (sceneManager == null)
        {
            // Looked up only on the first init.
            sceneManager = GameObject.Find("Managers").GetComponent<SceneManager>();
        }
    }

    //"enregistrer" : on sauvegarde puis l'action suivante est executee par la sauvegarde
    public void Sauvegarder()
    {
        gameObject.SetActive(false);
        // Patch actions save as .cfx and all others as .csd, by rewriting the dialog's first
        // extension.
        bool patch = sceneManager.actionNext == SceneManager.ActionSuivante._NouveauPatch
            || sceneManager.actionNext == SceneManager.ActionSuivante._OuvrirPatch;
        sceneManager.panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0] = patch ? ".cfx" : ".csd";
        sceneManager.sauvegarder();
    }

    //"ne pas enregistrer" : on continue directement
    public void NePasSauvegarder()
    {
        gameObject.SetActive(false);
        if (cible != null && nomFonction.Length > 0)
        {
            // SendMessage invokes the method by name on cible's components.
            cible.SendMessage(nomFonction);
        }
    }

    public void Annuler()
    {
        gameObject.SetActive(false);
        sceneManager.actionNext = SceneManager.ActionSuivante._None;
    }
}

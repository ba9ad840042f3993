/*
 * Places, tracks and removes the two kinds of light-plan annotations, dimension bars and text
 * comments, as children of this object's transform, and records each user add or delete as an
 * undoable action. ajouterCotation and ajouterCommentaire instantiate a prefab through poser,
 * apply size, colour and font, then append it to its list. NouvelleCotation and NouveauCommentaire
 * call them facing the main camera, and enregistrer then hands the action to ActionManager and
 * marks the scene as modified. A delete only deactivates the object, so UndoSupprimer can
 * reactivate it and list it again, while UndoAjouter destroys it. VerifierSiVisible shows an
 * annotation only when its rotation is within one degree of the main camera's.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//outils du plan de feu : cotations et commentaires (sur "CanvasWorld/Panel")
public class outilManager : MonoBehaviour
{
    public GameObject prefabCotation;
    public GameObject prefabCommentaire;
    public List<Cotation> listeCotation = new List<Cotation>();
    public List<Commentaire> listeCommentaire = new List<Commentaire>();
    public List<Color> listeCouleur = new List<Color>();
    public int indexColorCourant;
    public int policeCourante = 14;

    /// <summary>
    /// An index outside listeCouleur, whether negative or on an empty list, gives black instead of
    /// throwing.
    /// </summary>
    Color getCouleur(int index)
    {
        if (index >= 0 && index < listeCouleur.Count)
        {
            return listeCouleur[index];
        }
        return Color.black;
    }

    public void nettoyer()
    {
        foreach (Cotation c in listeCotation)
        {
            // Destroys the whole GameObject that the component points to; entries already
            // destroyed compare equal to null through Unity's operator and are skipped.
            if (c != null) Destroy(c.myCotation);
        }
        foreach (Commentaire c in listeCommentaire)
        {
            if (c != null) Destroy(c.myCommentaire);
        }
        listeCotation.Clear();
        listeCommentaire.Clear();
    }

    //copie du prefab posee sur le panel
    T poser<T>(GameObject prefab, Vector3 pos, Vector3 rot) where T : Component
    {
        GameObject gao = Instantiate(prefab);
        gao.transform.SetParent(transform, false);
        RectTransform tr = gao.GetComponent<RectTransform>();
        tr.anchoredPosition3D = pos;
        // The rotation is set in world space, so an annotation's facing does not depend on the
        // panel's rotation; faceCamera compares against this world rotation.
        tr.rotation = Quaternion.Euler(rot);
        return gao.GetComponent<T>();
    }

    public Cotation ajouterCotation(Vector3 pos, Vector3 rot, int indexColor, int size)
    {
        Cotation cot = poser<Cotation>(prefabCotation, pos, rot);
        // Only the width changes, so size becomes the bar length in pixels while the height stays
        // the prefab's; a new user bar gets 100.
        cot.panelCot.sizeDelta = new Vector2(size, cot.panelCot.sizeDelta.y);
        cot.indexColor = indexColor;
        if (cot.imageCot != null)
        {
            cot.imageCot.color = getCouleur(indexColor);
        }
        listeCotation.Add(cot);
        return cot;
    }

    public Commentaire ajouterCommentaire(Vector3 pos, Vector3 rot, Vector2 size, int police, int indexColor, string texte)
    {
        Commentaire com = poser<Commentaire>(prefabCommentaire, pos, rot);
        com.RectTexte.sizeDelta = size;
        com.inputTexte.textComponent.fontSize = police;
        com.inputTexte.textComponent.color = getCouleur(indexColor);
        com.inputTexte.text = texte;
        com.indexColor = indexColor;
        listeCommentaire.Add(com);
        return com;
    }

    //ajout par l'utilisateur, face a la camera
    public void NouvelleCotation()
    {
        // Example: with the camera at Euler (30, 90, 0), the bar sits at the panel origin with
        // that same rotation, so VerifierSiVisible keeps it visible from this view only.
        Cotation c = ajouterCotation(Vector3.zero, Camera.main.transform.rotation.eulerAngles, indexColorCourant, 100);
        enregistrer(Actions.TypeAction._Coter, c);
    }

    public void NouveauCommentaire()
    {
        Commentaire c = ajouterCommentaire(Vector3.zero, Camera.main.transform.rotation.eulerAngles, new Vector2(160, 30), policeCourante, indexColorCourant, string.Empty);
        enregistrer(Actions.TypeAction._Commenter, c);
    }

    public void Supprimer(Component c)
    {
        if (c == null) return;
        retirer(c);
        // Deactivated rather than destroyed, so the recorded action still holds a live component
        // that UndoSupprimer can restore.
        c.gameObject.SetActive(false);
        enregistrer(Actions.TypeAction._SupprOutils, c);
    }

    void enregistrer(Actions.TypeAction type, Component c)
    {
        Actions ac = new Actions();
        ac.typeAction = type;
        ac.comp = c;
        ActionManager.Actionner(ac);
        ConfigManager.modifierScene();
    }

    //annulation d'un ajout
    public void UndoAjouter(Component c)
    {
        retirer(c);
        Destroy(c.gameObject);
    }

    void retirer(Component c)
    {
        Cotation cot = c as Cotation;
        Commentaire com = c as Commentaire;
        if (cot != null)
        {
            listeCotation.Remove(cot);
        }
        if (com != null)
        {
            listeCommentaire.Remove(com);
        }
    }

    //annulation d'une suppression
    public void UndoSupprimer(Component c)
    {
        c.gameObject.SetActive(true);
        Cotation cot = c as Cotation;
        Commentaire com = c as Commentaire;
        if (cot != null && !listeCotation.Contains(cot))
        {
            listeCotation.Add(cot);
        }
        if (com != null && !listeCommentaire.Contains(com))
        {
            listeCommentaire.Add(com);
        }
    }

    //les outils ne sont visibles que dans la vue ou ils ont ete poses (tous si forcer)
    public void VerifierSiVisible(bool forcer)
    {
        Camera cam = Camera.main;
        foreach (Cotation c in listeCotation)
        {
            c.myCotation.SetActive(forcer || faceCamera(cam, c.myCotation.transform));
        }
        foreach (Commentaire c in listeCommentaire)
        {
            c.myCommentaire.SetActive(forcer || faceCamera(cam, c.myCommentaire.transform));
        }
    }

    bool faceCamera(Camera cam, Transform t)
    {
        if (cam == null) return true;
        // Rotations less than 1 degree apart count as the same view.
        return Quaternion.Angle(cam.transform.rotation, t.rotation) < 1f;
    }
}

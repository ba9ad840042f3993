/*
 * Maintains the scene tree shown in WindowScene: one node per object, group or fixture. Nodes are
 * split between an object list and a light list, and a dictionary maps each node back to its
 * GameObject. The tree is rebuilt from ObjectManager's object list, group children included,
 * whenever the window opens or refresh runs. Each node is stored on its object's GroupeManager or
 * GizmoSelect as targetUI. Selection runs both ways: from a node to the scene object or its info
 * panel, and from the current selection to the node shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UIWidgets;

// La fenetre de l'arborescence de la scene : un noeud par objet, groupe ou projecteur, affichés par la liste de WindowScene
public class WindowManager : MonoBehaviour
{
    public WindowScene fenetreScene;
    public ObjectManager managerObjet;
    public List<TreeNode<TreeViewItem>> noeudsObjets;   // objets et groupes d'objets
    public List<TreeNode<TreeViewItem>> noeudsLights;   // projecteurs et groupes de projecteurs
    public TreeNode<TreeViewItem> noeudSelectionne;
    public bool modeObjets = true;

    /// <summary>
    /// Node-to-object map. vider removes entries together with their list, so it holds only nodes
    /// of the current tree.
    /// </summary>
    private Dictionary<TreeNode<TreeViewItem>, GameObject> cibles = new Dictionary<TreeNode<TreeViewItem>, GameObject>();

    private void Awake()
    {
        noeudsObjets = new List<TreeNode<TreeViewItem>>();
        noeudsLights = new List<TreeNode<TreeViewItem>>();
    }

    /// <summary>
    /// Finds the ObjectManager on the Managers object the first time it is needed.
    /// </summary>
    ObjectManager getManagerObjet()
    {
        if (managerObjet == null)
        {
            managerObjet = GameObject.Find("Managers").GetComponent<ObjectManager>();
        }
        return managerObjet;
    }

    // le noeud d'un objet ajouté a la scene (ObjectManager l'appelle a l'ajout : renommerGao s'en sert aussitôt)
    public TreeNode<TreeViewItem> AjouterNoeud(GameObject g)
    {
        // Searches by object: an object already mapped keeps its node and only gets renamed, so
        // repeated calls never create a second node.
        foreach (KeyValuePair<TreeNode<TreeViewItem>, GameObject> paire in cibles)
        {
            if (paire.Value == g)
            {
                paire.Key.Item.Name = g.name;
                return paire.Key;
            }
        }
        TreeNode<TreeViewItem> noeud = new TreeNode<TreeViewItem>(new TreeViewItem(g.name));
        cibles[noeud] = g;
        // Plain objects are sorted by tag. A group goes by its content type instead, which is
        // computed first if still undefined.
        bool light = g.tag == "LIGHT";
        GroupeManager gm = g.GetComponent<GroupeManager>();
        if (gm != null)
        {
            gm.targetUI = noeud;
            if (gm.type == GroupeManager.TypeContenu._Undef)
            {
                gm.setType();
            }
            light = gm.type == GroupeManager.TypeContenu._Light;
        }
        GizmoSelect gs = g.GetComponent<GizmoSelect>();
        if (gs != null)
        {
            gs.targetUI = noeud;
        }
        if (light)
            noeudsLights.Add(noeud);
        else
            noeudsObjets.Add(noeud);
        return noeud;
    }

    /// <summary>
    /// Returns null for a null node or for a node not in the current tree.
    /// </summary>
    public GameObject getCible(TreeNode<TreeViewItem> noeud)
    {
        GameObject g;
        if (noeud != null && cibles.TryGetValue(noeud, out g))
        {
            return g;
        }
        return null;
    }

    public void refresh()
    {
        reconstruire();
        if (fenetreScene.gameObject.activeSelf)
        {
            fenetreScene.updateListe();
        }
    }

    // reconstruit l'arborescence depuis la liste des objets de la scene
    void reconstruire()
    {
        // Both lists are emptied first, so every node is created anew and the old targetUI links
        // are replaced.
        ClearObjet();
        Clearlight();
        foreach (GameObject g in getManagerObjet().listeObjets)
        {
            if (g == null) continue;
            AjouterNoeud(g);
            GroupeManager gm = g.GetComponent<GroupeManager>();
            if (gm != null)
            {
                // Group children follow their group. A child that is also in listeObjets is not
                // duplicated, thanks to the lookup in AjouterNoeud.
                foreach (GizmoSelect fils in gm.listeFils)
                {
                    if (fils != null)
                    {
                        AjouterNoeud(fils.gameObject);
                    }
                }
            }
        }
    }

    void vider(List<TreeNode<TreeViewItem>> noeuds)
    {
        foreach (TreeNode<TreeViewItem> n in noeuds)
        {
            cibles.Remove(n);
            // The selection is cleared when its node leaves the tree.
            if (n == noeudSelectionne)
            {
                noeudSelectionne = null;
            }
        }
        noeuds.Clear();
    }

    public void ClearObjet()
    {
        vider(noeudsObjets);
    }

    public void Clearlight()
    {
        vider(noeudsLights);
    }

    // Selection depuis la scene : false si le noeud est inconnu, l'appelant selectionne alors l'objet lui-même
    public bool Selectionner(TreeNode<TreeViewItem> noeud, GroupeManager groupe, bool unique)
    {
        // A single selection clears the current one unless multi-select is on. This happens even
        // when the node turns out to be unknown.
        if (unique && !GlobalManager.mGizmo.multiSelect)
        {
            getManagerObjet().DeSelectionner(true);
        }
        GameObject g = getCible(noeud);
        if (g == null)
        {
            return false;
        }
        noeudSelectionne = noeud;
        GameObject element = null;
        // Info panels are used only when the window is open and the call is not for a group.
        // Otherwise the object's gizmo is selected in the scene.
        if (fenetreScene.gameObject.activeSelf && groupe == null)
        {
            element = fenetreScene.chercherElement(g);
        }
        // LIGHT objects get the fixture panel; everything else gets the object panel.
        if (element != null && g.tag == "LIGHT")
        {
            fenetreScene.afficherInfosLight(g);
        }
        else if (element != null)
        {
            fenetreScene.afficherInfosObj(g);
        }
        else
        {
            g.GetComponent<GizmoSelect>().Select();
        }
        return true;
    }

    public void afficherFenetre(bool objets, bool selection)
    {
        modeObjets = objets;
        // The tree is rebuilt before showing, so the lists match the current scene.
        reconstruire();
        fenetreScene.gameObject.SetActive(true);
        if (objets)
            fenetreScene.afficherObjets();
        else
            fenetreScene.afficherProjecteurs();
        fenetreScene.modifierIcone();
        if (selection)
        {
            // Only the first selected object whose tag matches the mode and that appears in the
            // window is shown, and its node becomes noeudSelectionne.
            string tag = objets ? "OBJET" : "LIGHT";
            foreach (GameObject g in getManagerObjet().listeObjetSelected)
            {
                if (g != null && g.tag == tag && fenetreScene.chercherElement(g) != null)
                {
                    noeudSelectionne = g.GetComponent<GizmoSelect>().targetUI;
                    if (objets)
                        fenetreScene.afficherInfosObj(g);
                    else
                        fenetreScene.afficherInfosLight(g);
                    break;
                }
            }
        }
    }

    public void cacherFenetre()
    {
        // The four mode buttons are hidden before the window closes.
        fenetreScene.gaoImageButtonObjet.SetActive(false);
        fenetreScene.gaoImageButtonObjet2.SetActive(false);
        fenetreScene.gaoImageButtonPatch.SetActive(false);
        fenetreScene.gaoImageButtonPatch2.SetActive(false);
        fenetreScene.FermerWindow();
    }
}

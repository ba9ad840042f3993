/*
 * Keeps the scene's object registry. listeObjets holds the top-level items (plain objects,
 * projectors and groups, all parented under the root), and each Update rebuilds listeObjetSelected
 * from every GizmoSelect, group children included. Adding, deleting, duplicating and ungrouping go
 * through enregistrer, which pushes an Actions entry to ActionManager and marks the scene
 * modified; the Undo methods reverse those entries. Deleted objects are only deactivated, so an
 * undo can restore them. Truss attachments read during loading are queued by ajoutTruss and
 * applied together by initTruss. Placement methods arrange the selection in lines, arcs or
 * matrices, or rotate it.
 */
using UnityEngine;
using System.Collections.Generic;

//gestion des objets de la scene (sur "Managers") : liste, selection, groupes, placement, annulation
public class ObjectManager : MonoBehaviour
{
    /// <summary>
    /// Static copy of colorPicker, set in Awake, so other code can reach it without a reference to
    /// this manager.
    /// </summary>
    public static GameObject gColorPicker;

    /// <summary>
    /// Top-level entries only: an object moved into a group is removed from this list and
    /// represented by its group.
    /// </summary>
    public List<GameObject> listeObjets = new List<GameObject>();
    /// <summary>
    /// Rebuilt from scratch by majSelection each time it runs.
    /// </summary>
    public List<GameObject> listeObjetSelected = new List<GameObject>();
    public GameObject racineObjets;
    public Gizmo gizmoControl;
    public WindowManager windowTree;
    /// <summary>
    /// Matrix descriptions, looked up by id through getMatrixInfoIndex.
    /// </summary>
    public List<MatrixInfo> MatriceManager = new List<MatrixInfo>();
    public GameObject colorPicker;
    public GameObject fenetreDemo;
    public PatchManager patchManager;
    public TrussManager managerTruss;

    //centre memorise pour le placement en cercle, origine pour la matrice
    Vector3 centreCercle;
    /// <summary>
    /// Kept between calls, so a placement with recentrer false reuses the last centre or origin;
    /// both start at Vector3.zero.
    /// </summary>
    Vector3 origineMatrix;

    //attaches des truss lues au chargement, appliquees par initTruss
    class TrussACharger
    {
        public GameObject gao;
        public string attach;
        public string target;
        public string attacher;
    }
    /// <summary>
    /// Filled by ajoutTruss during loading and emptied at the end of initTruss.
    /// </summary>
    List<TrussACharger> listeTrussACharger = new List<TrussACharger>();

    void Awake()
    {
        gColorPicker = colorPicker;
        // Falls back to a scene object named LesObjets and creates it if absent, so every
        // reparenting below has a root.
        if (racineObjets == null)
        {
            racineObjets = GameObject.Find("LesObjets");
            if (racineObjets == null)
            {
                racineObjets = new GameObject("LesObjets");
            }
        }
        if (patchManager == null)
        {
            patchManager = GetComponent<PatchManager>();
        }
        if (managerTruss == null)
        {
            managerTruss = GetComponent<TrussManager>();
        }
    }

    void Start()
    {
        // Taken from GlobalManager's statics only when the inspector left these fields empty.
        if (gizmoControl == null)
        {
            gizmoControl = GlobalManager.mGizmo;
        }
        if (windowTree == null)
        {
            windowTree = GlobalManager.mManagerWindow;
        }
    }

    void Update()
    {
        // The selection is recomputed every frame, and most public methods recompute it again
        // before reading it.
        majSelection();
    }

    //la liste des objets selectionnes, lue sur leur GizmoSelect
    public void majSelection()
    {
        // Destroyed objects compare equal to null in Unity, so they are purged before GetComponent
        // is called on them.
        listeObjets.RemoveAll(g => g == null);
        listeObjetSelected.Clear();
        foreach (GameObject g in listeObjets)
        {
            GizmoSelect gs = g.GetComponent<GizmoSelect>();
            if (gs != null && gs.isSelected)
            {
                listeObjetSelected.Add(g);
            }
            //les objets d'un groupe sont dans son listeFils
            GroupeManager gm = g.GetComponent<GroupeManager>();
            if (gm != null)
            {
                // Group children are not in listeObjets, so their selection is read through the
                // group's listeFils.
                foreach (GizmoSelect fils in gm.listeFils)
                {
                    if (fils != null && fils.isSelected)
                    {
                        listeObjetSelected.Add(fils.gameObject);
                    }
                }
            }
        }
    }

    public int getNbObjets()
    {
        //les objets groupes comptent aussi : ils sont sous leur groupe, dans la racine
        int nb = 0;
        // Counts OBJET-tagged transforms at any depth, so children of groups count even though
        // they are not in listeObjets. Projectors and groups are not counted. Inactive objects,
        // such as deleted ones kept for undo, are skipped by GetComponentsInChildren's default.
        foreach (Transform t in racineObjets.GetComponentsInChildren<Transform>())
        {
            if (t.tag == "OBJET")
            {
                nb++;
            }
        }
        return nb;
    }

    public int getNbObjetsSelected()
    {
        majSelection();
        return listeObjetSelected.Count;
    }

    //mode limite : pas plus de Limit.nbObjet objets
    public bool verifierLimited()
    {
        // Blocks only when limited is zero or less and the count has already reached
        // Limit.nbObjet; with a limit of 10, the 11th object is refused. Returns true when blocked
        // and shows the demo window if one is set.
        if (SocketClient.limited <= 0 && getNbObjets() >= SocketClient.Limit.nbObjet)
        {
            if (fenetreDemo)
            {
                fenetreDemo.SetActive(true);
            }
            return true;
        }
        return false;
    }

    public void DeSelectionner(bool toutes)
    {
        majSelection();
        foreach (GameObject g in listeObjetSelected)
        {
            // With toutes false, projectors stay selected.
            if (!toutes && g.tag == "LIGHT") continue;
            GizmoSelect gs = g.GetComponent<GizmoSelect>();
            // A grouped object is deselected through its group rather than on its own.
            if (gs.parent != null)
            {
                gs.parent.DeSelectionner();
            }
            else
            {
                gs.Unselect2();
            }
        }
        if (gizmoControl != null)
        {
            gizmoControl.ClearSelection();
        }
        // Recomputed so callers see the cleared selection at once instead of on the next Update.
        majSelection();
    }

    void Selectionner(GameObject gao)
    {
        GizmoSelect gs = gao.GetComponent<GizmoSelect>();
        if (gs != null)
        {
            gs.forcing = true;
            gs.Select2();
            gs.forcing = false;
        }
    }

    void ajouterDansListe(GameObject gao)
    {
        // Keeps listeObjets free of duplicate entries.
        if (!listeObjets.Contains(gao))
        {
            listeObjets.Add(gao);
        }
        if (windowTree != null)
        {
            windowTree.AjouterNoeud(gao);
        }
    }

    public void AjouterProjecteur(GameObject gao, bool selectionner, bool chargement)
    {
        gao.tag = "LIGHT";
        // worldPositionStays true keeps the projector where it is while it moves under the root.
        gao.transform.SetParent(racineObjets.transform, true);
        GizmoSelect gs = gao.GetComponent<GizmoSelect>();
        if (gs != null)
        {
            gs.managerPatch = patchManager;
        }
        ajouterDansListe(gao);
        // During loading the scene is not marked modified, and no undo entry is recorded for
        // projectors here.
        if (!chargement)
        {
            ConfigManager.modifierScene();
        }
        if (selectionner)
        {
            Selectionner(gao);
        }
    }

    GizmoSelect preparerObjet(GameObject gao)
    {
        // Guarantees what selection relies on: the OBJET tag, a BoxCollider for picking and a
        // GizmoSelect.
        gao.tag = "OBJET";
        if (gao.GetComponent<BoxCollider>() == null)
        {
            gao.AddComponent<BoxCollider>();
        }
        GizmoSelect gs = gao.GetComponent<GizmoSelect>();
        if (gs == null)
        {
            gs = gao.AddComponent<GizmoSelect>();
        }
        gao.SetActive(true);
        gao.transform.SetParent(racineObjets.transform, true);
        ajouterDansListe(gao);
        return gs;
    }

    public void ImporterNewObjet(GameObject gao, bool selectionner, bool chargement)
    {
        preparerObjet(gao);
        if (!chargement)
        {
            // Only interactive additions create an undo entry; loaded objects do not.
            enregistrer(Actions.TypeAction._Ajouter, new List<GameObject> { gao });
        }
        if (selectionner)
        {
            Selectionner(gao);
        }
    }

    public void ImporterNewObjet(GameObject gao, Vector3 pos)
    {
        // The position is set before registration; the object is never selected and is always
        // recorded as undoable.
        gao.transform.position = pos;
        ImporterNewObjet(gao, false, false);
    }

    public void ImporterTruss(GameObject gao)
    {
        // Trusses are registered like objects but get no undo entry, only the modified flag.
        preparerObjet(gao);
        ConfigManager.modifierScene();
    }

    public void SupprimerTruss(GameObject gao)
    {
        // Only removes the object from both lists; the GameObject itself is left to the caller.
        listeObjets.Remove(gao);
        listeObjetSelected.Remove(gao);
        ConfigManager.modifierScene();
    }

    /// <summary>
    /// Common path for undoable edits: the objects are appended to a new entry's listeObjet, the
    /// entry goes to ActionManager and the scene is marked modified. The entry is returned so
    /// callers can add details to it.
    /// </summary>
    Actions enregistrer(Actions.TypeAction type, List<GameObject> liste)
    {
        Actions ac = new Actions();
        ac.typeAction = type;
        ac.listeObjet.AddRange(liste);
        ActionManager.Actionner(ac);
        ConfigManager.modifierScene();
        return ac;
    }

    //suppression des objets selectionnes (gardes inactifs pour l'annulation)
    public void supprimer()
    {
        majSelection();
        List<GameObject> liste = new List<GameObject>();
        foreach (GameObject g in listeObjetSelected)
        {
            // Only OBJET-tagged items are deleted here; projectors and groups in the selection are
            // skipped.
            if (g.tag != "OBJET") continue;
            GizmoSelect gs = g.GetComponent<GizmoSelect>();
            gs.Unselect2();
            // A grouped object leaves its group first, and the group is destroyed if that empties
            // it. The object then returns to the root, where an undo finds it.
            if (gs.parent != null)
            {
                gs.parent.RetirerFils(g);
                supprimerGroupeVide(gs.parent);
                gs.parent = null;
                g.transform.SetParent(racineObjets.transform, true);
            }
            TrussAuto ta = g.GetComponent<TrussAuto>();
            if (ta != null && managerTruss != null)
            {
                managerTruss.DesactiverTruss(ta);
            }
            // Deactivated rather than destroyed, so ajouterUndo can bring it back.
            g.SetActive(false);
            listeObjets.Remove(g);
            liste.Add(g);
        }
        if (gizmoControl != null)
        {
            gizmoControl.ClearSelection();
        }
        majSelection();
        if (liste.Count > 0)
        {
            enregistrer(Actions.TypeAction._Supprimer, liste);
        }
    }

    //duplication des objets selectionnes
    public void Dupliquer()
    {
        majSelection();
        List<GameObject> liste = new List<GameObject>();
        // Iterates over a snapshot, so any change to listeObjetSelected during the loop cannot
        // break the enumeration.
        foreach (GameObject g in new List<GameObject>(listeObjetSelected))
        {
            if (g.tag == "LIGHT")
            {
                if (patchManager != null)
                {
                    // The patch manager duplicates projectors, and every entry it appends beyond
                    // the previous count is collected for the undo entry.
                    int nb = patchManager.listeProjecteur.Count;
                    patchManager.DupliquerProjecteur(g.GetComponent<Projecteur>());
                    for (int i = nb; i < patchManager.listeProjecteur.Count; i++)
                    {
                        liste.Add(patchManager.listeProjecteur[i].gameObject);
                    }
                }
                continue;
            }
            // Reaching the object limit stops the whole duplication, not just this item.
            if (verifierLimited()) break;
            GameObject copie = Instantiate(g);
            copie.name = g.name;
            GizmoSelect gs = copie.GetComponent<GizmoSelect>();
            BoxCollider box = copie.GetComponent<BoxCollider>();
            Vector3 pos = g.transform.position;
            if (box != null)
            {
                // Offsets the copy along x by 1.2 times its scaled width; a box 2 units wide at
                // scale 1 lands 2.4 units to the right.
                pos.x += box.size.x * 1.2f * g.transform.localScale.x;
            }
            // preparerObjet reparents the copy under the root, so the position and rotation are
            // set after it.
            preparerObjet(copie);
            copie.transform.position = pos;
            copie.transform.rotation = g.transform.rotation;
            // The clone copied its source's group link and selection flag, so both are cleared and
            // the copy stands alone, unselected.
            if (gs != null)
            {
                gs.parent = null;
                gs.isSelected = false;
            }
            liste.Add(copie);
        }
        if (liste.Count > 0)
        {
            enregistrer(Actions.TypeAction._Dupliquer, liste);
        }
    }

    //--------------------------- groupes ---------------------------
    GroupeManager trouverGroupe(int id)
    {
        // Searches only the top-level GROUPE entries of listeObjets and returns null when no group
        // has that id.
        foreach (GameObject g in listeObjets)
        {
            if (g != null && g.tag == "GROUPE")
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null && gm.id == id)
                {
                    return gm;
                }
            }
        }
        return null;
    }

    GroupeManager creerGroupe(string nom, int id, Vector3 pos, Vector3 rot)
    {
        GameObject gao = new GameObject(nom);
        gao.tag = "GROUPE";
        gao.transform.SetParent(racineObjets.transform, false);
        gao.transform.position = pos;
        GroupeManager gm = gao.AddComponent<GroupeManager>();
        // A non-negative id replaces the one the new GroupeManager received: the generated id is
        // released and the given one is registered. With -1 the generated id is kept.
        if (id >= 0 && id != gm.id)
        {
            gm.supprimerIdentifiant(gm.id);
            gm.id = id;
            GlobalManager.mIdentifManager.AjouterIdentifiant(id);
        }
        gm.mRotationGrp = rot;
        // Groups are top-level entries, unlike their children.
        listeObjets.Add(gao);
        return gm;
    }

    public void MettreDansGroupe(string nom, GameObject gao, int id, Vector3 pos, Vector3 rot)
    {
        GroupeManager gm = null;
        // A negative id always creates a new group; otherwise an existing group with that id is
        // reused.
        if (id >= 0)
        {
            gm = trouverGroupe(id);
        }
        if (gm == null)
        {
            gm = creerGroupe(nom, id, pos, rot);
        }
        GizmoSelect gs = gao.GetComponent<GizmoSelect>();
        // Objects without a GizmoSelect are not grouped.
        if (gs == null) return;
        // When an object moves between groups, it is detached from the old group, which is
        // destroyed if that leaves it empty.
        if (gs.parent != null && gs.parent != gm)
        {
            GroupeManager ancien = gs.parent;
            ancien.RetirerFils(gao);
            supprimerGroupeVide(ancien);
        }
        gao.transform.SetParent(gm.transform, true);
        if (!gm.listeFils.Contains(gs))
        {
            gm.listeFils.Add(gs);
        }
        gs.parent = gm;
        //un objet groupe n'est plus dans la liste : son groupe le represente
        listeObjets.Remove(gao);
        gm.setType();
        if (windowTree != null)
        {
            windowTree.AjouterNoeud(gm.gameObject);
        }
    }

    void supprimerGroupeVide(GroupeManager gm)
    {
        // Destroyed children are pruned first. A group with no children left releases its id,
        // leaves the list and is destroyed at the end of the frame.
        gm.listeFils.RemoveAll(g => g == null);
        if (gm.listeFils.Count == 0)
        {
            gm.supprimerIdentifiant(gm.id);
            listeObjets.Remove(gm.gameObject);
            Destroy(gm.gameObject);
        }
    }

    List<GameObject> sortirDuGroupe(GroupeManager gm)
    {
        List<GameObject> liste = new List<GameObject>();
        // Each child returns to the root as a deselected top-level entry; the returned list is
        // what the undo entry stores.
        foreach (GizmoSelect gs in gm.listeFils)
        {
            if (gs == null) continue;
            if (gs.isSelected) gs.Unselect2();
            gs.transform.SetParent(racineObjets.transform, true);
            gs.parent = null;
            listeObjets.Add(gs.gameObject);
            liste.Add(gs.gameObject);
        }
        // Clearing first means supprimerGroupeVide always destroys the now-empty group.
        gm.listeFils.Clear();
        supprimerGroupeVide(gm);
        return liste;
    }

    //degroupe les groupes de la selection
    public void DeGrouper()
    {
        majSelection();
        List<GroupeManager> groupes = new List<GroupeManager>();
        foreach (GameObject g in listeObjetSelected)
        {
            GizmoSelect gs = g.GetComponent<GizmoSelect>();
            // Collects each distinct group that owns a selected object, so selecting two children
            // of one group ungroups it only once.
            if (gs.parent != null && !groupes.Contains(gs.parent))
            {
                groupes.Add(gs.parent);
            }
        }
        foreach (GroupeManager gm in groupes)
        {
            //l'action garde le nom, le pivot et la rotation du groupe pour l'annulation (il n'est detruit qu'en fin de frame)
            Actions ac = enregistrer(Actions.TypeAction._Degrouper, sortirDuGroupe(gm));
            ac.mName = gm.gameObject.name;
            ac.position = gm.transform.position;
            ac.rotation = gm.mRotationGrp;
        }
        if (gizmoControl != null)
        {
            gizmoControl.ClearSelection();
        }
        majSelection();
    }

    //--------------------------- annulation ---------------------------
    //annulation d'une suppression
    public void ajouterUndo(GameObject gao)
    {
        // Null entries, such as objects already destroyed, are ignored.
        if (gao == null) return;
        gao.SetActive(true);
        ajouterDansListe(gao);
        TrussAuto ta = gao.GetComponent<TrussAuto>();
        // A restored truss rejoins the truss structure only once, and its target object is hidden
        // again, as initTruss does.
        if (ta != null && managerTruss != null && !managerTruss.Structure.Contains(gao))
        {
            managerTruss.Structure.Add(gao);
            if (ta.target != null) ta.target.SetActive(false);
        }
    }

    //annulation d'un ajout
    public void supprimerUndo(GameObject gao)
    {
        if (gao == null) return;
        // Undoing an addition destroys the object for good. It is first removed from both lists
        // and from its group, and a projector is also removed from the patch along with its DMX
        // address object.
        listeObjets.Remove(gao);
        listeObjetSelected.Remove(gao);
        GizmoSelect gs = gao.GetComponent<GizmoSelect>();
        if (gs != null && gs.parent != null)
        {
            gs.parent.RetirerFils(gao);
            supprimerGroupeVide(gs.parent);
        }
        if (gao.tag == "LIGHT" && patchManager != null)
        {
            Projecteur p = gao.GetComponent<Projecteur>();
            patchManager.listeProjecteur.Remove(p);
            if (p != null && p.adresseDmxPrefab != null)
            {
                Destroy(p.adresseDmxPrefab);
            }
        }
        Destroy(gao);
    }

    //annulation d'une duplication
    public void DupliquerUndo(GameObject gao)
    {
        // Undoing a duplication is the same as undoing an addition: the copy is destroyed.
        supprimerUndo(gao);
    }

    //annulation d'un groupement
    public void DegrouperUndo(List<GameObject> liste)
    {
        // Each object leaves its group and returns to the root; any group emptied along the way is
        // destroyed.
        foreach (GameObject g in liste)
        {
            if (g == null) continue;
            GizmoSelect gs = g.GetComponent<GizmoSelect>();
            if (gs == null || gs.parent == null) continue;
            GroupeManager gm = gs.parent;
            if (gs.isSelected) gs.Unselect2();
            gm.RetirerFils(g);
            g.transform.SetParent(racineObjets.transform, true);
            gs.parent = null;
            listeObjets.Add(g);
            supprimerGroupeVide(gm);
        }
    }

    //annulation d'un degroupement
    public void GrouperUndo(List<GameObject> liste)
    {
        // Objects destroyed since the ungroup are dropped; if none remain, nothing is regrouped.
        liste.RemoveAll(g => g == null);
        if (liste.Count == 0) return;
        //l'action annulee est encore dans l'historique : le groupe revient avec son nom et son pivot
        Actions ac = ActionManager.listeActions.FindLast(a => a.listeObjet == liste);
        // -1 lets the new group keep its generated id; MettreDansGroupe then finds the group by
        // that id and adds each object to it.
        GroupeManager gm = creerGroupe(ac.mName, -1, ac.position, ac.rotation);
        foreach (GameObject g in liste)
        {
            MettreDansGroupe(ac.mName, g, gm.id, ac.position, ac.rotation);
        }
    }

    //--------------------------- truss ---------------------------
    public void ajoutTruss(GameObject gao, string attach, string target, string attacher)
    {
        // Only objects with a TrussAuto are queued; the strings are parsed later by initTruss.
        if (gao.GetComponent<TrussAuto>() == null) return;
        TrussACharger t = new TrussACharger();
        t.gao = gao;
        t.attach = attach;
        t.target = target;
        t.attacher = attacher;
        listeTrussACharger.Add(t);
    }

    //apres le chargement : on reattache les truss entre elles
    public void initTruss()
    {
        //les chemins sont resolus avant de desactiver quoi que ce soit (Find ne voit que les actifs)
        List<GameObject> cibles = new List<GameObject>();
        List<List<KeyValuePair<Vector2, GameObject>>> attaches = new List<List<KeyValuePair<Vector2, GameObject>>>();
        foreach (TrussACharger t in listeTrussACharger)
        {
            // An empty target path means no target. attacher holds entries separated by | with the
            // fields i,j,path, and malformed entries are skipped; 0,1,Truss2 attaches orientation
            // 1 of attach point 0 to the object found at Truss2.
            cibles.Add(t.target.Length > 0 ? GameObject.Find(t.target) : null);
            List<KeyValuePair<Vector2, GameObject>> liste = new List<KeyValuePair<Vector2, GameObject>>();
            foreach (string s in t.attacher.Split('|'))
            {
                string[] tab = s.Split(',');
                int i, j;
                if (tab.Length >= 3 && int.TryParse(tab[0], out i) && int.TryParse(tab[1], out j))
                {
                    liste.Add(new KeyValuePair<Vector2, GameObject>(new Vector2(i, j), GameObject.Find(tab[2])));
                }
            }
            attaches.Add(liste);
        }
        for (int k = 0; k < listeTrussACharger.Count; k++)
        {
            TrussACharger t = listeTrussACharger[k];
            if (t.gao == null) continue;
            TrussAuto ta = t.gao.GetComponent<TrussAuto>();
            List<int> actifs = new List<int>();
            // attach lists indices in pairs, i|j|i|j. For example, 0|1|2|0 enables orientation 1
            // of point 0 and orientation 0 of point 2, and every other orientation is deactivated.
            // A trailing unpaired value is ignored.
            foreach (string s in t.attach.Split('|'))
            {
                int v;
                if (int.TryParse(s, out v)) actifs.Add(v);
            }
            for (int i = 0; i < ta.ListeAttach.Count; i++)
            {
                for (int j = 0; j < ta.ListeAttach[i].ListeOrientation.Count; j++)
                {
                    bool actif = false;
                    for (int a = 0; a + 1 < actifs.Count; a += 2)
                    {
                        if (actifs[a] == i && actifs[a + 1] == j) actif = true;
                    }
                    ta.ListeAttach[i].ListeOrientation[j].gameObject.SetActive(actif);
                }
            }
            foreach (KeyValuePair<Vector2, GameObject> p in attaches[k])
            {
                int i = (int)p.Key.x;
                int j = (int)p.Key.y;
                // Pairs beyond the truss's attach points or orientations are ignored.
                if (i < ta.ListeAttach.Count && j < ta.ListeAttach[i].ListeOrientation.Count)
                {
                    ta.ListeAttach[i].ListeOrientation[j].attacher = p.Value;
                }
            }
            if (cibles[k] != null)
            {
                ta.target = cibles[k];
                // The target is hidden only after all the Find calls above, because Find cannot
                // see inactive objects.
                ta.target.SetActive(false);
            }
            if (managerTruss != null && !managerTruss.Structure.Contains(t.gao))
            {
                managerTruss.Structure.Add(t.gao);
                // The counter rises once for each truss newly added to the structure.
                managerTruss.identifiant++;
            }
        }
        // Emptied so a later load starts with a fresh queue.
        listeTrussACharger.Clear();
    }

    public void ChangerCastShadow(GameObject gao, bool b)
    {
        GizmoSelect gs = gao.GetComponent<GizmoSelect>();
        if (gs == null) return;
        // Renderers are gathered from all children on first use, when the array is still missing
        // or empty.
        if (gs.arrayRenderer == null || gs.arrayRenderer.Length == 0)
        {
            gs.arrayRenderer = gao.GetComponentsInChildren<MeshRenderer>();
        }
        gs.ChangerCastShadow(b);
    }

    //--------------------------- matrices ---------------------------
    public int getMatrixInfoIndex(int id)
    {
        // Negative ids mean no matrix and return -1 without searching.
        if (id < 0) return -1;
        for (int i = 0; i < MatriceManager.Count; i++)
        {
            if (MatriceManager[i].id == id)
            {
                return i;
            }
        }
        return -1;
    }

    //id de la matrice si les projecteurs selectionnes en font tous partie, sinon -1
    public int verifierMatrixLight()
    {
        majSelection();
        int id = -1;
        foreach (GameObject g in listeObjetSelected)
        {
            Projecteur p = g.GetComponent<Projecteur>();
            // Any selected item that is not a matrix projector, or that belongs to another matrix,
            // gives -1; an empty selection also gives -1.
            if (p == null || p.idMatrix < 0) return -1;
            if (id >= 0 && p.idMatrix != id) return -1;
            id = p.idMatrix;
        }
        return id;
    }

    //place les projecteurs de la matrice iMat : x et y au sol, h en hauteur, a partir du premier projecteur
    public void positionnerMatrixSpecific(float dx, float dy, int iMat, float x, float y, float h, bool memoriser)
    {
        if (iMat < 0 || iMat >= MatriceManager.Count) return;
        MatrixInfo mi = MatriceManager[iMat];
        Projecteur premier = mi.positionProj[0, 0];
        // x and y are horizontal offsets mapped to world x and z, and h is the height; they are
        // added to the position of cell [0,0]. With all zeros, the grid is re-spaced in place from
        // that cell.
        Vector3 origine = new Vector3(x, h, y);
        if (premier != null)
        {
            origine += premier.transform.position;
        }
        for (int i = 0; i < mi.positionProj.GetLength(0); i++)
        {
            for (int j = 0; j < mi.positionProj.GetLength(1); j++)
            {
                Projecteur p = mi.positionProj[i, j];
                if (p != null)
                {
                    // Columns run along +x and rows along -z; with dx = 2 and dy = 3, cell [1,2]
                    // goes to origin + (2, 0, -6).
                    p.transform.position = origine + new Vector3(i * dx, 0, -j * dy);
                    if (p.worldUi != null)
                    {
                        // The projector's world-space UI is moved to follow it.
                        p.worldUi.Deplacer(p.gameObject);
                    }
                }
            }
        }
        if (memoriser)
        {
            // The spacing is stored in the MatrixInfo only when memoriser is true.
            mi.interDistX = dx;
            mi.interDistY = dy;
        }
    }

    //place la selection en matrice nbColonne x nbLigne
    public void positionnerMatrix(float dx, float dy, int nbColonne, int nbLigne, bool recentrer)
    {
        majSelection();
        if (listeObjetSelected.Count == 0 || nbColonne <= 0) return;
        int id = verifierMatrixLight();
        int index = getMatrixInfoIndex(id);
        // If the selection is exactly one known matrix of the same size, it is re-spaced through
        // its grid cells; otherwise the selection is laid out in selection order.
        if (index >= 0 && MatriceManager[index].nbX == nbColonne && MatriceManager[index].nbY == nbLigne)
        {
            positionnerMatrixSpecific(dx, dy, index, 0, 0, 0, true);
            ConfigManager.modifierScene();
            return;
        }
        if (recentrer)
        {
            // Without recentrer, the previous origin is reused.
            origineMatrix = listeObjetSelected[0].transform.position;
        }
        for (int k = 0; k < listeObjetSelected.Count; k++)
        {
            // Row-major fill: with nbColonne = 3, item 4 goes to column 1, row 1.
            int col = k % nbColonne;
            int lig = k / nbColonne;
            listeObjetSelected[k].transform.position = origineMatrix + new Vector3(col * dx, 0, -lig * dy);
        }
        ConfigManager.modifierScene();
    }

    void positionnerLigne(float distance, Vector3 axe)
    {
        majSelection();
        if (listeObjetSelected.Count == 0) return;
        // The first selected item stays put and the others are spaced from it; with a distance of
        // 2, the third item goes to origin + 4 along the axis.
        Vector3 origine = listeObjetSelected[0].transform.position;
        for (int k = 1; k < listeObjetSelected.Count; k++)
        {
            listeObjetSelected[k].transform.position = origine + axe * (distance * k);
        }
        ConfigManager.modifierScene();
    }

    public void PositionnerLigneH(float distance)
    {
        positionnerLigne(distance, Vector3.right);
    }

    public void PositionnerLigneV(float distance)
    {
        positionnerLigne(distance, Vector3.up);
    }

    public void PositionnerLigneP(float distance)
    {
        positionnerLigne(distance, Vector3.forward);
    }

    //place la selection sur un arc de cercle (diametre, angle total en degres)
    public void PositionnerCercle2(float diametre, float angle, bool recentrer)
    {
        majSelection();
        int nb = listeObjetSelected.Count;
        if (nb == 0) return;
        if (recentrer)
        {
            // Recentring uses the average position of the selection.
            centreCercle = Vector3.zero;
            foreach (GameObject g in listeObjetSelected)
            {
                centreCercle += g.transform.position;
            }
            centreCercle /= nb;
        }
        float rayon = diametre * 0.5f;
        // A full circle divides the angle by nb so the last item does not overlap the first, while
        // an arc divides by nb - 1 so both ends are used. For example, 4 items are 90° apart on
        // 360° and 60° apart on 180°.
        float pas = (angle >= 360f || nb == 1) ? angle / nb : angle / (nb - 1);
        for (int k = 0; k < nb; k++)
        {
            float a = k * pas * Mathf.Deg2Rad;
            // Items are placed in the horizontal plane at the centre's height, with angle 0 on +x,
            // turning towards +z.
            listeObjetSelected[k].transform.position = centreCercle + new Vector3(Mathf.Cos(a) * rayon, 0, Mathf.Sin(a) * rayon);
        }
        ConfigManager.modifierScene();
    }

    //--------------------------- rotations ---------------------------
    public void rotate(Vector3 angles)
    {
        majSelection();
        List<Transform> faits = new List<Transform>();
        foreach (GameObject g in listeObjetSelected)
        {
            GizmoSelect gs = g.GetComponent<GizmoSelect>();
            // A grouped object turns its group instead, and each transform is rotated only once
            // even when several of its children are selected.
            Transform t = (gs != null && gs.parent != null) ? gs.parent.transform : g.transform;
            if (faits.Contains(t)) continue;
            faits.Add(t);
            t.Rotate(angles, Space.World);
        }
        ConfigManager.modifierScene();
    }

    //rotation du premier sous-objet (lyre) des projecteurs selectionnes
    public void RotationXViaInput(int angle)
    {
        majSelection();
        foreach (GameObject g in listeObjetSelected)
        {
            Projecteur p = g.GetComponent<Projecteur>();
            // Items without a Projecteur or without sub-objects are skipped.
            if (p != null && p.listeSousObjet.Count > 0)
            {
                tournerSousObjet(p.listeSousObjet[0], angle);
            }
        }
    }

    //rotation du sous-objet actif des projecteurs selectionnes
    public void RotationXViaInput2(int angle)
    {
        majSelection();
        foreach (GameObject g in listeObjetSelected)
        {
            Projecteur p = g.GetComponent<Projecteur>();
            // Skipped when indiceForRotation falls outside listeSousObjet.
            if (p != null && p.indiceForRotation >= 0 && p.indiceForRotation < p.listeSousObjet.Count)
            {
                tournerSousObjet(p.listeSousObjet[p.indiceForRotation], angle);
            }
        }
    }

    void tournerSousObjet(RotationXobjet r, int angle)
    {
        // The angle is assigned, not added, before rotationner applies it.
        r.angle = angle;
        r.rotationner();
        ConfigManager.modifierScene();
    }
}

/*
 * Tracks the selected transforms and places the gizmo at their centre: SelectObject,
 * UnSelectObject and Show only set necessiteUpdate, and LateUpdate moves the gizmo at most once
 * per frame when it is set and the list is not empty. In group mode the centre is the pivot of the
 * first transform's group, otherwise the average of all positions. Show and Cacher switch the
 * gizmo's children on and off, and removing the last transform hides it. refreshPanel opens or
 * closes the scene manager's object panel to match the selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gizmo : MonoBehaviour
{
    public enum TypeSelection { _Objet = 0, _Groupe = 1 }

    public TypeSelection typeSelection = TypeSelection._Objet;
    public List<Transform> listeSelection;      // les transforms selectionnés
    public bool multiSelect;
    public bool necessiteUpdate;                // recalculer la position du gizmo (centre de la selection)
    public bool visible;

    public SceneManager managerScene;

    private void Awake()
    {
        listeSelection = new List<Transform>();
        Cacher();
    }

    private void LateUpdate()
    {
        if (necessiteUpdate)
        {
            necessiteUpdate = false;
            if (listeSelection.Count > 0)
            {
                // Done in LateUpdate so the gizmo follows positions after the frame's Update
                // calls.
                transform.position = getCentre();
            }
        }
    }

    public void IsObjet()
    {
        typeSelection = TypeSelection._Objet;
    }

    public void IsGroupe()
    {
        typeSelection = TypeSelection._Groupe;
    }

    // le pivot du groupe pour une selection par groupe, sinon le centre des objets
    public Vector3 getCentre()
    {
        if (typeSelection == TypeSelection._Groupe)
        {
            // Only the first transform decides the group; without a GizmoSelect parent the average
            // is used even in group mode.
            GizmoSelect gs = listeSelection[0].GetComponent<GizmoSelect>();
            if (gs != null && gs.parent != null)
            {
                return gs.parent.transform.position;
            }
        }
        Vector3 v = Vector3.zero;
        foreach (Transform t in listeSelection)
        {
            v += t.position;
        }
        // Needs at least one transform; LateUpdate checks the count before calling. Example:
        // positions (0,0,0) and (2,0,4) give (1,0,2).
        return v / listeSelection.Count;
    }

    public void Show()
    {
        visible = true;
        foreach (Transform fils in transform)
        {
            fils.gameObject.SetActive(true);
        }
        necessiteUpdate = true;
    }

    public void Cacher()
    {
        visible = false;
        foreach (Transform fils in transform)
        {
            fils.gameObject.SetActive(false);
        }
    }

    public void SelectObject(Transform t)
    {
        if (!listeSelection.Contains(t))
        {
            listeSelection.Add(t);
        }
        necessiteUpdate = true;
    }

    public void UnSelectObject(Transform t)
    {
        GizmoSelect gs = t.GetComponent<GizmoSelect>();
        if (gs != null && gs.parent != null)
        {
            // un objet de groupe se deselectionne avec tout son groupe (GizmoSelect.Unselect)
            GroupeManager groupe = gs.parent;
            // Null entries, from destroyed objects, are dropped at the same time.
            listeSelection.RemoveAll(t2 => t2 == null || (t2.GetComponent<GizmoSelect>() != null && t2.GetComponent<GizmoSelect>().parent == groupe));
        }
        listeSelection.Remove(t);
        if (listeSelection.Count == 0)
        {
            Cacher();
        }
        necessiteUpdate = true;
    }

    public void ClearSelection()
    {
        // Iterates a copy, so the list is already empty while each former GizmoSelect is
        // unselected.
        List<Transform> anciens = new List<Transform>(listeSelection);
        listeSelection.Clear();
        foreach (Transform t in anciens)
        {
            if (t == null) continue;
            GizmoSelect gs = t.GetComponent<GizmoSelect>();
            if (gs != null && gs.isSelected)
            {
                gs.Unselect2();
            }
        }
        Cacher();
    }

    // ouvre le panneau d'informations si quelque chose est selectionné, sinon le ferme
    public void refreshPanel(bool fermer)
    {
        if (managerScene == null)
        {
            // Looked up once, on first use, from the object named "Managers".
            managerScene = GameObject.Find("Managers").GetComponent<SceneManager>();
        }
        // Opens only if not already visible and closes only if visible, so repeated calls change
        // nothing.
        if (!fermer && listeSelection.Count > 0)
        {
            if (!managerScene.panelObjetvisible)
            {
                managerScene.AfficherPanelObjet();
            }
        }
        else if (managerScene.panelObjetvisible)
        {
            managerScene.CacherPanelObjet();
        }
    }
}

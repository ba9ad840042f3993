/*
 * Represents a group as a list of GizmoSelect children plus an id taken from the shared identifier
 * manager in Awake, so GlobalManager must already hold that manager. The group classifies its
 * content from the children's tags, passes selection on to every child, moves itself to the
 * children's average position and drops a child when asked.
 */
using UnityEngine;
using System.Collections.Generic;
using UIWidgets;

public class GroupeManager : MonoBehaviour {
	public enum TypeContenu {_Undef = 0, _Objet = 1, _Light = 2, _Both=3}
	public List<GizmoSelect> listeFils;
    public TypeContenu type;
    public TreeNode<TreeViewItem> targetUI;
    public Vector3 mRotationGrp;//pour sauvegarder la rotation à l'init
    /// <summary>
    /// -1 until Awake assigns one; GenererId replaces it with whatever the identifier manager
    /// returns.
    /// </summary>
    public int id = -1;
    void Awake()
    {
        listeFils = new List<GizmoSelect>();
        GenererId();
    }


    public void GenererId()
    {
        id = GlobalManager.mIdentifManager.getIdentifiant();
    }

	/// <summary>
	/// Only the LIGHT and OBJET tags count; if no child has either, type keeps its previous value
	/// instead of going back to _Undef.
	/// </summary>
	public void setType(){
		bool bobj = false;
		bool blum = false;
		foreach(GizmoSelect t in listeFils){
			if(t.gameObject.tag == "LIGHT")
                blum = true;
			if (t.gameObject.tag == "OBJET")
                bobj = true;
		}
		if (bobj && blum)
			type = TypeContenu._Both;
		else if (bobj)
			type = TypeContenu._Objet;
		else if (blum)
			type = TypeContenu._Light;
	}

	public void Selectionner(){
		foreach(GizmoSelect g in listeFils){
			g.Select2 ();
		}
	}

	public void DeSelectionner(){
		foreach(GizmoSelect g in listeFils){
			g.Unselect2 ();
		}
	}

    public void ReCalculerCentre()
    {
        // The empty check keeps the average from dividing by a count of zero.
        if (listeFils.Count == 0)
            return;
        Vector3 v = Vector3.zero;
        foreach (GizmoSelect g in listeFils)
        {
            v += g.transform.position;
        }
        // e.g. children at (0,0,0) and (2,0,4) put the group at (1,0,2).
        this.transform.position = v / listeFils.Count;
    }

    public void RetirerFils(GameObject gao)
    {
        // Removes only the first matching entry; an object without GizmoSelect or not in the list
        // leaves it unchanged.
        int indice = -1;
        for (int i = 0; i < listeFils.Count; i++)
        {
            if (listeFils[i] == gao.GetComponent<GizmoSelect>())
            {
                indice = i;
                break;
            }
        }
        if (indice >= 0)
        {
            listeFils.RemoveAt(indice);
        }
    }

    /// <summary>
    /// Releases the id passed in, which need not be this group's own id field.
    /// </summary>
    public void supprimerIdentifiant(int id)
    {
        GlobalManager.mIdentifManager.supprimerIdentifiant(id);
    }
}

/*
 * Records one editor operation on scene objects (its kind, the objects touched and the values they
 * had before) and reverts it in Annuler. Transform kinds write the saved per-object values
 * straight back. Material kinds restore a saved texture, tiling or colour on matTmp. Object and
 * annotation kinds hand the objects to the ObjectManager found on "Managers" or the outilManager
 * found on "CanvasWorld/Panel" and call the undo method paired with them there, for instance
 * ajouterUndo for a deletion and supprimerUndo for an addition.
 */
using UnityEngine;
using System.Collections.Generic;

public class Actions
{
    /// <summary>
    /// Types d'action.
    /// </summary>
    public enum TypeAction
    {
        _NonDefini,
        _Translation,
        _Rotation,
        _Scale,
        _Supprimer,
        _Ajouter,
        _Dupliquer,
        _Texturer,
        _Colorer,
        _Mapper,
        _Grouper,
        _Degrouper,
        _Commenter,
        _Coter,
        _SupprOutils
    }

	/// <summary>
	/// Objects touched by the action; listeTransformPos and listeTransformRot are read at the same
	/// index, so for the transform kinds they need at least as many entries as this list.
	/// </summary>
	public List<GameObject> listeObjet;
	public List<Vector3> listeTransformPos;
	public List<Vector3> listeTransformRot;

	public Actions() {
		listeObjet = new List<GameObject>();
		listeTransformPos = new List<Vector3>();
		listeTransformRot = new List<Vector3>();
	}

	public TypeAction typeAction;

	public Vector3 position;
	public Vector3 rotation;




	public Texture2D texture;
	public Color couleur;
	public Vector2 uvTmp;
	public Material matTmp;
    public string mName;
    public Component comp;

    /// <summary>
    /// Reverts according to typeAction; an empty listeObjet makes the list-based kinds do nothing,
    /// and _NonDefini falls through to the default branch.
    /// </summary>
    public void Annuler()
    {

		switch (typeAction) {
		case TypeAction._Translation:
			for (int i = 0; i < listeObjet.Count; i++) {
				listeObjet [i].transform.position = listeTransformPos[i];
			}
			break;
		case TypeAction._Rotation:
			for (int i = 0; i < listeObjet.Count; i++) {
				// Rotations are saved as Euler angles and turned back into a quaternion here.
				listeObjet [i].transform.rotation = Quaternion.Euler( listeTransformRot[i] );
			}
			break;
		case TypeAction._Scale:
			for (int i = 0; i < listeObjet.Count; i++) {
				// For _Scale, listeTransformPos holds the saved local scales, and a GizmoSelect on
				// the object gets dimActuel recomputed per axis as dimDepart times that scale,
				// e.g. dimDepart 2 with scale 1.5 gives 3.
				listeObjet [i].transform.localScale  = listeTransformPos[i];

				GizmoSelect recs;
				recs = listeObjet [i].GetComponent<GizmoSelect> ();
				if (recs != null) {
					recs.dimActuel.x = recs.dimDepart.x * listeTransformPos[i].x;
					recs.dimActuel.y = recs.dimDepart.y * listeTransformPos[i].y;
					recs.dimActuel.z = recs.dimDepart.z * listeTransformPos[i].z;
				}

			}
			break;

		case TypeAction._Supprimer:
			ObjectManager objM;
			objM = GameObject.Find ("Managers").GetComponent<ObjectManager> ();
			foreach (GameObject objT in listeObjet) {
				objM.ajouterUndo (objT);
			}
			break;

		case TypeAction._Ajouter:
			ObjectManager obj;
			obj = GameObject.Find ("Managers").GetComponent<ObjectManager> ();
			foreach (GameObject objT in listeObjet) {
				obj.supprimerUndo (objT);
			}
			break;
		case TypeAction._Dupliquer:
			ObjectManager objMa;
			objMa = GameObject.Find ("Managers").GetComponent<ObjectManager> ();
			foreach (GameObject objT in listeObjet) {
				objMa.DupliquerUndo (objT);
			}

			break;
		case TypeAction._Grouper:

			if( listeObjet.Count>0)
			{
				ObjectManager objMan;
				objMan = GameObject.Find ("Managers").GetComponent<ObjectManager> ();
				objMan.DegrouperUndo( listeObjet ); 
			}
			break;

		case TypeAction._Degrouper:

			ObjectManager objMana;
			objMana = GameObject.Find ("Managers").GetComponent<ObjectManager> ();
			objMana.GrouperUndo (listeObjet); 

			break;
		case TypeAction._Texturer:
			// The material kinds need matTmp set; the saved texture, tiling (uvTmp) or colour
			// replaces its current value.
			matTmp.mainTexture = texture;

			break;
		case TypeAction._Mapper:
			matTmp.mainTextureScale = uvTmp;

			break;

		case TypeAction._Colorer:
			matTmp.color = couleur;

			break;
		case TypeAction._Commenter:


			// comp is the annotation or dimension component handled by the tool; with a null comp
			// the action has no effect.
			if( comp!=null )
			{
				outilManager outiM;
				outiM = GameObject.Find ("CanvasWorld/Panel").GetComponent<outilManager> ();
				outiM.UndoAjouter( comp );
			}
				break;
		case TypeAction._Coter:

			if( comp!=null )
			{
				outilManager outiMan;
				outiMan = GameObject.Find ("CanvasWorld/Panel").GetComponent<outilManager> ();
				outiMan.UndoAjouter( comp );
			}
			break;
		case TypeAction._SupprOutils:
			if( comp!=null )
			{
				outilManager outiMana;
				outiMana = GameObject.Find ("CanvasWorld/Panel").GetComponent<outilManager> ();
				outiMana.UndoSupprimer( comp );
			}
			break;

		default:
			break;
		}


    }

    public void Retablir()
    {

    }




}

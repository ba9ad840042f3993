/*
 * Manages placement of truss pieces: hovering an attach sphere (a trussSelected) calls
 * placerTruss, which clones the selected prefab as a preview and snaps it to that sphere. A
 * right-click cycles the preview's orientation, a click runs ValiderTruss, and leaving the sphere
 * calls DetruireTruss to drop an unconfirmed preview. Confirmed pieces are parented under
 * parentObj, appended to Structure and registered with managerObjet, and that list drives undo,
 * index lookups, collider toggling and sphere visibility. newTruss, autoTruss, RotationDepart and
 * targetCurrent hold the current preview and are shared by the placement, orientation and
 * confirmation steps, so placerTruss must run before ModifierOrientation or ValiderTruss. A
 * sliding side panel, driven by coroutines, sets the Actif flag that decides whether restored
 * spheres are shown.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TrussManager : MonoBehaviour {
	/// <summary>
	/// Prefab palette; changerSelection picks from it by index and reads imageFond at the same
	/// index, so both lists must line up.
	/// </summary>
	public List<GameObject> listeTruss;
	public GameObject trussSelected;
	/// <summary>
	/// Preview instance made by placerTruss; it becomes a placed piece only when ValiderTruss
	/// succeeds.
	/// </summary>
	GameObject newTruss;
	/// <summary>
	/// Set once the preview is confirmed, so DetruireTruss, fired when the mouse leaves the sphere,
	/// does not destroy it.
	/// </summary>
	bool valider;
	/// <summary>
	/// A right-click rotates the preview only while this is true.
	/// </summary>
	bool showTruss = false;
	public TrussAuto autoTruss;
	Quaternion rotationParent;
	public ObjectManager managerObjet;

	public Sprite icoAimant;
	public Sprite icoGizmo;
	
	public UnityEngine.UI.Image icoMode;
	

	//multi objet 
	public List<GameObject> Structure;

	public GameObject parentObj;

	/// <summary>
	/// Rotation of the preview as first snapped; ModifierOrientation restarts from it each time so
	/// rotations do not pile up.
	/// </summary>
	Quaternion RotationDepart;
	GameObject targetCurrent;

	public List<GameObject> imageFond;
	public int indiceImageCurrent;



	void Awake()
	{
		Structure = new List<GameObject>();
		if(listeTruss.Count >0)
		{
			trussSelected = listeTruss[0];
		}
	}

	void LateUpdate()
	{
		// A right mouse click on a live preview steps to the next orientation.
		if(showTruss && Input.GetMouseButtonDown(1) && autoTruss != null) {
			
			ModifierOrientation();
		}
	}

	/// <summary>
	/// Rebuilds the preview rotation from RotationDepart, the current attach's angle and the
	/// current pivot, then advances the pivot index and, after the last pivot, the attach index,
	/// wrapping to 0. With two pivots and three attaches, successive clicks apply (attach 0, pivot
	/// 0), (0,1), (1,0), (1,1), (2,0), (2,1), then (0,0) again.
	/// </summary>
	public void ModifierOrientation()
	{
		trussSelected trussS = autoTruss.ListeAttach[autoTruss.indexAttach].getTrussSelected();

		Vector3 rotationMiddle = autoTruss.ListeAttach[autoTruss.indexAttach].angle;

		newTruss.transform.rotation = RotationDepart;
		newTruss.transform.rotation = newTruss.transform.rotation * Quaternion.Euler(rotationMiddle);
		newTruss.transform.Rotate(trussS.getEulerAngle());

		if(autoTruss.typeTruss == TrussAuto.TypeTruss._Cerce)
		{
			int indexOrientation = autoTruss.ListeAttach[autoTruss.indexAttach].index;
			// For a _Cerce preview, shifts it by the gap between the hovered sphere and the chosen
			// orientation point, so that point sits on the sphere.
			Vector3 ecart = targetCurrent.transform.position - autoTruss.ListeAttach[autoTruss.indexAttach].ListeOrientation[indexOrientation].transform.position;
			newTruss.transform.position += ecart;
		}

		trussS.indice ++;
		if(trussS.indice == trussS.listePivot.Count)
		{
			autoTruss.indexAttach ++;
			trussS.indice = 0;

			if(autoTruss.indexAttach == autoTruss.ListeAttach.Count)
			{
				autoTruss.indexAttach= 0;

			}
		}


	}

	/// <summary>
	/// Both this helper and getAttach read only the first orientation point of the first attach.
	/// </summary>
	public Vector3 getMeilleurAttach(TrussAuto tr)
	{
		return tr.ListeAttach[0].ListeOrientation[0].decalage;

	}

	public Transform getAttach(TrussAuto tr)
	{
		int index = 0;


		return tr.ListeAttach[0].ListeOrientation[0].transform;
		
	}

	/// <summary>
	/// Out-of-range ids are ignored; otherwise the current object selection is cleared and the
	/// background highlight moves to the new entry.
	/// </summary>
	public void changerSelection(int id)
	{
		if(id >= 0 && id < listeTruss.Count){
			managerObjet.DeSelectionner(true);
			trussSelected = listeTruss[id];
			imageFond[indiceImageCurrent].SetActive(false);
			indiceImageCurrent = id;
			imageFond[indiceImageCurrent].SetActive(true);
		}
	}
	
	/// <summary>
	/// Hover entry point: clones the selected prefab and dispatches on the clone's own type, _Cerce
	/// to placerTruss3 and any other type to placerTruss2. The clone must carry a TrussAuto.
	/// </summary>
	public void placerTruss(Vector3 position, Quaternion q, Vector3 decalage, Vector3 positionAnchor, GameObject target)
	{
		if(trussSelected != null)
		{
			newTruss = GameObject.Instantiate(trussSelected);
			autoTruss = newTruss.GetComponent<TrussAuto>();
			targetCurrent = target;

			if(autoTruss.typeTruss == TrussAuto.TypeTruss._Cerce)
			{
				placerTruss3(position,q,decalage,positionAnchor,target);
			}
			else
			{

				placerTruss2(position,q,decalage,positionAnchor,target);


			}



		}
	}



	public void placerTruss3(Vector3 position, Quaternion q, Vector3 decalage, Vector3 positionAnchor, GameObject target)
	{
		if(trussSelected != null)
		{
			newTruss.transform.position = position;
			newTruss.transform.rotation = q;
			
			RotationDepart = q;

			autoTruss.target = target;

			float longueur1 = Vector3.Distance(newTruss.transform.position, positionAnchor);
			
			Vector3 posAttach = autoTruss.ListeAttach[0].ListeOrientation[0].transform.position;
			
			float longueur2 = Vector3.Distance(newTruss.transform.position, posAttach);
			
			
			
			Vector3 directionBloc1_Ancre = (positionAnchor - newTruss.transform.position) ;
			Vector3 directionBloc1_Attch = (positionAnchor - autoTruss.ListeAttach[0].ListeOrientation[0].transform.position);

			// Moves the piece by the vector from its first attach point to the anchor, so that
			// point lands exactly on the hovered sphere.
			newTruss.transform.position += directionBloc1_Attch;

			valider = false;
			showTruss = true;
		}
	}

	public void placerTruss2(Vector3 position, Quaternion q, Vector3 decalage, Vector3 positionAnchor, GameObject target)
	{
		if(trussSelected != null)
		{
			newTruss.transform.position = position;
			newTruss.transform.rotation = q;
			
			RotationDepart = q;

			autoTruss.target = target;

			float longueur1 = Vector3.Distance(newTruss.transform.position, positionAnchor);

			Vector3 posAttach = autoTruss.ListeAttach[0].ListeOrientation[0].transform.position;

			// The hovered sphere's parent piece, used to check whether it is of type _Cerce.
			TrussAuto autoCible = target.GetComponent<trussSelected>().parent.GetComponent<TrussAuto>();

			float longueur2 = Vector3.Distance(newTruss.transform.position, posAttach);

			// Pushes the piece along its forward axis by the distance to the anchor plus the
			// distance to its first attach point; with 1.0 and 0.5 it moves 1.5 units.
			newTruss.transform.position += newTruss.transform.forward * (longueur2 + longueur1);

			if(autoCible.typeTruss == TrussAuto.TypeTruss._Cerce)
			{
				// Read after the forward move; the piece is then shifted so that its second
				// orientation point meets the anchor. The list must hold at least two points.
				Vector3 posAttach2 = autoTruss.ListeAttach[0].ListeOrientation[1].transform.position;
				decalage = posAttach2 - positionAnchor;
				newTruss.transform.position -= decalage;
				
			}

			valider = false;
			showTruss = true;
		}
	}

	/// <summary>
	/// Called when the mouse leaves a sphere; a confirmed piece survives because valider is true.
	/// </summary>
	public void DetruireTruss()
	{
		showTruss = false;
		if(newTruss != null && !valider) 
		{
			DestroyImmediate(newTruss);
		}
	}

	/// <summary>
	/// Confirms the preview unless managerObjet reports the limit is reached, in which case the
	/// preview is destroyed and false is returned. gaoPosition is the clicked sphere.
	/// </summary>
	public bool ValiderTruss(GameObject gaoPosition)
	{

		if(!managerObjet.verifierLimited())
		{
			valider = true;
			showTruss = false;
			
			if(newTruss)
			{				
				newTruss.transform.SetParent(parentObj.transform);

				foreach(TrussAttach attach in autoTruss.ListeAttach)
				{
					foreach(trussSelected truss in attach.ListeOrientation)
					{
						GameObject gao = truss.gameObject;
						// Spheres of the new piece more than 0.05 units from the clicked sphere
						// are shown as new attach points. The coinciding sphere is left as it is
						// and recorded as the clicked sphere's attacher, which AnnulerTruss later
						// reactivates.
						if(Vector3.Distance(gaoPosition.transform.position,gao.transform.position) >.05f)
							gao.SetActive(true);
						else
						{ 
							gaoPosition.GetComponent<trussSelected>().attacher = gao;
						}
					}
				}


				
				// Matches the collider state that changeMode applies to every piece in Structure.
				if(ModeGizmo)
				{
					newTruss.GetComponent<BoxCollider>().enabled=true;
				}
						
				// The counter suffix keeps clone names distinct.
				newTruss.name += "_"+identifiant;
				identifiant ++;
				
					
				Structure.Add(newTruss);
				managerObjet.ImporterTruss(newTruss);
			}

			return true;
		}
		else
		{
			Destroy(newTruss);
			return false;
		}

	}

	/// <summary>
	/// Undoes the newest piece: its snap target sphere is shown again before the piece is
	/// destroyed.
	/// </summary>
	public void AnnulerLastTruss(){
		if(Structure.Count>0)
		{
			int index = Structure.Count-1;
			GameObject gTemp = Structure[index];
			TrussAuto t = gTemp.GetComponent<TrussAuto>();
			
			managerObjet.SupprimerTruss(gTemp);

			if(t.target != null)
			{
				t.target.SetActive(true);
			}
			
			Destroy(gTemp);
			Structure.RemoveAt(index);
		}
	}

	/// <summary>
	/// Locates a sphere as (piece, attach, orientation) indexes in Structure; when nothing matches,
	/// the result has -1 in x and y. getGaoSphere turns such a triple back into the sphere.
	/// </summary>
	public Vector3 getIndex(GameObject g)
	{
		Vector2 indexStruct = new Vector3(-1,-1,-1);
		for(int i=0;i<Structure.Count;i++)
		{
			TrussAuto t = Structure[i].GetComponent<TrussAuto>();
			for(int j=0;j<t.ListeAttach.Count;j++)
			{
				TrussAttach t2 = t.ListeAttach[j].GetComponent<TrussAttach>();

				for(int k =0; k<t2.ListeOrientation.Count;k++)
				{
					if(t2.ListeOrientation[k].gameObject == g)
					{
						return new Vector3(i,j,k);
					}

				}

			}
			
		}

		return indexStruct;
		
	}

	
	
	
	public GameObject getGaoSphere(int i, int j, int k)
	{
		Debug.Log(" i : "+i+" , j : "+j+" , k : "+k);
		// Any -1 index means not found, so null is returned.
		if(i == -1 || j == -1 || k == -1)
		{
			return null;
		}

		Debug.Log(" obsolete: "+Structure.Count);

		return Structure[i].GetComponent<TrussAuto>().ListeAttach[j].GetComponent<TrussAttach>().ListeOrientation[k].gameObject;
	}
	
	/// <summary>
	/// Linear search; returns -1 when the piece is not in Structure.
	/// </summary>
	public int getIndex(TrussAuto tr)
	{
		for(int i =0 ; i<Structure.Count;i++)
		{
			if(Structure[i].GetComponent<TrussAuto>() == tr)
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Removes a piece by index without destroying it: the piece is deactivated, its target and
	/// each linked attacher sphere are reactivated, and those spheres stay visible only while the
	/// panel is open (Actif). Out-of-range indexes do nothing.
	/// </summary>
	public void AnnulerTruss(int index)
	{
		if(Structure.Count>index && index >= 0)
		{
			GameObject gTemp = Structure[index];
			
			TrussAuto t = gTemp.GetComponent<TrussAuto>();
			
			
			if(t.target != null)
			{
				t.target.SetActive(true);
				
				if(Actif)
					AfficherSphere(t.target);
				else
					CacherSphere(t.target);
			}
			
			foreach(TrussAttach attach in t.ListeAttach )
			{
				
				foreach(trussSelected truss in attach.ListeOrientation)
				{
					if(truss.attacher != null)
					{
						truss.attacher.SetActive(true);
						if(!Actif)
							CacherSphere(truss.attacher.gameObject);
					}

				}

				
			}
			
			managerObjet.SupprimerTruss(gTemp);
			gTemp.SetActive(false);
			Structure.RemoveAt(index);
		}
	}

	/// <summary>
	/// tr must be in Structure; otherwise IndexOf gives -1 and RemoveAt throws. The piece itself is
	/// left untouched.
	/// </summary>
	public void DesactiverTruss(TrussAuto tr)
	{
		int index = Structure.IndexOf(tr.gameObject);
		
		if(tr.target != null)
			tr.target.SetActive(true);
		
		Structure.RemoveAt(index);
		
	}

	/// <summary>
	/// Adds a free piece at (0, 2, 0) without snapping, with all its attach spheres active, under
	/// the same limit check as ValiderTruss.
	/// </summary>
	public void AjouterTruss()
	{
		if(!managerObjet.verifierLimited() && trussSelected != null)
		{
			newTruss = GameObject.Instantiate(trussSelected);
			autoTruss = newTruss.GetComponent<TrussAuto>();

			if(autoTruss ==null)
			{
				Debug.Log(" autotruss est null sur newtruss : "+newTruss);
			}
			
			newTruss.transform.position = new Vector3(0,2,0);
			
			foreach(TrussAttach attach in autoTruss.ListeAttach )
			{
				
				foreach(trussSelected truss in attach.ListeOrientation)
				{
					GameObject gao = truss.gameObject;
					gao.SetActive(true);
				}
				
				
			}
			
			
			newTruss.transform.SetParent(parentObj.transform);
			
			// A clone named embase is rotated 90 degrees about local X.
			if(newTruss.name.Replace("(Clone)", "").Equals("embase"))
			{
				newTruss.transform.localRotation = Quaternion.Euler(new Vector3(90f,0,0));
			}
			
			
			if(ModeGizmo)
			{
				newTruss.GetComponent<BoxCollider>().enabled=true;
			}
			identifiant ++;
			
			
			Structure.Add(newTruss);
			managerObjet.ImporterTruss(newTruss);
		}

		
	}




	/// <summary>
	/// True while the panel is open; decides whether restored spheres are shown.
	/// </summary>
	public bool Actif = false;

	public RectTransform panelMenu;
	public int identifiant;
	public bool ModeGizmo = true;
	
	/// <summary>
	/// Toggles ModeGizmo, swaps the mode icon and enables or disables the BoxCollider of every
	/// placed piece, so each piece must have one.
	/// </summary>
	public void changeMode(){

		if(ModeGizmo)
		{
			ModeGizmo = false;
			icoMode.sprite = icoGizmo;
			foreach(GameObject g in Structure)
			{
				g.GetComponent<BoxCollider>().enabled=false;
			}
		}
		else
		{
			ModeGizmo = true;
			icoMode.sprite = icoAimant;
			foreach(GameObject g in Structure)
			{
				g.GetComponent<BoxCollider>().enabled=true;
			}
		}
	}



	public GameObject racineObj;

	/// <summary>
	/// The coroutines are started by name, so renaming them breaks these calls.
	/// </summary>
	public void afficherPanelTruss()
	{
		Actif = true;

		StartCoroutine("ouvrirWindowTexture");
		boutonFermer.SetActive(true);
		
		AfficherSphere();
	}
	
	public GameObject boutonOuvrir;
	public GameObject boutonFermer;
	
	
	public void cacherPanelTruss()
	{
		StartCoroutine("fermerWindowTexture");
		boutonFermer.SetActive(false);
		
		CacherSphere();

		Actif = false;
		// Closing the panel always returns to gizmo mode.
		if(!ModeGizmo)
		{
			changeMode();
		}
		
	}

	/// <summary>
	/// Hides the renderer and collider of active spheres only; null entries are skipped.
	/// </summary>
	public void CacherSphere()
	{
		foreach(GameObject gao in Structure)
		{
			if(gao != null)
			{
				TrussAuto t = gao.GetComponent<TrussAuto>();
				if(t!=null)
				{
					foreach(TrussAttach attach in t.ListeAttach )
					{
						
						foreach(trussSelected truss in attach.ListeOrientation)
						{
							if(truss.gameObject.activeSelf)
							{
								truss.gameObject.GetComponent<MeshRenderer>().enabled = false;
								truss.gameObject.GetComponent<SphereCollider>().enabled = false;
							}
						}
						
						
					}
				}
			}
			
		}
	}


	/// <summary>
	/// Resolves saved path strings into references. A piece with no target gets the sphere whose
	/// getPath matches its path, and that sphere is hidden. Each unlinked sphere gets its attacher
	/// the same way. The search also covers inactive children of racineObj.
	/// </summary>
	public void InitialisationSphere()
	{
		foreach(GameObject gao in Structure)
		{
			TrussAuto t = gao.GetComponent<TrussAuto>();
			
			trussSelected[] tress = racineObj.GetComponentsInChildren<trussSelected>(true);
			
			
			if(t.target == null && t.path != string.Empty)
			{
				foreach(trussSelected truss in tress)
				{
					if(t.path == t.getPath(truss.gameObject) )
					{
						t.target=truss.gameObject;
						if(t.target != null)
						{
							t.target.SetActive(false);
						}
					}
					
				}
				
			}
			
			
			
			foreach(TrussAttach attach in t.ListeAttach )
			{
				foreach(trussSelected truss in attach.ListeOrientation)
				{
					if(truss.path != string.Empty && truss.attacher == null)
					{
						foreach(trussSelected t2 in tress)
						{
							if(truss.path == t.getPath(t2.gameObject) )
							{
								truss.attacher = t2.gameObject;
							}
							
						}
					}
					
				}
			}
		}
	}


	/// <summary>
	/// Runs the same path resolution as InitialisationSphere, then shows the renderer and collider
	/// of every active sphere.
	/// </summary>
	public void AfficherSphere()
	{

		foreach(GameObject gao in Structure)
		{
			TrussAuto t = gao.GetComponent<TrussAuto>();
	
			trussSelected[] tress = racineObj.GetComponentsInChildren<trussSelected>(true);


			if(t.target == null && t.path != string.Empty)
			{
				foreach(trussSelected truss in tress)
				{
					if(t.path == t.getPath(truss.gameObject) )
					{
						t.target=truss.gameObject;
						if(t.target != null)
						{
							t.target.SetActive(false);
						}
					}
					
				}
				
			}
			


			foreach(TrussAttach attach in t.ListeAttach )
			{
				
				foreach(trussSelected truss in attach.ListeOrientation)
				{
					if(truss.path != string.Empty && truss.attacher == null)
					{
						foreach(trussSelected t2 in tress)
						{
							if(truss.path == t.getPath(t2.gameObject) )
							{
								truss.attacher = t2.gameObject;
							}
							
						}
					}

				}
				
				
			}
		}

		foreach(GameObject gao in Structure)
		{
			TrussAuto t = gao.GetComponent<TrussAuto>();
			if(t != null)
			{
				foreach(TrussAttach attach in t.ListeAttach )
				{
					
					foreach(trussSelected truss in attach.ListeOrientation)
					{
						if(truss.gameObject.activeSelf)
						{
							MeshRenderer mr = truss.gameObject.GetComponent<MeshRenderer>();
							mr.enabled = true;
							// A fully transparent material is reset to the bleue tint so the
							// sphere becomes visible.
							if(mr.materials[0].color.a == 0)
							{
								mr.materials[0].color = bleue;
								
							}
							truss.gameObject.GetComponent<SphereCollider>().enabled = true;
							
						}
						
						
					}
					
					
				}
			}
		}
	}

	public void AfficherSphere(GameObject g)
	{
			
			MeshRenderer mr = g.GetComponent<MeshRenderer>();
			mr.enabled = true;
			if(mr.materials[0].color.a == 0)
			{
				mr.materials[0].color = bleue;
				
			}
			g.GetComponent<SphereCollider>().enabled = true;

	}

	/// <summary>
	/// Also resets a transparent material, so the sphere shows in blue when it is next enabled.
	/// </summary>
	public void CacherSphere(GameObject g)
	{
		
		MeshRenderer mr = g.GetComponent<MeshRenderer>();
		mr.enabled = false;
		if(mr.materials[0].color.a == 0)
		{
			mr.materials[0].color = bleue;
			
		}
		g.GetComponent<SphereCollider>().enabled = false;
		
	}

	/// <summary>
	/// Semi-transparent tint used for attach spheres.
	/// </summary>
	public Color bleue = new Color(0f,0.131f,1f,0.337f);
	public RectTransform rectWindow;

	public GameObject gaoParent;
	
	/// <summary>
	/// Slides the panel right at 500 units per second until its x reaches 9, then snaps it to (9,
	/// -50); at 60 fps each step is about 8.3 units.
	/// </summary>
	public IEnumerator ouvrirWindowTexture()
	{
		yield return null;

		float vitesse = 500f;

		gaoParent.SetActive(true);
		
		while(rectWindow.anchoredPosition.x <9)
		{
			rectWindow.Translate(Time.deltaTime*vitesse,0,0);
			yield return null;
		}

		// The snap overwrites any y set by AdapterY with -50.
		rectWindow.anchoredPosition = new Vector2(9,-50f);
		
		yield return null;

	}
	
	/// <summary>
	/// Mirror of ouvrirWindowTexture: slides left until x is -185 or less, snaps the panel, then
	/// hides gaoParent.
	/// </summary>
	public IEnumerator fermerWindowTexture()
	{
		yield return null;

		float vitesse = -500f;

		while(rectWindow.anchoredPosition.x >-185f)
		{
			rectWindow.Translate(Time.deltaTime*vitesse,0,0);
			yield return null;
		}

		rectWindow.anchoredPosition = new Vector2(-185f, -50f);
		gaoParent.SetActive(false);
		
		yield return null;
		
	}

	public float decalY =50f;
	/// <summary>
	/// Changes only the panel's vertical anchored position.
	/// </summary>
	public void AdapterY(float val)
	{
		rectWindow.anchoredPosition = new Vector2(rectWindow.anchoredPosition.x,val);
	}

}

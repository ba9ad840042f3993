/*
 * Sits on each attach sphere of a truss piece and forwards mouse events to TrussManager. Entering
 * previews a piece snapped here, leaving drops the preview, and clicking confirms it and hides
 * this sphere plus any sphere of the parent piece at the same spot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class trussSelected: MonoBehaviour {
	public Vector3 decalage;
	public Transform parent;
	
	/// <summary>
	/// Pivots that ModifierOrientation steps through using indice.
	/// </summary>
	public List<Quaternion> listePivot;
	public int indice;

	public TrussManager trussManager;

	public string path = string.Empty;

	public GameObject attacher;
	// Use this for initialization

	void Awake () {
		if(trussManager == null) trussManager = GameObject.Find("Managers").GetComponent<TrussManager>();
		
	}
	
	void Start() {
		




	}

	/// <summary>
	/// Returns the x, y and z components of the current pivot as a vector, or zero when indice is
	/// out of range.
	/// </summary>
	public Vector3 getEulerAngle()
	{
		if(indice >= 0 && indice < listePivot.Count){
			return new Vector3(listePivot[indice].x,listePivot[indice].y,listePivot[indice].z);
		}
		else
		{
			return Vector3.zero;
		}
	}

	public void OnMouseEnter()
	{
		Vector3 posAttach = parent.transform.position;
		Quaternion rotationParent = transform.parent.rotation;
		 
		trussManager.placerTruss(posAttach,rotationParent,decalage, this.transform.position, this.gameObject);
	}

	public void OnMouseExit()
	{
		trussManager.DetruireTruss();
	}



	/// <summary>
	/// The sphere is hidden whether or not confirmation succeeds.
	/// </summary>
	public void OnMouseDown()
	{
		if(trussManager.ValiderTruss(this.gameObject))
		{
			this.gameObject.SetActive(false);

		}
		else{

			this.gameObject.SetActive(false);
		}

		TrussAuto autoParent = parent.gameObject.GetComponent<TrussAuto>();
		if(autoParent != null)
		{

			foreach(TrussAttach attach in autoParent.ListeAttach)
			{
				foreach(trussSelected truss in attach.ListeOrientation)
				{
					if(Vector3.Distance(truss.transform.position,this.gameObject.transform.position) <.01f)
					{
						truss.gameObject.SetActive(false);
	
					}
				}
			}
		}

		
	}
	
}

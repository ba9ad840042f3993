/*
 * Previews a model by spinning it about its Y axis and then files it under the scene object
 * "LesObjets". charger instantiates a copy from Resources at "modele/<name>", while chargerObjet
 * uses the given object directly. Both set chargerOk so Update rotates the object, then call
 * placerCamera. placerCamera fits a BoxCollider to all child meshes and recentres the object on
 * that box. importer stops the rotation, resets the transform and reparents the object, using the
 * parent that Start looks up.
 */
using UnityEngine;

public class PreviewManager : MonoBehaviour {

	public float angle;

	public GameObject objet;

	public float vitesse = 5f;
	public bool chargerOk;
	public GameObject parent;

	// prefab 
	public GameObject prefabMesh;



	 void Start() {
		parent = GameObject.Find ("LesObjets");
	}

	void Update () {
		if (chargerOk) {
			// angle is only this frame's step and the transform accumulates the rotation, e.g.
			// vitesse 5 and deltaTime 0.02 gives 0.1 degrees per frame, or 5 degrees per second.
			angle = Time.deltaTime * vitesse; 
			if (objet)
				objet.transform.Rotate (0,angle,0);	
		}
	}

	public void charger(GameObject g){


		Debug.Log(" TODO  a rendre obsolete ");
		objet = Instantiate(Resources.Load("modele/"+g.name, typeof(GameObject))) as GameObject;
		// Starts at y -200; placerCamera then shifts the object from here by its box centre.
		objet.transform.position = new Vector3(0,-200,0);
		chargerOk = true;
		placerCamera();

	}

	public void chargerObjet(GameObject g){
		
		
		Debug.Log(" TODO  a rendre obsolete ");
		Debug.Log("chargerObjet de PreviewManager"+g.name);
		objet = g;
		chargerOk = true;
		placerCamera();
		
	}

	private void placerCamera() {

		Debug.Log ("Placer camera");
		Debug.Log(" TODO  a rendre obsolete ");
		MeshFilter[] filters = objet.GetComponentsInChildren<MeshFilter>();
		// Running extremes start at plus or minus 100000, so meshes must lie inside that range.
		float minX = 100000;
		float minY = 100000;
		float minZ = 100000;
		float maxX = -100000;
		float maxY = -100000;
		float maxZ = -100000;
		foreach(MeshFilter m in filters) {
			// boite du mesh ramenee dans le repere de l'objet, avec la place et l'echelle de son enfant
			Bounds b = m.sharedMesh.bounds;
			Bounds local = new Bounds(objet.transform.InverseTransformPoint(m.transform.TransformPoint(b.center)), Vector3.zero);
			// The bits of i choose min or max per axis, e.g. i = 5 gives max.x, min.y, max.z,
			// covering all 8 corners.
			for (int i = 0; i < 8; i++) {
				local.Encapsulate(objet.transform.InverseTransformPoint(m.transform.TransformPoint(new Vector3((i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z))));
			}
			float localminX = local.min.x;
			float localminY = local.min.y;
			float localminZ = local.min.z;
			float localmaxX = local.max.x;
			float localmaxY = local.max.y;
			float localmaxZ = local.max.z;
			if (minX > localminX) {
				minX = localminX;
			}
			if (minY > localminY) {
				minY = localminY;
			}
			if (minZ > localminZ) {
				minZ = localminZ;
			}

			if (maxX < localmaxX) {
				maxX = localmaxX;
			}
			if (maxY < localmaxY) {
				maxY = localmaxY;
			}
			if (maxZ < localmaxZ) {
				maxZ = localmaxZ;
			}

		}
		BoxCollider col = objet.AddComponent<BoxCollider>();
		col.center = new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, (minZ + maxZ) * 0.5f);
		col.size = new Vector3(maxX - minX, maxY - minY, maxZ - minZ);
		// Subtracts the box centre in world units so the centre lands on the old position, e.g.
		// centre (0,1,0) at scale 2 moves the object down 2.
		objet.transform.position -= objet.transform.TransformVector(col.center);
	}

	public void importer(){

		Debug.Log(" TODO  a rendre obsolete ");
		chargerOk = false;

		if (objet != null) {
			// Rotation, position and parent are reset only when an object was loaded.
			objet.transform.rotation =  Quaternion.identity;
			objet.transform.position = new Vector3 (0,0,0);
			objet.transform.parent = parent.transform;

		}

	}
}

/*
 * Lays out a multi-lamp fixture. init clones the centre segment once for each lamp after the first
 * and gives each clone's projector to the Projecteur component on this same object. When that
 * component keeps a pointer list, it also gets each clone's line renderer. init then moves the
 * right edge and calls modifierCollider to stretch the picking box to NbBeam steps.
 */
using UnityEngine;

public class MultiBeam : MonoBehaviour {

	public GameObject bordGauche;
	public GameObject bordDroit;
	public GameObject centre;
	public float decalage;
	public GameObject parent;

	public int NbBeam = 1;


	public void init(int nbLampe)
    {

		Projecteur p = gameObject.GetComponent<Projecteur> ();

		float dec = decalage;

		// init des segments du centre
		for (int i = 1; i < nbLampe; i++) {
			GameObject go = GameObject.Instantiate(centre);
			go.transform.SetParent(parent.transform);
			go.transform.localPosition = new Vector3 (0.0f, 0.023f, dec);
			go.transform.localRotation = Quaternion.identity;
			Projector pr = go.GetComponentInChildren<Projector> ();
			dec += decalage;

			p.ListeProj.Add(pr);
			if(p.autrePointeur!=null){
				LineRenderer lr = go.GetComponentInChildren<LineRenderer>();
				if(lr!= null){
					p.autrePointeur.Add(lr.gameObject);
				}
			}
		}
		// dec ends one step past the last clone, so the edge lands on it: nbLampe 3 and decalage
		// 0.5 give clones at z 0.5 and 1.0 and the edge at 1.0, while a single lamp leaves it at
		// 0.
		bordDroit.transform.localPosition = new Vector3 (0.0f, 0.023f, dec-decalage);
		NbBeam = nbLampe;

		modifierCollider ();

    }

    public void InitFull(int nblampe)
    {
    
    }

    /// <summary>
    /// Modifie la boite de collision de picking
    /// </summary>
    public void modifierCollider()
    {
		BoxCollider b = this.GetComponent<BoxCollider>();
		if (b != null) {
			Vector3 v = b.size;
			v.x = NbBeam * decalage;
			b.size = v;

			Vector3 center = b.center;
			// The box is NbBeam steps wide and shifted to end half a step past the origin: 3 lamps
			// at 0.5 give size 1.5 and centre -0.5, spanning -1.25 to 0.25.
			center.x = -b.size.x * 0.5f + decalage * 0.5f;
			b.center = center;

		} else {
			Debug.Log("==> la box est null");
		}
    }

}

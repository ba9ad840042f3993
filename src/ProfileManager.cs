/*
 * Keeps Profile entries keyed by nomProfile and counts them in nbProfile. AjouterProfile replaces
 * an entry with the exact same name, and GetProfile matches names with extensions removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileManager : MonoBehaviour
{
	public List<Profile> listeProfile;
	public int nbProfile;

	// Use this for initialization
	void Start ()
	{
		// Start replaces the list with an empty one.
		listeProfile = new List<Profile> ();
	}

	public Profile GetProfile (string nomProfile)
	{
		foreach (Profile p in listeProfile) {
			// Removes each extension anywhere in the name, e.g. "salle.cqp" matches "salle"; the
			// first match wins.
			string nomP = p.nomProfile.Replace (".cp1", string.Empty);
			nomP = nomP.Replace (".cqp", string.Empty);
			nomP = nomP.Replace (".ltk", string.Empty);

			if (nomProfile.Equals (nomP)) {

				return p;
			}
		}
		Debug.LogWarning(" profile introuvable  : " + nomProfile); 
		return null;
	}

	private int ExisteDeja (string nomProfile)
	{
		int i = 0;

		foreach (Profile p in listeProfile) {
			// Compares exact names, extension included.
			if (p.nomProfile.Equals (nomProfile))
				return i;
			i++;
		}

		return -1;
	}

	public void AjouterProfile (Profile p)
	{

		int i = ExisteDeja (p.nomProfile);
		if (i == -1) {
			listeProfile.Add (p);
			nbProfile++;
		} else {
			// Replacing keeps nbProfile unchanged.
			listeProfile [i] = p;
		}

	}

	public void CreationProjecteur (Profile p)
	{
		Debug.Log ("OBSOLETE ?????????????????????");
		GameObject go = new GameObject (p.nomProfile);
		go.AddComponent<Projecteur> ();
	}

	public void SupprimerProfile (Profile p)
	{
		// nbProfile is decremented only when the profile was found.
		if (listeProfile.Contains (p)) {
			listeProfile.Remove (p);
			nbProfile--;
		}
	}
}

/*
 * Holds a file name in a public field; Start and Update are empty.
 */
using UnityEngine;
using System.Windows.Forms;

public class ImportManager : MonoBehaviour {
 
    public string nomFichier;
   
    void Start ()
    {
		
    }
	

    void Update ()
    {

    }
}

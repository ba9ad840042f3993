using UnityEngine;
using System.IO;

public class IldaManager : MonoBehaviour {
    public string[] lesFichier;
    public GlLines figure;
    // Use this for initialization
    void Start() {
        // The relative path resolves against the process working directory, and a missing folder
        // throws DirectoryNotFoundException.
        lesFichier = Directory.GetFiles("./fichier ilda");

        foreach (string fichier in lesFichier) {
            string name = Path.GetFileNameWithoutExtension(fichier);
            Debug.Log("fichier : " + name);
        }
    }

    public void newSelection() {
    }

    // Update is called once per frame
    public void Update() {
    }
}

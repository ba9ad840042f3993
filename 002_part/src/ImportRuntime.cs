using UnityEngine;
using System.IO;

// chargement immediat d'un modele 3D externe, l'objet racine porte le nom du fichier
public class ImportRuntime
{
    public static GameObject ObjectRoot;

    public static void init(string dossier, string fichier)
    {
        ObjectRoot = null;
        string chemin = dossier + fichier;
        string ext = Path.GetExtension(fichier).ToLower();
        if (ext != ".obj" && ext != ".dae")
        {
            Debug.LogError("ImportRuntime : pas de lecteur pour le format " + ext + " : " + chemin);
            return;
        }

        GameObject racine = new GameObject(Path.GetFileName(fichier));
        ChargeurMaillage chargeur = ext == ".obj" ? (ChargeurMaillage)racine.AddComponent<OBJ>() : racine.AddComponent<DAE>();
        chargeur.objPath = chemin;

        if (!chargeur.Load())
        {
            Debug.LogError("ImportRuntime : echec du chargement de " + chemin);
            Object.DestroyImmediate(racine);
            return;
        }
        ObjectRoot = racine;
    }
}

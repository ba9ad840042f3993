using UnityEngine;
using System.IO;

// chargement immediat d'un modele 3D externe, l'objet racine porte le nom du fichier
public class ImportRuntime
{
    public static GameObject ObjectRoot;

    public static void init(string dossier, string fichier)
    {
        // ObjectRoot is cleared first, so an unsupported or failed import leaves it null instead
        // of pointing at the previous model.
        ObjectRoot = null;
        // Plain concatenation: dossier must already end with a path separator.
        string chemin = dossier + fichier;
        string ext = Path.GetExtension(fichier).ToLower();
        string dossierTmp = null;
        if (ext == ".fbx" || ext == ".3ds" || ext == ".dxf" || ext == ".stl" || ext == ".x")
        {
            // converti en .obj par l'outil assimp (assimp-utils), dans un dossier temporaire, puis lu comme un .obj
            dossierTmp = Path.Combine(Path.GetTempPath(), "StudioDMX-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dossierTmp);
            string obj = Path.Combine(dossierTmp, Path.GetFileNameWithoutExtension(fichier) + ".obj");
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo("assimp", "export \"" + chemin + "\" \"" + obj + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            System.Diagnostics.Process assimp = System.Diagnostics.Process.Start(psi);
            // Standard output is read to the end before WaitForExit; with output redirected, a
            // full pipe could stall the converter and the wait would never return.
            assimp.StandardOutput.ReadToEnd();
            assimp.WaitForExit();
            assimp.Dispose();
            chemin = obj;
            ext = ".obj";
        }
        if (ext != ".obj" && ext != ".dae")
        {
            Debug.LogError("ImportRuntime : pas de lecteur pour le format " + ext + " : " + chemin);
            return;
        }

        GameObject racine = new GameObject(Path.GetFileName(fichier));
        // Only .obj and .dae reach this point, since converted formats were switched to .obj
        // above.
        ChargeurMaillage chargeur = ext == ".obj" ? (ChargeurMaillage)racine.AddComponent<OBJ>() : racine.AddComponent<DAE>();
        chargeur.objPath = chemin;

        bool charge = chargeur.Load();
        // le .obj converti et ses textures sont lus : le dossier temporaire est retire
        if (dossierTmp != null)
        {
            Directory.Delete(dossierTmp, true);
        }
        if (!charge)
        {
            Debug.LogError("ImportRuntime : echec du chargement de " + chemin);
            Object.DestroyImmediate(racine);
            return;
        }
        ObjectRoot = racine;
    }
}

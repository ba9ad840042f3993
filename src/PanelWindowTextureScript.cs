using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;

// fenetre des textures : les images et videos de la scene, a glisser sur les materiaux
public class PanelWindowTextureScript : MonoBehaviour
{
    public SceneManager sceneManager;
    public GameObject prefabTexture;    // un element de la liste (RawImage + Text)
    public GameObject parent;           // le panel de la liste
    public List<Texture2D> listeTextures = new List<Texture2D>();
    public List<string> listeVideos = new List<string>();

    private static readonly string[] extensionsVideo = { ".3gp", ".avi", ".flv", ".swf", ".m4v", ".mkv", ".ogg", ".mov", ".qt", ".webm", ".wmv" };
    private Dictionary<string, Texture> textureVideos = new Dictionary<string, Texture>();

    // le dossier des medias de la scene courante
    public string dossierTextures()
    {
        // The scene's save folder when a path is set, otherwise a shared folder. The trailing "/"
        // matters because callers append the file name directly.
        if (sceneManager != null && !string.IsNullOrEmpty(sceneManager.cheminSauvegarde))
        {
            return sceneManager.cheminSauvegarde + "/";
        }
        return Application.dataPath + "/../Projects3D/Textures/";
    }

    // copie l'image dans le dossier de la scene et l'ajoute a la liste
    public void copierTexture(string chemin, string nom)
    {
        getTexture(copierDansScene(chemin, nom));
        ConfigManager.modifierScene();
    }

    // copie le fichier dans le dossier de la scene (s'il n'y est pas deja), rend son chemin complet
    string copierDansScene(string chemin, string nom)
    {
        string dossier = dossierTextures();
        if (!Directory.Exists(dossier))
        {
            Directory.CreateDirectory(dossier);
        }
        // GetFullPath removes the "../" of the fallback folder, giving the same full form used as
        // texture names, so later lookups match.
        string dest = Path.GetFullPath(dossier + nom);
        // An existing file with the same name is kept, so two sources sharing a file name share
        // one copy.
        if (!File.Exists(dest))
        {
            File.Copy(chemin, dest);
        }
        return dest;
    }

    // la texture de ce nom (chemin complet ou nom du fichier), chargee si besoin; null si introuvable
    public Texture2D getTexture(string nom)
    {
        if (string.IsNullOrEmpty(nom))
        {
            return null;
        }
        foreach (Texture2D t in listeTextures)
        {
            if (t.name == nom)
            {
                return t;
            }
        }
        // Strips a file URL prefix so the rest can be tested as a local path.
        string chemin = nom.Replace("file:///", string.Empty);
        if (!File.Exists(chemin))
        {
            // Falls back to the scene folder with just the file name, so a path saved elsewhere
            // still resolves once the file was copied.
            chemin = dossierTextures() + Path.GetFileName(chemin);
            if (!File.Exists(chemin))
            {
                return null;
            }
        }
        chemin = Path.GetFullPath(chemin);
        // Second lookup after normalisation, since the first used the raw name.
        foreach (Texture2D t in listeTextures)
        {
            if (t.name == chemin)
            {
                return t;
            }
        }
        // 2 × 2 is a placeholder size; LoadImage resizes it to the image.
        Texture2D tex = new Texture2D(2, 2);
        if (!tex.LoadImage(File.ReadAllBytes(chemin)))
        {
            Debug.LogWarning("image illisible : " + chemin);
            return null;
        }
        // The full path is the lookup key.
        tex.name = chemin;
        listeTextures.Add(tex);
        ajouterElement(tex, Path.GetFileName(chemin));
        return tex;
    }

    public bool extensionVideo(string ext)
    {
        // ext must include the dot and not be null; ".MKV" matches after ToLower.
        return System.Array.IndexOf(extensionsVideo, ext.ToLower()) >= 0;
    }

    // ajoute une video a la liste (copiee dans le dossier de la scene si demande)
    public void ajouterMovie(Texture video, string chemin, int indice, bool copier)
    {
        string dest = copier ? copierDansScene(chemin, Path.GetFileName(chemin)) : chemin;
        if (video != null)
        {
            // A null video keeps any earlier entry; textureVideo creates a placeholder.
            textureVideos[dest] = video;
        }
        // A path is listed once, so the panel gets one element.
        if (!listeVideos.Contains(dest))
        {
            listeVideos.Add(dest);
            ajouterElement(textureVideo(dest), Path.GetFileName(dest));
        }
        ConfigManager.modifierScene();
    }

    // la video sur le materiau principal de l'objet
    public void chargerVideo(GameObject cible, string chemin)
    {
        Renderer rend = cible.GetComponentInChildren<Renderer>();
        if (rend != null)
        {
            rend.material.mainTexture = textureVideo(chemin);
        }
    }

    // la video sur une surface de l'environnement (0 sol, 1 plafond, 2 mur gauche, 3 mur droit, 4 fond, 5 face)
    public void chargerVideo(int surface, string chemin)
    {
        Material[] surfaces = sceneManager.sceneReg.materiaux();
        // An out-of-range or null surface is ignored.
        if (surface >= 0 && surface < surfaces.Length && surfaces[surface] != null)
        {
            surfaces[surface].mainTexture = textureVideo(chemin);
        }
    }

    // pas de lecteur video ici : une texture d'attente qui porte le chemin de la video
    private Texture textureVideo(string chemin)
    {
        Texture t;
        // One placeholder per path, cached and reused.
        if (!textureVideos.TryGetValue(chemin, out t))
        {
            Debug.LogWarning("lecture video indisponible, texture d'attente pour " + chemin);
            t = new Texture2D(2, 2);
            textureVideos[chemin] = t;
        }
        t.name = chemin;
        return t;
    }

    private void ajouterElement(Texture tex, string nom)
    {
        // Without prefab or parent, nothing is shown, but the texture stays in the list.
        if (prefabTexture == null || parent == null)
        {
            return;
        }
        GameObject go = Instantiate(prefabTexture) as GameObject;
        go.name = nom;
        // false keeps the prefab's local layout.
        go.transform.SetParent(parent.transform, false);
        RawImage image = go.GetComponentInChildren<RawImage>();
        if (image != null)
        {
            image.texture = tex;
        }
        Text texte = go.GetComponentInChildren<Text>();
        if (texte != null)
        {
            texte.text = nom;
        }
    }
}

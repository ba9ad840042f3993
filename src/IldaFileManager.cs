/*
 * Loads ILDA files once and caches them under the name asked for. A cached name is returned at
 * once; otherwise the name is tried as a path, then as a .ild file with the same base name in
 * "./fichier ilda". Missing files, read errors, failed loads and files without frames all return
 * null and are not cached, so the next call tries again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

// charge les fichiers .ild (chemin, ou nom d'un fichier du dossier "./fichier ilda") et les garde en memoire
public static class IldaFileManager
{
    static Dictionary<string, IldaFile> listeFichiers = new Dictionary<string, IldaFile>();

    public static IldaFile ChargerFichierIlda(string name)
    {
        IldaFile fichier;
        if (listeFichiers.TryGetValue(name, out fichier))
        {
            return fichier;
        }

        string chemin = name;
        if (!File.Exists(chemin))
        {
            chemin = Path.Combine("./fichier ilda", Path.GetFileNameWithoutExtension(name) + ".ild");
        }
        if (!File.Exists(chemin))
        {
            Debug.LogWarning("le fichier ilda : " + name + " est introuvable");
            return null;
        }

        fichier = new IldaFile();
        try
        {
            if (!fichier.Load(chemin) || fichier.GetFrameCount() == 0)
            {
                return null;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("erreur de lecture du fichier ilda : " + chemin + " " + e.Message);
            return null;
        }
        // Cached under the requested name, not the resolved path, so two names for one file load
        // it twice.
        listeFichiers[name] = fichier;
        return fichier;
    }
}

/*
 * Loads laser patterns by name from text files under data/Patterns and caches each parsed
 * LogoLaser, so repeated lookups return the same instance; a missing file gives null and is not
 * cached, so it is checked again on the next call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

// les patterns laser sont des fichiers texte data/Patterns/<nom>.txt : une ligne "x y z r g b" par point
public static class PatternManager
{
    static Dictionary<string, LogoLaser> listePatterns = new Dictionary<string, LogoLaser>();

    public static LogoLaser getPattern(string name)
    {
        LogoLaser logo;
        if (listePatterns.TryGetValue(name, out logo))
        {
            return logo;
        }

        string chemin = Application.dataPath + "/../data/Patterns/" + name + ".txt";
        if (!File.Exists(chemin))
        {
            return null;
        }

        logo = new LogoLaser();
        foreach (string ligne in File.ReadAllLines(chemin))
        {
            // Fields are split on spaces or tabs; lines with fewer than six values are skipped and
            // extra values are ignored.
            string[] val = ligne.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (val.Length < 6)
            {
                continue;
            }
            float[] f = new float[6];
            for (int i = 0; i < 6; i++)
            {
                // InvariantCulture makes the decimal separator a dot whatever the system locale.
                f[i] = float.Parse(val[i], CultureInfo.InvariantCulture);
            }
            logo.listePoints.Add(new LogoLaser.PointLaser(new Vector3(f[0], f[1], f[2]), new Color(f[3], f[4], f[5])));
        }
        listePatterns[name] = logo;
        return logo;
    }
}

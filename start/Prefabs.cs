// Les prefabs de la scene, vides (pas d'art) mais avec les composants et les enfants que le code y cherche.
// Un fichier par domaine : Prefabs.Projecteurs.cs, Prefabs.Import.cs, Prefabs.Interface.cs, Prefabs.Outils.cs.
using System;
using UnityEngine;

public static partial class Prefabs
{
    // ressources que le code charge par Resources.Load
    public static void Enregistrer()
    {
        EnregistrerProjecteurs();
        EnregistrerImport();
        EnregistrerInterface();
        EnregistrerOutils();
    }

    // prefab d'un champ GameObject, null si le champ n'est pas un prefab
    public static GameObject Prefab(string champ)
    {
        return Projecteurs(champ) ?? Import(champ) ?? Interface(champ) ?? Outils(champ);
    }

    // tableau ou liste (prefabs, sprites...) d'un champ laisse vide, null si aucun
    public static object Liste(string champ, Type type)
    {
        return ListeProjecteurs(champ, type) ?? ListeImport(champ, type) ?? ListeInterface(champ, type) ?? ListeOutils(champ, type);
    }
}

// Les prefabs de la scene, vides (pas d'art) mais avec les composants et les enfants que le code y cherche.
using System;
using UnityEngine;

public static class Prefabs
{
    public static void Enregistrer()
    {
    }

    // prefab d'un champ GameObject, null si le champ n'est pas un prefab
    public static GameObject Prefab(string champ)
    {
        return null;
    }

    // tableau ou liste de prefabs ou de sprites d'un champ, null si aucun
    public static object Liste(string champ, Type type)
    {
        return null;
    }
}

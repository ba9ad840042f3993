using System;
using UnityEngine;

public static partial class Prefabs
{
    static void EnregistrerOutils()
    {
    }

    static GameObject Outils(string champ)
    {
        return null;
    }

    static object ListeOutils(string champ, Type type)
    {
        return null;
    }
}

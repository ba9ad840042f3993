using System;
using UnityEngine;

public static partial class Prefabs
{
    static void EnregistrerImport()
    {
    }

    static GameObject Import(string champ)
    {
        return null;
    }

    static object ListeImport(string champ, Type type)
    {
        return null;
    }
}

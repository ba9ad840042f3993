using System;
using UnityEngine;

public static partial class Prefabs
{
    static void EnregistrerProjecteurs()
    {
    }

    static GameObject Projecteurs(string champ)
    {
        return null;
    }

    static object ListeProjecteurs(string champ, Type type)
    {
        return null;
    }
}

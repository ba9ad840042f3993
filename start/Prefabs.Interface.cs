using System;
using UnityEngine;

public static partial class Prefabs
{
    static void EnregistrerInterface()
    {
    }

    static GameObject Interface(string champ)
    {
        return null;
    }

    static object ListeInterface(string champ, Type type)
    {
        return null;
    }
}

// La scene du demarrage, pour les tests : construite comme le programme la construit, frames avancees a la main.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test shares one scene and static state, hence the assembly-wide ban on parallel tests.
/// </summary>
public static class Scene
{
    public static GameObject Construire(params string[] args)
    {
        GameObject managers = Demarrage.Construire(args);
        // One frame so the components of the new scene have started before the test touches them.
        Host.Frame();
        return managers;
    }

    public static T Manager<T>() where T : Component
    {
        return GameObject.Find("Managers").GetComponent<T>();
    }

    // avance les frames jusqu'a la condition (le reseau prend du temps reel)
    public static bool Attendre(Func<bool> condition, int ms = 20000)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!condition())
        {
            if (sw.ElapsedMilliseconds > ms) return false;
            Host.Frame();
            Thread.Sleep(2);
        }
        return true;
    }

    // le controleur DMX de remplacement, sur un port libre de cette machine
    public static DmxServer.Serveur Controleur(string patch = null)
    {
        string fichier = patch ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "patch-exemple.xml");
        // Port 0 lets the system pick a free port. The caller must stop the server, as the tests
        // do in finally.
        DmxServer.Serveur s = new DmxServer.Serveur(0, fichier);
        s.Demarrer();
        return s;
    }
}

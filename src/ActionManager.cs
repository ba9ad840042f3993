/*
 * Keeps a static, capped undo history: Actionner appends each non-null action and drops the oldest
 * past nbMaxActions, and AnnulerDerniere undoes the newest, removes it and marks the scene
 * modified.
 */
using UnityEngine;
using System.Collections.Generic;

//historique des actions pour l'annulation
public class ActionManager : MonoBehaviour
{
    public static List<Actions> listeActions = new List<Actions>();
    /// <summary>
    /// With 50, adding a 51st action removes index 0, so only the latest 50 can be undone.
    /// </summary>
    public static int nbMaxActions = 50;

    void Awake()
    {
        listeActions.Clear();
    }

    public static void Actionner(Actions ac)
    {
        if (ac == null) return;
        listeActions.Add(ac);
        if (listeActions.Count > nbMaxActions)
        {
            listeActions.RemoveAt(0);
        }
    }

    //annule la derniere action enregistree
    public static bool AnnulerDerniere()
    {
        if (listeActions.Count == 0) return false;
        Actions ac = listeActions[listeActions.Count - 1];
        ac.Annuler();
        listeActions.Remove(ac);
        ConfigManager.modifierScene();
        return true;
    }

    //appele par le bouton "annuler"
    public void Annuler()
    {
        AnnulerDerniere();
    }
}

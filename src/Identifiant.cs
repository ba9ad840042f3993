/*
 * Keeps the pool of integer identifiers in use: getIdentifiant hands out the smallest free value,
 * supprimerIdentifiant frees one, AjouterIdentifiant reserves a given value without duplicating it
 * and reInit frees all.
 */
using UnityEngine;
using System.Collections.Generic;



public class Identifiant : MonoBehaviour
{
    public List<int> listeIdentifiant = new List<int>();


    public void reInit()
    {
        listeIdentifiant.Clear();
    }

    public int getIdentifiant()
    {
        // Linear scan from 0, so {0, 1, 3} yields 2; -1 once all of 0–64999 are taken.
        for (int i = 0; i < 65000; i++)
        {
            if (!listeIdentifiant.Contains(i))
            {
                listeIdentifiant.Add(i);
                return i;
            }
        }
        return -1;

    }

    public void supprimerIdentifiant( int id )
    {

        if (listeIdentifiant.Contains(id))
        {
            listeIdentifiant.Remove(id);
        }

    }
    public void AjouterIdentifiant(int id)
    {

        if (!listeIdentifiant.Contains(id))
        {
            listeIdentifiant.Add(id);            
        }

    }
    public void Afficher()
    {
        foreach (int c in listeIdentifiant)
        {
            Debug.Log(" id = " + c);
        }
    }
}

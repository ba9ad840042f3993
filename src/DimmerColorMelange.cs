/*
 * Combines the colours of listeDimmerColor into colorRes: the first dimmer's colour starts the
 * result, and each later dimmer blends its own colour into the running result with its
 * melangeCouleur.
 */
using UnityEngine;
using System.Collections.Generic;

// Melange des dimmers de couleur d'un projecteur (un ColorDimmer par canal COLORDIMMER)
public class DimmerColorMelange : MonoBehaviour
{
    public List<ColorDimmer> listeDimmerColor = new List<ColorDimmer>();
    public Color colorRes = Color.black;

    public void melangerAll()
    {
        // With an empty list colorRes stays black.
        colorRes = Color.black;
        for (int i = 0; i < listeDimmerColor.Count; i++)
        {
            if (i == 0)
            {
                colorRes = listeDimmerColor[0].coul;
            }
            else
            {
                colorRes = listeDimmerColor[i].melangeCouleur(colorRes, listeDimmerColor[i].coul);
            }
        }
    }
}

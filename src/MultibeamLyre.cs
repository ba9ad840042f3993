/*
 * Builds a multi-beam head's grid of lenses from a template lens. Init destroys the earlier copies
 * and clones the template into an nbX by nbY grid. The grid is centred on the template's first
 * recorded local position and spaced by the lens diameter for the chosen size. The picking box is
 * then resized to the grid. The template is reused as the first cell and is never destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

// Lyre multi-faisceaux (matrice ou barre de leds) : grille de nbColonne x nbLigne lentilles
public class MultibeamLyre : MonoBehaviour
{
    public enum TypeProj { _Matrix, _Barre, _Other };
    public enum TailleSpot { _Petit, _Moyen, _Grand };

    public TypeProj type = TypeProj._Matrix;
    public TailleSpot size = TailleSpot._Moyen;
    public int nbColonne = 1;
    public int nbLigne = 1;
    public GameObject modeleLentille;
    public List<GameObject> listeLentilles = new List<GameObject>();
    private Vector3 origine;
    private bool origineLue = false;

    // diametre d'une lentille en metres
    public float getSpotSize(int dim)
    {
        // 0 gives 5 cm, 2 gives 10 cm and any other value 7.5 cm, following the
        // _Petit/_Moyen/_Grand order.
        switch (dim)
        {
            case 0:
                return 0.05f;
            case 2:
                return 0.1f;
            default:
                return 0.075f;
        }
    }

    public bool Init(int nbX, int nbY, int dim)
    {
        if (nbX < 1 || nbY < 1)
        {
            return false;
        }
        nbColonne = nbX;
        nbLigne = nbY;
        size = (TailleSpot)Mathf.Clamp(dim, 0, 2);
        float spz = getSpotSize(dim);

        foreach (GameObject g in listeLentilles)
        {
            if (g != null && g != modeleLentille)
            {
                Destroy(g);
            }
        }
        listeLentilles.Clear();

        if (modeleLentille != null)
        {
            // The template position is read only once, so repeated Init calls centre on the
            // original spot even though the previous layout moved the template.
            if (!origineLue)
            {
                origine = modeleLentille.transform.localPosition;
                origineLue = true;
            }
            for (int j = 0; j < nbY; j++)
            {
                for (int i = 0; i < nbX; i++)
                {
                    GameObject g = modeleLentille;
                    if (i > 0 || j > 0)
                    {
                        g = Instantiate(modeleLentille, modeleLentille.transform.parent);
                    }
                    // Centres the grid on the origin. For example, with nbX = 3 and a spacing of
                    // 0.075, i = 0, 1, 2 give x offsets of -0.075, 0 and 0.075.
                    g.transform.localPosition = new Vector3(origine.x + (i - (nbX - 1) * 0.5f) * spz, origine.y + (j - (nbY - 1) * 0.5f) * spz, origine.z);
                    listeLentilles.Add(g);
                }
            }
        }

        // boite de picking a la taille de la grille
        BoxCollider b = GetComponent<BoxCollider>();
        if (b != null)
        {
            Vector3 v = b.size;
            // Only the x and y of the box size change; its depth and centre keep their current
            // values.
            v.x = nbX * spz;
            v.y = nbY * spz;
            b.size = v;
        }
        return true;
    }
}

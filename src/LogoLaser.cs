using UnityEngine;
using System.Collections.Generic;

// figure laser : suite de points dessines l'un apres l'autre (un point noir est eteint)
public class LogoLaser
{
    /// <summary>
    /// Serializable so point lists can be stored in fields Unity serializes.
    /// </summary>
    [System.Serializable]
    public class PointLaser
    {
        public Vector3 position;
        public Color couleur;

        public PointLaser(Vector3 pos, Color coul)
        {
            position = pos;
            couleur = coul;
        }
    }

    public List<PointLaser> listePoints = new List<PointLaser>();
}

/*
 * Base for fixture effect components: Awake takes the Projecteur on the same GameObject when none
 * is assigned, and both Modifier overloads do nothing unless a subclass overrides them.
 */
using UnityEngine;
using System.Collections.Generic;


public class Effets : MonoBehaviour
{
    public float min;
    public float max;
    public Projecteur projecteur =null;
    public string nameEffets;
    public int indexChannel = -1;
    public float vitesseEffets = -1;
    protected int LastTarget = -2;
    public float limiteMax = 255;
    public int lightActive = 1;

    public virtual void Awake()
    {
        if (projecteur == null)
        {
            projecteur = GetComponent<Projecteur>();
        }
    }

    public virtual void Modifier(PresetData preset, int adresse) {}
    public virtual void Modifier(PresetData preset, int adresse,List<int>listeBeam) { }
}

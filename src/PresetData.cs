/*
 * Holds one preset's ranges, type, icon and colours, and forwards value changes to its Effets
 * component with itself as the preset; with no Effets assigned, both Modifier overloads do
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PresetData : MonoBehaviour
{
    public int valeurMin;
    public int valeurMax;
    public int ParamMin;
    public int ParamMax;
    public int LevelMin;
    public int LevelMax;
    public int nFunction;
    public int effectRot;
    public int nType;
    public int nTypePrisme;
    public int Target;
    public lpPresetType type;
    public string icone;
    public Color couleur1;
    public Color couleur2;
    public Color couleur3;
    public Effets effets;

    // valeur -1 : on relache le preset
    public void Modifier(int valeur)
    {
        if (effets != null)
        {
            effets.Modifier(this, valeur);
        }
    }

    /// <summary>
    /// This overload also passes listeBeam unchanged to Effets.Modifier.
    /// </summary>
    public void Modifier(int valeur, List<int> listeBeam)
    {
        if (effets != null)
        {
            effets.Modifier(this, valeur, listeBeam);
        }
    }
}

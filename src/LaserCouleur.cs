/*
 * Laser colour effect: Modifier stores the preset and requests it, and once the laser renderer is
 * loaded Appliquer sets one colour for a colour preset or two colours for a half-colour preset.
 * Any other preset type changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaserCouleur : EffetLaser
{
    public List<Color> listeCouleur;

    public override void Awake()
    {
        nameEffets = "LaserCouleur";
        base.Awake();
        listeCouleur = new List<Color>();
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        // With -1 or no preset the current colour stays and no request is made.
        if (adresse == -1 || preset == null)
        {
            return;
        }
        mPreset = preset;
        Demander();
    }

    protected override void Appliquer()
    {
        if (mPreset.type == lpPresetType.LP_PR_COLOR)
        {
            projecteur.laserRenderer.ModifierCouleur(mPreset.couleur1, mPreset.couleur1);
        }
        if (mPreset.type == lpPresetType.LP_PR_HALFCOLOR)
        {
            projecteur.laserRenderer.ModifierCouleur(mPreset.couleur1, mPreset.couleur2);
        }
    }
}

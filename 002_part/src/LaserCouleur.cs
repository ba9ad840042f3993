using UnityEngine;
using System.Collections.Generic;

public class LaserCouleur : Effets
{
    public List<Color> listeCouleur;

    PresetData mPreset;
    bool enAttente;

    public override void Awake()
    {
        nameEffets = "LaserCouleur";
        base.Awake();
        listeCouleur = new List<Color>();
    }

    public override void Modifier(PresetData preset, int adresse, List<int> listeBeam)
    {
        Modifier(preset, adresse);
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        if (adresse == -1 || preset == null)
        {
            return;
        }
        mPreset = preset;
        enAttente = true;
        // le laser n'est pret qu'apres son Start
        if (projecteur.laserRenderer.chargerOk)
        {
            ChangeCouleur();
        }
    }

    void Update()
    {
        if (enAttente && projecteur.laserRenderer.chargerOk)
        {
            ChangeCouleur();
        }
    }

    void ChangeCouleur()
    {
        enAttente = false;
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

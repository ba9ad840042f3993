using UnityEngine;
using System.Collections.Generic;

// type de rendu du laser : 0 point, 1 ligne, 2 tiret (LaserRenderer.modifierTypeRendu)
public class TypeRendu : Effets
{
    PresetData mPreset;
    bool enAttente;

    public override void Awake()
    {
        nameEffets = "TypeRendu";
        base.Awake();
    }

    public override void Modifier(PresetData preset, int adresse, List<int> listeBeam)
    {
        Modifier(preset, adresse);
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        if (adresse == -1 || preset == null || preset.type != lpPresetType.LP_PR_LASER)
        {
            return;
        }
        mPreset = preset;
        enAttente = true;
        if (projecteur.laserRenderer.chargerOk)
        {
            ChangerRendu();
        }
    }

    void Update()
    {
        if (enAttente && projecteur.laserRenderer.chargerOk)
        {
            ChangerRendu();
        }
    }

    void ChangerRendu()
    {
        enAttente = false;
        projecteur.laserRenderer.modifierTypeRendu(mPreset.nType);
        // le pattern est recharge a plat : les effets Rotation reappliquent leur angle
        projecteur.laserRenderer.totalAngles = Vector3.zero;
    }
}

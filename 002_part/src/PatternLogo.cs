using UnityEngine;
using System.Collections.Generic;
using System.IO;

// charge dans le laser le pattern nomme par l'icone du preset
public class PatternLogo : Effets
{
    PresetData mPreset;
    bool enAttente;

    public override void Awake()
    {
        nameEffets = "PatternLogo";
        base.Awake();
    }

    public override void Modifier(PresetData preset, int adresse, List<int> listeBeam)
    {
        Modifier(preset, adresse);
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        if (adresse == -1 || preset == null || preset.type != lpPresetType.LP_PR_PATTERN)
        {
            return;
        }
        mPreset = preset;
        enAttente = true;
        if (projecteur.laserRenderer.chargerOk)
        {
            ChargerPattern();
        }
    }

    void Update()
    {
        if (enAttente && projecteur.laserRenderer.chargerOk)
        {
            ChargerPattern();
        }
    }

    void ChargerPattern()
    {
        enAttente = false;
        if (string.IsNullOrEmpty(mPreset.icone))
        {
            return;
        }
        string nomPattern = Path.GetFileNameWithoutExtension(mPreset.icone.Replace("\\", "/"));
        LogoLaser logo = PatternManager.getPattern(nomPattern);
        if (logo == null)
        {
            Debug.LogWarning(" pattern inconnu : " + mPreset.icone);
            return;
        }
        if (logo != projecteur.laserRenderer.mLogos)
        {
            projecteur.laserRenderer.ChargerLogo(logo);
            // le pattern est recharge a plat : les effets Rotation reappliquent leur angle
            projecteur.laserRenderer.totalAngles = Vector3.zero;
        }
    }
}

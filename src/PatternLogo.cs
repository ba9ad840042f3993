using UnityEngine;
using System.IO;

// charge dans le laser le pattern nomme par l'icone du preset
public class PatternLogo : EffetLaser
{
    public override void Awake()
    {
        nameEffets = "PatternLogo";
        base.Awake();
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        // A rejected call returns before mPreset is assigned, so the previous preset stays in
        // place.
        if (adresse == -1 || preset == null || preset.type != lpPresetType.LP_PR_PATTERN)
        {
            return;
        }
        mPreset = preset;
        Demander();
    }

    protected override void Appliquer()
    {
        if (string.IsNullOrEmpty(mPreset.icone))
        {
            return;
        }
        // Backslashes become slashes so a Windows-style path still reduces to its bare name:
        // "a\etoile.png" gives "etoile".
        string nomPattern = Path.GetFileNameWithoutExtension(mPreset.icone.Replace("\\", "/"));
        LogoLaser logo = PatternManager.getPattern(nomPattern);
        if (logo == null)
        {
            Debug.LogWarning(" pattern inconnu : " + mPreset.icone);
            return;
        }
        // getPattern returns its cached instance, so the same pattern is not reloaded and its
        // accumulated angles are kept.
        if (logo != projecteur.laserRenderer.mLogos)
        {
            projecteur.laserRenderer.ChargerLogo(logo);
            // le pattern est recharge a plat : les effets Rotation reappliquent leur angle
            projecteur.laserRenderer.totalAngles = Vector3.zero;
        }
    }
}

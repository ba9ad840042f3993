using UnityEngine;

// type de rendu du laser : 0 point, 1 ligne, 2 tiret (LaserRenderer.modifierTypeRendu)
public class TypeRendu : EffetLaser
{
    public override void Awake()
    {
        nameEffets = "TypeRendu";
        base.Awake();
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        // Unaddressed channels (-1), null presets and non-laser presets are ignored.
        if (adresse == -1 || preset == null || preset.type != lpPresetType.LP_PR_LASER)
        {
            return;
        }
        mPreset = preset;
        Demander();
    }

    protected override void Appliquer()
    {
        projecteur.laserRenderer.modifierTypeRendu(mPreset.nType);
        // le pattern est recharge a plat : les effets Rotation reappliquent leur angle
        projecteur.laserRenderer.totalAngles = Vector3.zero;
    }
}

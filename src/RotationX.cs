/*
 * Rotates the laser pattern about one axis (axe, 0 for X). Index presets set a fixed angle; other
 * presets set a continuous speed that Update adds to angle each frame. Appliquer rotates the
 * renderer by the gap between angle and its accumulated totalAngles, so the shown rotation
 * converges on angle.
 */
using UnityEngine;

// rotation du pattern laser autour de X : index (angle fixe) ou rolling (rotation continue)
public class RotationX : EffetLaser
{
    public float angle;
    public float vitesse;
    public bool actif;
    public float sens = 1;
    /// <summary>
    /// Transformer maps 0 to X, 1 to Y and 2 to Z; any other value rotates nothing.
    /// </summary>
    protected int axe = 0;

    public override void Awake()
    {
        nameEffets = "RotationX";
        base.Awake();
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        if (adresse == -1 || preset == null)
        {
            actif = false;
            return;
        }
        mPreset = preset;
        float valeur = valeurPreset(adresse);
        if (mPreset.type == lpPresetType.LP_PR_X_INDEX || mPreset.type == lpPresetType.LP_PR_Y_INDEX || mPreset.type == lpPresetType.LP_PR_Z_INDEX)
        {
            actif = false;
            angle = valeur;
        }
        else
        {
            // en tours par seconde comme RotationGobos
            vitesse = valeur * 0.1f;
            // At valeur * 0.1 turns per second, a value of 5 gives 0.5 turns, or 180 degrees per
            // second; values under 0.01 stop rolling.
            actif = vitesse >= 0.001f;
        }
        Demander();
    }

    protected override void Update()
    {
        if (!projecteur.laserRenderer.chargerOk)
        {
            return;
        }
        if (actif)
        {
            if (mPreset.nType == 0)
            {
                sens = 1;
            }
            if (mPreset.nType == 1)
            {
                sens = -1;
            }
            if (mPreset.nType == 2)
            {
                // Mode 2 bounces between 0 and 360 degrees, reversing at each end; modes 0 and 1
                // turn one way only and let angle grow or shrink without bound.
                if (angle <= 0)
                {
                    sens = 1;
                }
                if (angle >= 360)
                {
                    sens = -1;
                }
            }
            angle += 360 * vitesse * Time.deltaTime * sens;
        }
        Appliquer();
    }

    // le LaserRenderer tourne ses points de eulerAngles a chaque Transformation et cumule dans totalAngles :
    // on applique l'ecart avec l'angle voulu puis on remet l'increment a 0
    protected override void Appliquer()
    {
        float ecart = angle - projecteur.laserRenderer.totalAngles[axe];
        if (Mathf.Abs(ecart) < 0.01f)
        {
            return;
        }
        Transformer(ecart);
        Transformer(0);
    }

    void Transformer(float a)
    {
        if (axe == 0)
        {
            projecteur.laserRenderer.transformationX(a);
        }
        if (axe == 1)
        {
            projecteur.laserRenderer.transformationY(a);
        }
        if (axe == 2)
        {
            projecteur.laserRenderer.transformationZ(a);
        }
    }
}

/*
 * Laser zoom effect. A zoom preset maps the DMX value onto the preset's parameter range, stores it
 * as angle and applies it through the pending request. A pulse preset makes Update move angle each
 * frame, at a speed from the same mapping, once the renderer is loaded.
 */
using UnityEngine;

public class LaserZoom : EffetLaser
{
    int valeurDmx;
    public float angle = 16;
    public float angleMin = 16;
    public float angleMax = 16;
    bool ModePulse;
    private float sens = 1;

    public override void Awake()
    {
        nameEffets = "LaserZoom";
        base.Awake();
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        if (adresse == -1 || preset == null)
        {
            // A missing preset or -1 stops the pulse and leaves the last zoom in place.
            ModePulse = false;
            return;
        }
        mPreset = preset;
        // The adresse argument is used as the DMX value.
        valeurDmx = adresse;
        if (mPreset.type == lpPresetType.LP_PR_ZOOM)
        {
            ModePulse = false;
            angle = valeurPreset(valeurDmx);
            Demander();
        }
        if (mPreset.type == lpPresetType.LP_PR_ZOOM_PULSE)
        {
            ModePulse = true;
        }
    }

    protected override void Update()
    {
        if (!ModePulse)
        {
            Essayer();
        }
        else if (projecteur.laserRenderer.chargerOk)
        {
            Pulse();
        }
    }

    protected override void Appliquer()
    {
        enAttente = false;
        if (angleMin > 0.0f)
        {
            // Example: angle 24 with angleMin 16 gives scaleZoom 1.5; the check keeps angleMin
            // from being a zero divisor.
            projecteur.scaleZoom = angle / angleMin;
            projecteur.laserRenderer.zoomer(angleMin, angleMax);
        }
    }

    // va-et-vient de l'ouverture entre angleMin et angleMax, vitesse donnee par le niveau dmx
    void Pulse()
    {
        float target = valeurPreset(valeurDmx);
        // Past the upper bound, types 0 and 2 turn downward, and type 1 restarts from angleMin
        // going up.
        if (angle > Mathf.Max(angleMin, angleMax))
        {
            if (mPreset.nType == 0 || mPreset.nType == 2)
            {
                sens = -1;
            }
            if (mPreset.nType == 1)
            {
                sens = 1;
                angle = angleMin;
            }
        }
        if (angle < Mathf.Min(angleMin, angleMax))
        {
            // Below the lower bound, types 0 and 1 jump to angleMax; types 1 and 2 turn upward, so
            // type 0 keeps descending.
            if (mPreset.nType == 0 || mPreset.nType == 1)
            {
                angle = angleMax;
            }
            if (mPreset.nType == 1 || mPreset.nType == 2)
            {
                sens = 1;
            }
        }
        // The mapped value is a rate per second: with target 10 at 60 frames per second, angle
        // moves about 0.17 each frame.
        angle += Time.deltaTime * target * sens;
        Appliquer();
    }
}

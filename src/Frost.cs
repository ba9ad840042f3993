/*
 * Applies frost presets to a fixture as a _Focus value on its first projection material and as a
 * beam spread through projecteur.scaleFrost. Modifier sets a fixed value from a frost preset,
 * clears it on -1, or switches to a pulse, which Update animates only in simulator mode.
 */
using UnityEngine;

public class Frost : Effets
{
    PresetData mPreset;
    int valeurDmx;
    bool ModePulse = false;
    float temps;
    float sens = 1;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "Frost";
    }

    // Use this for initialization
    void Start()
    {

    }

    public override void Modifier(PresetData preset, int adresse)
    {
        mPreset = preset;
        valeurDmx = adresse;

        // Release: no frost, so scaleFrost returns to 1.
        if (adresse == -1)
        {        
           
            float val = 0;
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetFloat("_Focus", val);
            }
            modifierAngle(val);
            ModePulse = false;
            return;
        }

        if (mPreset.type == lpPresetType.LP_PR_FROST)
        {
            // Percentage mapped to 0–1: ParamMin 0, ParamMax 100, valeurMin 0, valeurMax 255 and a
            // value of 127 give ≈0.498 and a scaleFrost of ≈1.498.
            float param = 0.01f * (((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin);
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetFloat("_Focus", param);
            }
            modifierAngle(param);
            ModePulse = false;
        }

        if (mPreset.type == lpPresetType.LP_PR_FROST_PULSE)
        {
            // Writes fixed ranges into the preset object itself: the ramp length then runs from 1
            // at valeurMin down to 0 at valeurMax, and the output level spans 0 to 1.
            mPreset.ParamMin = 1;
            mPreset.ParamMax = 0;
            mPreset.LevelMax = 1;
            mPreset.LevelMin = 0;
            ModePulse = true;
        }
    }

    public void Update()
    {
        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR)
        {
            if (ModePulse)
            {
                Pulse();
            }
        }

    }
    /// <summary>
    /// temps counts seconds and vitesse is the ramp length, so a value halfway through the range
    /// gives a 0.5 s ramp, and temps 0.25 outputs 0.5; a zero length holds LevelMax.
    /// </summary>
    void Pulse()
    {
        float vitesse = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
        float maxLevel = mPreset.LevelMax - mPreset.LevelMin;
        float value = vitesse > 0 ? ((temps / vitesse) * maxLevel) + mPreset.LevelMin : mPreset.LevelMax;
        temps += Time.deltaTime * sens;
        if (temps > vitesse)
        {
            if (mPreset.nType == 0)
            {
                sens = -1;
            }
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = 0;
                value = 1;
            }
            if (mPreset.nType == 2)
            {
                sens = -1;
            }
        }

        if (temps < 0)
        {
            if (mPreset.nType == 0)
            {
                temps = vitesse;
                value = 0;
            }
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = vitesse;
                value = 1;
            }
            if (mPreset.nType == 2)
            {
                sens = 1;
            }
        }
        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetFloat("_Focus", value);
        }
        modifierAngle(value);
       
    }

    /// <summary>
    /// Frost widens the beam by adding its value to a base scale of 1 before the fixture recomputes
    /// its angle.
    /// </summary>
    void modifierAngle(float val)
    {
        projecteur.scaleFrost = val + 1;
        projecteur.modifierAngle();
    }


}

/*
 * Drives a fixture's brightness from dimmer presets: a fixed level, a pulsing level, or a release
 * back to full. Modifier sends Glow fixtures to the glow material's _MKDimmer float and sends
 * other fixtures to ModifierPreset. ModifierPreset scales intensityMax by the normalised level and
 * writes it to the first light, the second light, or both, according to indexLight. While a pulse
 * preset is active, Update runs Pulse every frame, which repeats the same writes using a ramp
 * value. After each change the lens and laser materials are refreshed, and light intensity is not
 * written while a linked Shutter reports it is not visible.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class Dimmer : Effets
{
    /// <summary>
    /// Last preset received; Pulse reads its ranges and nType every frame, and ModifierIntensiteMax
    /// replays it with valeurCourante.
    /// </summary>
    PresetData mPreset; 
    float valeurCurrent;

    /// <summary>
    /// Normalised level from the last fixed or pulse step, normally 0 to 1; ModifierLentille
    /// multiplies the lens colour by it.
    /// </summary>
    public float dimmer;
    /// <summary>
    /// Full-scale light intensity; Start copies it from the scene light when there is one, so the
    /// authored intensity corresponds to dimmer 1.
    /// </summary>
    public float intensityMax = 1;
    public float intensityCurrent = 1;
    /// <summary>
    /// Pulse phase, from 0 to 1 over one ramp; sens (±1 or ±2) sets its direction and is not reset
    /// when a new preset arrives.
    /// </summary>
    float temps;
    public bool ModePulse = false;
    int valeurCourante = 0;
   
    /// <summary>
    /// Which light this dimmer drives: -1 both, 0 mLight only, 1 light2 only.
    /// </summary>
    public int indexLight = -1;
    int indexCurrent;
    float sens = 1;
    public SurfaceLed surfaceled;
    public Shutter shutter;
    public Color couleur = Color.white;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "Dimmer";
    }

	void  Start ()
	{
        // Takes the first beam listed on this channel as the light index, so the matching Shutter
        // can be found below.
        if(projecteur.listeChannel[indexChannel].listeIndexBeam.Count > 0)
        {
            indexLight = projecteur.listeChannel[indexChannel].listeIndexBeam[0];
        }
        if (indexChannel >=0 && indexChannel < projecteur.listeChannel.Count)
        {
            bool LSB = projecteur.listeChannel[indexChannel].bLSB;
            bool MSB = projecteur.listeChannel[indexChannel].bMSB;
            // A channel flagged as either half of a 16-bit pair is normalised against 65535
            // instead of the inherited 255 when no preset is available.
            if (LSB || MSB)
            {
                limiteMax = 65535f;
            }
        }
        if (projecteur.typeproj == Projecteur.TypeProjecteur._Glow)
        {
            if (surfaceled == null)
            {
                surfaceled = GetComponent<SurfaceLed>();
                if (surfaceled == null)
                {
                    Debug.Log(" pas trouvé de surface led pour le dimmer");
                }
            }
        }

        // Links the Shutter that serves the same light in both directions; if several match, the
        // last one wins.
        var listeShutter = GetComponents<Shutter>();
        if (shutter == null)
        {
            for (int i = 0; i < listeShutter.Length; i++)
            {
                if (listeShutter[i].indexLight == indexLight)
                {
                    shutter = listeShutter[i];
                    shutter.dimmer = this;
                }
            }
        }
        // Records the light's current intensity as full scale, e.g. a scene intensity of 2 makes a
        // dimmer of 0.5 give 1.
        if (projecteur.mLight)
        {
            intensityMax = projecteur.mLight.intensity;
        }
	}

    /// <summary>
    /// Glow fixtures take the colour on their material only; others get projecteur.alphaColor as
    /// alpha, the colour on the lights chosen by indexLight, and a lens refresh scaled by the
    /// current dimmer.
    /// </summary>
    public void ModifierColor(Color col)
    {
        couleur = col;
        if (projecteur.matForGlow)
        {
            projecteur.matForGlow.SetColor("_Color", couleur);
        }
        else
        {
            couleur.a = projecteur.alphaColor;
            if (indexLight < 0)
            {
                if (projecteur.mLight != null)
                {
                    projecteur.mLight.color = couleur;
                }
                if (projecteur.light2)
                {
                    projecteur.light2.SetColor(couleur);
                }
            }
            else
            {
                if (indexLight == 0)
                {
                    if (projecteur.mLight != null)
                    {
                        projecteur.mLight.color = couleur;
                    }
                }
                if (indexLight == 1)
                {
                    if (projecteur.light2)
                    {
                        projecteur.light2.SetColor(couleur);
                    }
                }
            }

            ModifierLentille(couleur);
        }
      
    }

   
    /// <summary>
    /// Non-Glow: ModifierPreset runs once per beam with the same preset and value, so every beam
    /// ends in the same state, and indexCurrent is only set while it is -1. Glow: each beam stores
    /// the value and updates _MKDimmer, leaving indexCurrent on the last beam.
    /// </summary>
    public override void Modifier(PresetData preset, int adresse, List<int> listeBeam)
    {
        
        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
        {
            foreach (int c in listeBeam)
            {
                if (indexCurrent == -1)
                {
                    indexCurrent = c;                 
                }
                ModifierPreset(preset, adresse);
                
            }
        }
        else
        {
            foreach (int c in listeBeam)
            {
                indexCurrent = c;
                valeurCourante = adresse;
                mPreset = preset;
                dimmerForGlow();
            }
        }   
    }

    

    /// <summary>
    /// For Glow fixtures this applies release and fixed levels directly to the material; a pulse
    /// preset only sets ModePulse, and Update does the rest.
    /// </summary>
    public override void Modifier(PresetData preset, int adresse) 
    {
        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
        {
            ModifierPreset(preset, adresse);
        }
        else
        {
            valeurCourante = adresse;
            mPreset = preset;
            indexCurrent = 0;
            // -1 means release: the glow returns to full level and any pulse stops.
            if (adresse == -1)
            {
                dimmer = 1;
                temps = 0;
                projecteur.matForGlow.SetFloat("_MKDimmer", dimmer);
                ModePulse = false;
                return;
            }
            if (mPreset.type == lpPresetType.LP_PR_DIMMER)
            {
                temps = 0;
                ModePulse = false;
                dimmerForGlow();
            }
            if (mPreset.type == lpPresetType.LP_PR_DIMMER_PULSE)
            {
                ModePulse = true;
            }
        }
    }

    /// <summary>
    /// Shared path for non-Glow fixtures, also replayed by ModifierIntensiteMax with the stored
    /// preset and value.
    /// </summary>
    public void ModifierPreset(PresetData preset, int adresse) 
    {
        valeurCourante = adresse;
        mPreset = preset;
        
        // Release (-1) restores full level rather than darkness and resets the pulse phase.
        if (adresse == -1)
        {
            dimmer = 1;
            temps = 0;
            // LightColor stays black when the shutter hides the light or no light is written, so
            // the lens goes dark with it.
            Color LightColor = Color.black;
            intensityCurrent = dimmer * intensityMax;
            if (shutter == null || (shutter != null && shutter.Visible))
            {
                if (indexLight < 0)
                {
                    if (projecteur.mLight != null)
                    {
                        projecteur.mLight.intensity = intensityCurrent;
                        LightColor = projecteur.mLight.color;
                    }
                    if (projecteur.light2)
                    {
                        projecteur.light2.SetIntensity(intensityCurrent);
                    }
                }
                else
                {
                    if (indexLight == 0)
                    {
                        projecteur.mLight.intensity = intensityCurrent;
                        LightColor = projecteur.mLight.color;
                    }
                    if (indexLight == 1)
                    {
                        if (projecteur.light2)
                        {
                            projecteur.light2.SetIntensity(intensityCurrent);
                        }
                    }
                }
            }
            ModifierLentille(LightColor);
            SetIntensitylaser();
            ModePulse = false;
            return;
        }

        // Example: with valeurMin 0, valeurMax 255, ParamMin 0, ParamMax 100 and a value of 128,
        // dimmer ≈ 0.502 and intensityCurrent ≈ 0.502 × intensityMax.
        if (mPreset.type == lpPresetType.LP_PR_DIMMER)
        {
            dimmer = getValeur(valeurCourante);
            Color LightColor = Color.black;
            intensityCurrent = dimmer * intensityMax;
            if (shutter == null || (shutter != null && shutter.Visible))
            {
                if (indexLight < 0)
                {
                    if (projecteur.mLight != null)
                    {
                        projecteur.mLight.intensity = intensityCurrent;
                        LightColor = projecteur.mLight.color;
                    }
                    if (projecteur.light2)
                    {
                        projecteur.light2.SetIntensity(intensityCurrent);
                    }
                    
                }
                else
                {
                    if (indexLight == 0)
                    {
                        projecteur.mLight.intensity = intensityCurrent;
                        LightColor = projecteur.mLight.color;
                    }
                    if (indexLight == 1)
                    {
                        if (projecteur.light2)
                        {
                            projecteur.light2.SetIntensity(intensityCurrent);
                        }
                    }
                }
            }
            ModifierLentille(LightColor);
            SetIntensitylaser();
            temps = 0;
            ModePulse = false;
        }
        // A pulse preset leaves the current output as it is here; from the next Update, Pulse
        // takes over and uses the stored value as its speed.
        if (mPreset.type == lpPresetType.LP_PR_DIMMER_PULSE)
        {
            ModePulse = true;
        }
	}


    /// <summary>
    /// Maps the raw value from the preset's value range onto its parameter range, read as a
    /// percentage, hence the division by 100; without a preset it divides by limiteMax, e.g. 32768
    /// / 65535 ≈ 0.5 for a 16-bit channel.
    /// </summary>
    private float getValeur(int valeurDmx)
    {
        if (mPreset != null)
        {
            float result = (float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
            return result / 100;
        }       
        return valeurDmx / limiteMax;
        
    }
    
    void Update()
    {
        if (ModePulse)
        {
            Pulse();
        }
    }

    /// <summary>
    /// Ramps temps between 0 and 1 at a speed taken from the value's position in the preset range,
    /// with ParamMin and ParamMax scaled by 0.1: ParamMin 10, ParamMax 50 and a mid-range value
    /// give 3 units per second, so one 0→1 ramp lasts about a third of a second.
    /// </summary>
    void Pulse()
    {              
        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;
        float vitesse = ((float)(valeurCourante - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin;
        temps += Time.deltaTime * sens * vitesse;
        // nType 0 turns back at the top and then jumps to 1 each time it reaches 0, a falling
        // sawtooth after the first rise; nType 1 restarts at 0, a rising sawtooth; nType 2 bounces
        // between the ends at double speed.
        if (temps > 1)
        {
            if (mPreset.nType == 0)
            {
                sens = -1;
            }
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = 0;
            }
            if (mPreset.nType == 2)
            {
                sens = -2;
            }
        }

        if (temps < 0)
        {
            if (mPreset.nType == 0)
            {
                temps = 1;
            }
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = 1;
            }
            if (mPreset.nType == 2)
            {
                sens = 2;
            }
        }
        // Glow fixtures only get the phase on their material; others go through the same light,
        // lens and laser writes as ModifierPreset, with temps as the level.
        if (projecteur.matForGlow)
        {
            projecteur.matForGlow.SetFloat("_MKDimmer", temps);
        }
        else
        {

            Color LightColor = Color.black;
            intensityCurrent = temps * intensityMax;
            if (shutter == null || (shutter != null && shutter.Visible))
            {
                if (indexLight < 0)
                {
                    if (projecteur.mLight != null)
                    {
                        projecteur.mLight.intensity = intensityCurrent;
                        LightColor = projecteur.mLight.color;
                    }
                    if (projecteur.light2)
                    {
                        projecteur.light2.SetIntensity(intensityCurrent);
                    }
                }
                else
                {
                    if (indexLight == 0)
                    {
                        projecteur.mLight.intensity = intensityCurrent;
                        LightColor = projecteur.mLight.color;
                    }
                    if (indexLight == 1)
                    {
                        if (projecteur.light2)
                        {
                            projecteur.light2.SetIntensity(intensityCurrent);
                        }
                    }
                }
            }
            dimmer = temps;
            ModifierLentille(LightColor);
            SetIntensitylaser();
        }
        
    }

    /// <summary>
    /// Tints the main lens material and any listed extra ones with the colour scaled by dimmer;
    /// alpha is forced to 0.
    /// </summary>
    public void ModifierLentille(Color c)
    {
        if (projecteur.lentilleMesh != null)
        {
            projecteur.lentilleMesh.materials[projecteur.indiceMat].color = new Color(c.r * dimmer, c.g * dimmer, c.b * dimmer, 0);
            if (projecteur.autreIndiceMat.Count > 0)
            {
                foreach (int indiceMateriel in projecteur.autreIndiceMat)
                {
                    projecteur.lentilleMesh.materials[indiceMateriel].color = new Color(c.r * dimmer, c.g * dimmer, c.b * dimmer, 0);
                }
            }
        }
    }

    

    /// <summary>
    /// Writes the normalised level of the stored value to the glow material; does nothing when
    /// there is no glow material.
    /// </summary>
    public void dimmerForGlow()
    {
        if (projecteur.matForGlow != null)
        {
            float value = getValeur(valeurCourante);
            projecteur.matForGlow.SetFloat("_MKDimmer", value);
        }
    }

    /// <summary>
    /// Sets only mLight's colour; unlike ModifierColor, it leaves the second light, the lens and
    /// the glow material unchanged.
    /// </summary>
    public void ModifierColorGelatine(Color c)
    {
        couleur = c;
        if (projecteur.mLight != null)
        {
            projecteur.mLight.color = c;
        }
    }

    
    /// <summary>
    /// Keeps the current fraction of full scale: intensityCurrent 0.6 of max 1.2 is 0.5, so a new
    /// max of 2 gives 1.0. It then replays the last preset so the lights pick up the new scale.
    /// </summary>
    public void ModifierIntensiteMax(float val)
    {
        float reste = intensityCurrent / intensityMax;
        intensityMax = val;
        intensityCurrent = reste * val;
        if (mPreset != null)
        {
            ModifierPreset(mPreset, valeurCourante);
        }
    }

    /// <summary>
    /// Applies only to fixtures with a laser renderer; the first volumetric material gets the level
    /// times the global coefficient, and the first projection material gets a quarter of that.
    /// </summary>
    public void SetIntensitylaser()
    {
        if (projecteur.laserRenderer != null)
        {
           projecteur.listeMatVolumetric[0].SetFloat("_Intensite", TextureManager.coefGlobalIntensity*intensityCurrent);
            projecteur.ListeProj[0].material.SetFloat("_Intensite", TextureManager.coefGlobalIntensity * intensityCurrent*0.25f);
        }
    }

}

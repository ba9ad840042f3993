/*
 * Opens, closes, strobes or flashes a projector's output according to shutter presets. Modifier
 * records the preset and DMX value and sets the strob or flash flag. Update then toggles between
 * OpenShutter and CloseShutter at a rate counted in toggles per second. Visible records the
 * current state, and both methods act only on a change, so repeated calls do nothing. Glow
 * projectors switch a material's colours. Other projectors set light intensities, restoring either
 * intensiteMax or the intensity of the Dimmer linked in Start, and also drive the laser materials
 * through SetOpenlaser.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shutter : Effets
{
    PresetData mPreset;
    int valeurDmx;
    public float nbFlash;
    public float temps;
    /// <summary>
    /// Starts true, so the first CloseShutter always takes effect.
    /// </summary>
    public bool Visible = true;
    public Color ColorOn = Color.white;
    public Color ColorOff = Color.gray;
    public float intensiteMax = 1.0f;
    bool flash;
    bool strob;
    public Material matGlow;
    public Color blanc = Color.white;
    public Color noir = Color.black;
    public Dimmer dimmer;
    public int indexLight = -1;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "Shutter";

        // Only glow projectors use matGlow, taken from the first material of the renderer on
        // gaoForShutter.
        if (projecteur.typeproj == Projecteur.TypeProjecteur._Glow)
        {
            if (projecteur.gaoForShutter)
            {
                matGlow = projecteur.gaoForShutter.GetComponent<Renderer>().materials[0];
            }
        }
    }

    void Start()
    {
        if(projecteur.listeChannel[indexChannel].listeIndexBeam.Count >0)
        {
            indexLight = projecteur.listeChannel[indexChannel].listeIndexBeam[0];
        }

        // Picks the Dimmer on the same GameObject that drives the same light and links it back to
        // this shutter. If several match, the last one wins.
        Dimmer[] listeDimmer = GetComponents<Dimmer>();
        if(dimmer == null)
        {
            for(int i=0; i< listeDimmer.Length;i++)
            {
                if(listeDimmer[i].indexLight == indexLight)
                {
                    dimmer = listeDimmer[i];
                    dimmer.shutter = this;
                }
                
            }
        }
    }

    public override void Modifier(PresetData preset, int adresse, List<int> listeBeam)
    {
        // The beam list is ignored; the light index comes from Start.
        Modifier(preset, adresse);
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        mPreset = preset;
        valeurDmx = adresse;

        if (mPreset.type == lpPresetType.LP_PR_SHUTTER_CLOSED)
        {
            flash = false;
            strob = false;
            CloseShutter();
        }

        if (mPreset.type == lpPresetType.LP_PR_SHUTTER_OPEN)
        {
            flash = false;
            strob = false;
            OpenShutter();
        }
        // Strobe starts from a closed shutter with a fresh timer. Flash keeps temps and the
        // current visibility. Closed and open presets clear both flags.
        if (mPreset.type == lpPresetType.LP_PR_SHUTTER_STROB)
        {
            CloseShutter();
            temps = 0;
            nbFlash = getValeur();
            flash = false;
            strob = true;
        }
        if (mPreset.type == lpPresetType.LP_PR_SHUTTER_FLASH)
        {
            nbFlash = getValeur();
            strob = false;
            flash = true;
        }
    }

    public void Update()
    {
        if (strob)
        {
            strober();
        }
        if (flash)
        {
            flasher();
        }
    }

    float getValeur()
    {
        float min = mPreset.ParamMin * 0.1f;
        float max = mPreset.ParamMax * 0.1f;
        // Maps the DMX value linearly onto ParamMin to ParamMax, scaled by 0.1, in toggles per
        // second. With valeurMin 0, valeurMax 255, ParamMin 10 and ParamMax 200, DMX 255 gives 20
        // toggles, or ten on-off cycles, per second.
        float vitesse = (valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (max - min) + min;

        return vitesse;
    }

    void OpenShutter()
    {
        if (projecteur.typeproj == Projecteur.TypeProjecteur._Glow)
        {
            if (!Visible)
            {
                if (matGlow)
                {
                    matGlow.SetColor("_MKGlowColor", blanc);
                    matGlow.SetColor("_Color", blanc);
                }
                Visible = true;
            }
        }
        else
        {
            if (!Visible)
            {
                // Without a linked dimmer the light returns to intensiteMax; otherwise it returns
                // to the dimmer's current intensity. An indexLight below 0 restores both lights, 0
                // only mLight and 1 only light2.
                if(dimmer==null)
                {
                    if (indexLight < 0)
                    {
                        if (projecteur.mLight)
                        {
                            projecteur.mLight.intensity = intensiteMax;
                        }
                        if (projecteur.light2)
                        {
                            projecteur.light2.SetIntensity(intensiteMax);
                        }
                    }
                    else
                    {
                        if (indexLight == 0)
                        {
                            if (projecteur.mLight)
                            {
                                projecteur.mLight.intensity = intensiteMax;
                            }
                        }
                        if (indexLight == 1)
                        {
                            if (projecteur.light2)
                            {
                                projecteur.light2.SetIntensity(intensiteMax);
                            }
                        }
                    }
                }
                else
                {
                    if (indexLight < 0)
                    {
                        if (projecteur.mLight)
                        {
                            projecteur.mLight.intensity = dimmer.intensityCurrent;
                        }
                        if (projecteur.light2)
                        {
                            projecteur.light2.SetIntensity(dimmer.intensityCurrent);
                        }
                    }
                    else
                    {
                        if (indexLight == 0)
                        {
                            if (projecteur.mLight)
                            {
                                projecteur.mLight.intensity = dimmer.intensityCurrent;
                            }
                        }
                        if (indexLight == 1)
                        {
                            if (projecteur.light2)
                            {
                                projecteur.light2.SetIntensity(dimmer.intensityCurrent);
                            }
                        }
                    }
                }
                SetOpenlaser(true);
                Visible = true;
            }
        }
    }

    // un shutter ferme garde la lumiere eteinte quand l'intensite max change
    public void GarderFerme()
    {
        // Marks the shutter as open so that the guard in CloseShutter lets it zero the lights
        // again.
        if (!Visible)
        {
            Visible = true;
            CloseShutter();
        }
    }

    void CloseShutter()
    {
        if (projecteur.typeproj == Projecteur.TypeProjecteur._Glow)
        {
            if (Visible)
            {
                if (matGlow)
                {
                    matGlow.SetColor("_Color", noir);
                    matGlow.SetColor("_MKGlowColor", noir);
                }
                Visible = false;
            }
        }
        else
        {
            if (Visible)
            {
                // Uses the same light selection as OpenShutter: a negative index darkens both
                // lights, 0 the main one and 1 the second.
                if (indexLight < 0)
                {
                    if (projecteur.mLight)
                    {
                        projecteur.mLight.intensity = 0;
                    }
                        if (projecteur.light2)
                    {
                    projecteur.light2.SetIntensity(0);
                    }

                }
                else
                {
                    if (indexLight == 0)
                    {
                        if (projecteur.mLight)
                        {
                            projecteur.mLight.intensity = 0;
                        }
                    }
                    if (indexLight == 1)
                    {
                        if (projecteur.light2)
                        {
                            projecteur.light2.SetIntensity(0);
                        }
                    }
                }

                SetOpenlaser(false);
                Visible = false;
            }
        }
    }

    void strober()
    {
        // temps advances by nbFlash per second, and each crossing of 1 toggles the shutter, so
        // nbFlash counts toggles per second.
        temps += Time.deltaTime* nbFlash;
        if (temps > 1.0f)
        {
            temps = 0;
            if (Visible)
            {
                CloseShutter();
            }
            else
            {
                OpenShutter();
            }

        }
    }

    void flasher()
    {
        temps += Time.deltaTime * nbFlash;
        if (temps > 1.0f)
        {
            temps = 0;
            float min = mPreset.ParamMin * 0.1f;
            float max = mPreset.ParamMax * 0.1f;
            float vitesse = (valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (max - min) + min;

            // After each toggle the next rate is drawn between min + 0.1 and the current DMX rate
            // + 0.1, which makes the flashes irregular. With ParamMin 0 and a zero DMX rate the
            // draw is 0.1, so flashing keeps going.
            nbFlash = UnityEngine.Random.Range(min + 0.1f, vitesse + 0.1f);
            if (Visible)
            {
                CloseShutter();
            }
            else
            {
                OpenShutter();
            }
        }
    }

    public void SetOpenlaser(bool open)
    {
        // Only projectors with a laser renderer are affected. When open, the first volumetric
        // material gets intensiteMax and the first projector material a quarter of it; when
        // closed, both get 0.
        if(projecteur.laserRenderer!=null)
        {
            if(open)
            {
                projecteur.listeMatVolumetric[0].SetFloat("_Intensite", intensiteMax);
                projecteur.ListeProj[0].material.SetFloat("_Intensite", intensiteMax * 0.25f);
            }
            else
            {
                projecteur.listeMatVolumetric[0].SetFloat("_Intensite", 0);
                projecteur.ListeProj[0].material.SetFloat("_Intensite", 0);
            }
        }
    }
}

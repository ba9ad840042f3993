/*
 * Drives one gobo wheel of a projector from DMX presets: it shows a fixed gobo, rotates or indexes
 * it, shakes it, or scrolls through the wheel's textures. Modifier stores the preset and DMX value
 * and sets modeDefilement and modeFunction. Update reads these two fields every frame to call the
 * matching animation. All visual output goes through the effect component set up in Start,
 * addressed by numRoue, which stays 0 until indiceRoue(2) switches it to 1. Speeds come from
 * vitesseEffets when it is zero or above. Otherwise they come from the DMX value mapped into the
 * preset's ParamMin to ParamMax range, scaled by 0.1.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoueGobos : Effets
{
    public List<Texture2D> listeGobos;
    public List<Texture2D> listeGobosFlou;
    public PresetData mPreset;
    public int valeurDmx;
    public float tps;
    /// <summary>
    /// Position in listeGobos of the gobo shown. getIndex sets it and the scrolling methods advance
    /// it, so scrolling continues from the last chosen gobo.
    /// </summary>
    public int index;
    public int numRoue;
    public bool modeDefilement;
    public int modeFunction;
    public float RotationGobo1Speed;
    /// <summary>
    /// Current shake offset, kept within -0.25 to 0.25 by Shake. ReInitShake resets it to 0, and so
    /// does changeGobos when a gobo matches.
    /// </summary>
    public float decal;
    public effect effetForLight;
    /// <summary>
    /// Step sign for DefilementAllerRetour, flipped to 1 or -1 when the index reaches either end of
    /// the list.
    /// </summary>
    private int direction = 1;

    public string nomParam = "_RotationGobo1Speed";
    public string nomParamShake = "_Shake";
    float sens = 1;
    float sensRot = 1;

    public string ProjRoue = "_ShadowTex";
    public string ProjRoueFlou = "_NoiseTex";

    /// <summary>
    /// Light index handed to the effect. It stays -1 until Start or the beam-list Modifier overload
    /// supplies the first beam index.
    /// </summary>
    public int indexLight = -1;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "RoueGobos";

        listeGobos = new List<Texture2D>();
        listeGobosFlou = new List<Texture2D>();
    }

    void Start()
    {
        // Uses the first beam listed for this channel; with no beams, indexLight keeps its current
        // value.
        if(projecteur.listeChannel[indexChannel].listeIndexBeam.Count >0)
        {
            indexLight = projecteur.listeChannel[indexChannel].listeIndexBeam[0];
        }

        // Reuses an effect already on the GameObject; only a newly added one is initialised, with
        // this projector's lights and indexLight.
        if (effetForLight == null)
        {
            effetForLight = gameObject.GetComponent<effect>();
            if (effetForLight == null)
            {
                effetForLight = gameObject.AddComponent<effect>();
                effetForLight.Init(projecteur.mLight, projecteur.typeproj, 1, 1, projecteur.GetLight2(), indexLight);
            }
        }
    }

    public void indiceRoue(int num)
    {
        // Wheel 1 maps to numRoue 0 and the unsuffixed shader names, wheel 2 to numRoue 1 and
        // names ending in 2. Any other number leaves every field unchanged.
        if(num ==1)
        {
            numRoue = 0;
            ProjRoue = "_ShadowTex";
            nomParam = "_RotationGobo1Speed";
            nomParamShake = "_Shake";
            ProjRoueFlou = "_NoiseTex";
        }
        if (num == 2)
        {
            numRoue = 1;
            ProjRoue = "_ShadowTex2";
            nomParam = "_RotationGobo2Speed";
            nomParamShake = "_Shake2";
            ProjRoueFlou = "_NoiseTex2";
        }
    }

    public override void Modifier(PresetData preset, int adresse, List<int> listeBeam)
    {
        // Only the first beam of the list is kept before the preset is applied.
        indexLight = listeBeam[0];
        Modifier(preset, adresse);
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        mPreset = preset;
        valeurDmx = adresse;

        // A gobo preset stops scrolling. Its nFunction picks a static gobo (0), continuous
        // rotation (1), an indexed angle (2) or a shake (3). Update replays only modes 1 and 3
        // each frame; mode 2 is applied once here.
        if (mPreset.type == lpPresetType.LP_PR_GOBO)
        {
            modeDefilement = false;

            if (mPreset.nFunction == 0)
            {
                // A running shake is cancelled before the new gobo is shown, except under function
                // 3, where Shake keeps it going.
                if (decal != 0)
                {
                    ReInitShake();
                }
                changeGobos();
                modeFunction = 0;
                modeDefilement = false;
            }
            else
            {
                if (mPreset.nFunction == 1)
                {
                    if (decal != 0)
                    {
                        ReInitShake();
                    }
                    changeGobos();
                }
                if (mPreset.nFunction == 2)
                {
                    if (decal != 0)
                    {
                        ReInitShake();
                    }
                    // limiteMax is set to the width of this preset's DMX range on the channel.
                    limiteMax = projecteur.listeChannel[indexChannel].getValeurMax(mPreset) - projecteur.listeChannel[indexChannel].getValeurMin(mPreset);
                    changeGobos();
                    indexation();
                }
                if (mPreset.nFunction == 3)
                {
                    changeGobos();
                }
                // Any nFunction other than 0 is stored as is; values outside 1 to 3 change neither
                // the gobo nor the angle.
                modeFunction = mPreset.nFunction;
            }
        }
        // Wheel-rotation presets enable scrolling but leave modeFunction as it was, so an earlier
        // rotation or shake keeps running alongside it.
        if (mPreset.type == lpPresetType.LP_PR_GOBO_WHEEL_ROT)
        {
            modeDefilement = true;
        }
    }

    public void Update()
    {
        if (modeDefilement)
        {
            Defilement();
        }

        if (modeFunction == 1)
        {
            tourner();
        }

        if (modeFunction == 3)
        {
            Shake();
        }
    }

    /// <summary>
    /// Returns the first gobo whose texture name appears inside the preset's icone string and
    /// records it in index. Returns -1 when none matches.
    /// </summary>
    int getIndex()
    {
        for (int i = 0; i < listeGobos.Count; i++)
        {
            if (mPreset.icone.Contains(listeGobos[i].name))
            {
                index = i;
                return i;
            }
        }
        return -1;
    }
     
    public void changeGobos()
    {
        int indexGobo = getIndex();
        // When no gobo matches, neither the texture nor decal changes.
        if (indexGobo >=0 && indexGobo <listeGobos.Count)
        {
            decal = 0;
            effetForLight.ModifierGobos(numRoue, listeGobos[indexGobo]);
        }
    }

    public void Defilement()
    {
        if (mPreset != null)
        {
            // nType 0 steps forward, 1 backward and 2 back and forth; any other value leaves the
            // wheel still.
            if (mPreset.nType == 0)
            {
                DefilementPositif();
            }
            if (mPreset.nType == 1)
            {
                DefilementNegatif();
            }
            if (mPreset.nType == 2)
            {
                DefilementAllerRetour();
            }
        }
    }

    void DefilementPositif()
    {
        // vitesse is in wheel turns per second. Example: valeurMin 0, valeurMax 255, ParamMin 10
        // and ParamMax 100 give min 1 and max 10, and DMX 85 gives 85/255 × 9 + 1 = 4.
        float min = mPreset.ParamMin * 0.1f;
        float max = mPreset.ParamMax * 0.1f;

        float vitesse = 0;
        if (vitesseEffets >= 0)
        {
            vitesse = vitesseEffets / 10000.0f;
        }
        else
        {
            vitesse = (valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (max - min) + min;
        }

        // Each gobo takes 1/Count of a turn, so with 8 gobos at vitesse 4 the wheel steps every
        // 1/32 second. tps is reset to 0, which drops the overshoot. With an empty list the
        // threshold is infinite and nothing steps.
        tps += Time.deltaTime * vitesse;
        if (tps > 1.0f / listeGobos.Count)
        {
            tps = 0;

            index = (index + 1) % listeGobos.Count;
            effetForLight.ModifierGobos(numRoue, listeGobos[index]);
        }
    }

    void DefilementNegatif()
    {
        float min = mPreset.ParamMin * 0.1f;
        float max = mPreset.ParamMax * 0.1f;

        float vitesse = 0;
        if (vitesseEffets >= 0)
        {
            vitesse = vitesseEffets / 10000.0f;
        }
        else
        {
            vitesse = (valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (max - min) + min;
        }

        tps += Time.deltaTime * vitesse;
        if (tps > 1.0f / listeGobos.Count)
        {
            tps = 0;
            // Steps backward, wrapping from the first gobo to the last.
            index = index - 1;
            if (index < 0)
            {
                index = listeGobos.Count - 1;
            }
            effetForLight.ModifierGobos(numRoue, listeGobos[index]);
        }
    }

    public void tourner()
    {
        float min = mPreset.ParamMin * 0.1f;
        float max = mPreset.ParamMax * 0.1f;
        float vitesse = 0;
        if (vitesseEffets >= 0)
        {
             vitesse = vitesseEffets / 10000.0f;
        }
        else
        {
            float maxDmx = projecteur.listeChannel[indexChannel].getValeurMax(mPreset);
            float minDmx = projecteur.listeChannel[indexChannel].getValeurMin(mPreset);
            // The DMX value is first normalised to 0–255 against the channel's range for this
            // preset, then scaled back to 0–1 and mapped into min to max.
            float valDMX = ((255.0f) * (valeurDmx - minDmx) / (maxDmx - minDmx));

            vitesse = valDMX/255.0f * (max - min) + min;
        }

        if (mPreset.effectRot ==0)
        {
            sensRot = 1;
        }
        if (mPreset.effectRot == 1)
        {
            sensRot = -1;
        }
        // Mode 2 reverses direction only at the bounds 0 and 2π, so the value sweeps back and
        // forth. sensRot keeps its last sign between frames.
        if (mPreset.effectRot == 2)
        {
            if (RotationGobo1Speed <= 0.0f)
            {
                sensRot = 1;
            }

            if(RotationGobo1Speed >= 2 * Mathf.PI)
            {
                sensRot = -1;
            }
        }


        // vitesse counts full turns per second, so the value grows by 2π per turn.
        RotationGobo1Speed += 2 * Mathf.PI * vitesse * Time.deltaTime*sensRot;

        effetForLight.RotationRoue(numRoue, RotationGobo1Speed);
    }


    public void indexation()
    {
        float maxDmx = projecteur.listeChannel[indexChannel].getValeurMax(mPreset);
        float minDmx = projecteur.listeChannel[indexChannel].getValeurMin(mPreset);
        float valDMX = ((255.0f) * (valeurDmx - minDmx) / (maxDmx - minDmx));

        // The DMX fraction scales ParamMax minus ParamMin, taken as degrees, and the result is
        // converted to radians. Example: DMX range 0–255, ParamMin 0, ParamMax 360 and value 51
        // give valDMX 51, an angle of 72 degrees and 0.4π.
        float offset = (mPreset.ParamMax - mPreset.ParamMin) / 255.0f;
        float angle = offset * valDMX;

        RotationGobo1Speed = (angle) * Mathf.PI / 180;
        effetForLight.RotationRoue(numRoue, RotationGobo1Speed);
    }

    float getValeur( int valDmx)
    {
        if (mPreset != null)
        {
            // An empty DMX range returns 0 instead of dividing by zero.
            if (mPreset.valeurMax != mPreset.valeurMin)
            {
                float min = mPreset.ParamMin * 0.1f;
                float max = mPreset.ParamMax * 0.1f;
                float vitesse = (valDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (max - min) + min;

                return vitesse;
            }
        }
        return 0;
    }

    public void Shake()
    {
        float vitesse = 0;
        if (vitesseEffets >= 0)
        {
            vitesse = vitesseEffets / 10000.0f;
        }
        else
        {
            vitesse = getValeur(valeurDmx);
        }
        // decal moves by vitesse per second and bounces between -0.25 and 0.25. It is clamped at
        // each end while the sign flips.
        decal += Time.deltaTime * vitesse * sens;

        if (decal > 0.25f)
        {
            decal = 0.25f;
            sens = -1;
        }

        if (decal < -0.25f)
        {
            decal = -0.25f;
            sens = 1;
        }
        effetForLight.Shake(numRoue, decal);
    }

    public void ReInitShake()
    {
        decal = 0;
        effetForLight.Shake(numRoue,0);
    }

    public void DefilementAllerRetour()
    {
        float min = mPreset.ParamMin * 0.1f;
        float max = mPreset.ParamMax * 0.1f;
       
        float vitesse = 0;
        if (vitesseEffets >= 0)
        {
            vitesse = vitesseEffets / 10000.0f;
        }
        else
        {
            vitesse = (valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (max - min) + min;
        }
        
        tps += Time.deltaTime * vitesse;
        if (tps > 1.0f / listeGobos.Count)
        {
            tps = 0;

            // At each end the index is clamped and direction flips, so the end gobo is shown for
            // two steps in a row. Starting from 0 with 3 gobos, the sequence is 1, 2, 2, 1, 0, 0,
            // 1.
            index = index + direction;
            if (index < 0)
            {
                index = 0;
                direction = 1;
            }
            if (index >= listeGobos.Count)
            {
                index = listeGobos.Count - 1;
                direction = -1;
            }
            effetForLight.ModifierGobos(numRoue, listeGobos[index]);
        }
    }
}

/*
 * Rotates a gobo wheel's image through an effect component on the same GameObject, either
 * continuously or to a fixed angle. An LP_PR_GOBO_ROT preset with a target turns on actif, so
 * Update calls tourner each frame, while an LP_PR_GOBO_INDEX preset sets one angle through
 * indexation. Both paths end in Rotationner, which sends the angle to the first or second wheel
 * according to nomParam. activerKeyWord switches the ROUE1_ROTATE or ROUE2_ROTATE shader keyword
 * chosen by numRoue. ModifierTarget can change nomParam and numRoue from the target channel's
 * RoueGobos, so Modifier calls it before setting the keyword.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotationGobos : Effets {
    
   /// <summary>
   /// Holds the accumulated rotation angle in radians rather than a speed, and is sent as is to
   /// Rotationner.
   /// </summary>
   public float RotationGobo1Speed;
   public float valeurCurrent;

   public int numRoue;

    public bool actif;

    PresetData mPreset;

    int valeurDmx;

    /// <summary>
    /// Component that applies the angle and owns the material whose keywords are toggled; Start
    /// creates one when the GameObject has none.
    /// </summary>
    public effect effetForLight;

    float sens = 1;

    /// <summary>
    /// Selects the wheel in Rotationner: any value other than _RotationGobo1Speed goes to wheel 2.
    /// </summary>
    string nomParam = "_RotationGobo1Speed";

    public int indexLight = -1;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "RotationGobos";
    }


    void Start()
    {
       

        // numRoue 1 means the second wheel; for any other value Start keeps the default name.
        if (numRoue == 1)
        {
            nomParam = "_RotationGobo2Speed";
        }

        
        
        if (projecteur.listeChannel[indexChannel].listeIndexBeam.Count > 0)
        {
            indexLight = projecteur.listeChannel[indexChannel].listeIndexBeam[0];
           

        }

        if (effetForLight == null)
        {
            effetForLight = gameObject.GetComponent<effect>();
            if (effetForLight == null)
            {
                effetForLight = gameObject.AddComponent<effect>();
                // Init runs only for a component added here; an existing effect is used as it is.
                effetForLight.Init(projecteur.mLight, projecteur.typeproj, 1, 1, projecteur.GetLight2(), indexLight);
            }
        }

    }


    /// <summary>
    /// Converts a 1-based wheel number to numRoue 0 or 1 together with its parameter name. Any
    /// other number leaves both unchanged.
    /// </summary>
    public void indiceRoue(int num)
    {
        if(num==1)
        {
            numRoue = 0;
            nomParam = "_RotationGobo1Speed";
        }

        if (num == 2)
        {
            numRoue = 1;
            nomParam = "_RotationGobo2Speed";
        }

    }
    /// <summary>
    /// Copies nomParam and numRoue from the first LP_PR_GOBO preset of the target channel. An
    /// out-of-range target only logs.
    /// </summary>
    void ModifierTarget()
    {
        if (mPreset.Target >= 0 && mPreset.Target < projecteur.listeChannel.Count)
        {
            ChannelData c = projecteur.listeChannel[mPreset.Target];

            foreach (PresetData p in c.listePreset)
            {
                if (p.type == lpPresetType.LP_PR_GOBO)
                {
                    nomParam = (p.effets as RoueGobos).nomParam;
                    numRoue = (p.effets as RoueGobos).numRoue;
                    return;
                }
            }
        }else
        {
            Debug.Log("Error  mPreset target : " + mPreset.Target);
        }
        
    }

    public override void  Modifier( PresetData preset, int adresse, List<int> listeBeam)
    {
        Modifier(preset, adresse);
    }

    public override void Modifier(PresetData preset,int adresse)
    {
        if (adresse == -1)
        {
            actif = false;
            activerKeyWord(actif);
            return;
        }

        if (preset != null)
        {
            mPreset = preset;
            valeurDmx = adresse;
            if (mPreset.type == lpPresetType.LP_PR_GOBO_ROT && mPreset.Target != -1)
            {
                ModifierTarget();
                actif = true;
                activerKeyWord(actif);
            }
            if (mPreset.type == lpPresetType.LP_PR_GOBO_INDEX)
            {
                if(mPreset.Target != -1)
                {
                    ModifierTarget();
                }
                indexation();
                // Indexing keeps the keyword on for the fixed angle but leaves actif false, so
                // Update does not turn the wheel further.
                actif = false;
                activerKeyWord(true);

            }
        }else
        {
            actif = false;
            activerKeyWord(actif);
        }
    }



    public void Update()
    {

        if (actif)
        {
            tourner();
        }
    }


    public void tourner()
    {
        
        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;
        // The DMX value is mapped onto [ParamMin, ParamMax]/10 as turns per second, and the angle
        // grows by 2π·alpha·dt. So alpha 0.5 gives π radians per second and one full turn every 2
        // s.
        float alpha = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin;

        // Below 0.001, rotation stops from the next Update on, though this frame's step is still
        // applied.
        if (alpha< 0.001f)
        {
            actif = false;
        }

        if(mPreset.nType ==0)
        {
            sens = 1;
        }
        if (mPreset.nType == 1)
        {
            sens = -1;
        }
        // Mode 2 swings between 0 and 2π. The bounds are checked before the step, so the angle can
        // pass a bound by one frame's increment.
        if (mPreset.nType == 2)
        {
            if(RotationGobo1Speed <= 0)
            {
                sens = 1;
            }
            if(RotationGobo1Speed>= Mathf.PI *2)
            {
                sens = -1;
            }
        }
        
        
        RotationGobo1Speed += Mathf.PI * 2 * alpha * Time.deltaTime * sens;
        Rotationner();

        
        
    }

    public void indexation()
    {
        // Maps the DMX range onto 0–360 degrees and then converts to radians. With a range of
        // 0..255 and value 64, the result is 360/255·64 ≈ 90.4°, or about 1.58 rad.
        float index = (360f / (mPreset.valeurMax - mPreset.valeurMin))* (valeurDmx - mPreset.valeurMin);

        RotationGobo1Speed = (index * Mathf.PI)/180;

        Rotationner();
        
    }

    public void Rotationner()
    {
        if (nomParam == "_RotationGobo1Speed")
        {
            effetForLight.RotationRoue1(RotationGobo1Speed);

        }
        else
        {
            effetForLight.RotationRoue2(RotationGobo1Speed);

        }

        
    }

    /// <summary>
    /// Enables or disables only the keyword of the wheel selected by numRoue, checking its current
    /// state first.
    /// </summary>
    public void activerKeyWord(bool b)
    {

        if (b)
        {
            if(numRoue ==0)
            {
                if (!effetForLight.mat.IsKeywordEnabled("ROUE1_ROTATE"))
                {
                    effetForLight.mat.EnableKeyword("ROUE1_ROTATE");
                }
            }else
            {
                if (!effetForLight.mat.IsKeywordEnabled("ROUE2_ROTATE"))
                {
                    effetForLight.mat.EnableKeyword("ROUE2_ROTATE");
                }
            }

        }
        else
        {
            if (numRoue == 0)
            {
                if (effetForLight.mat.IsKeywordEnabled("ROUE1_ROTATE"))
                {
                    effetForLight.mat.DisableKeyword("ROUE1_ROTATE");
                }
            }else
            {
                if (effetForLight.mat.IsKeywordEnabled("ROUE2_ROTATE"))
                {
                    effetForLight.mat.DisableKeyword("ROUE2_ROTATE");
                }
            }

        }
    }
}

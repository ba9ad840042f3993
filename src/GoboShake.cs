/*
 * Makes a gobo wobble: a positive shake value starts an oscillation that Update advances each
 * frame and hands to an effect component through Shake1 or Shake2, depending on the parameter
 * name. Start picks the wheel's parameter, zeroes it on the projection material and makes sure an
 * effect component exists. A preset with a Target takes its parameter name from the gobo preset on
 * that channel. A value of -1, or a value that maps to zero or less, stops the shake and zeroes
 * the parameter on the projection and volumetric materials.
 */
using UnityEngine;

public class GoboShake : Effets
{
    public float vitesse;
    float sens = 1;
    PresetData mPreset;
    float valeurCurrent;
    public float shaker;

    float decal;

    public int numRoue;

    bool bShake = false;
    /// <summary>
    /// Material parameter for the shaken wheel; ModifierShake calls Shake1 when it is _Shake and
    /// Shake2 for any other name.
    /// </summary>
    string nomParam = "_Shake";
    public effect effetForLight;
    public int indexLight = -1;
    public override void Awake()
    {
        base.Awake();
        nameEffets = "GoboShake";
    }

	void  Start ()
	{
        if (numRoue == 1)
        {
            nomParam = "_Shake2";
        }

        if (projecteur.listeChannel[indexChannel].listeIndexBeam.Count > 0)
        {
            indexLight = projecteur.listeChannel[indexChannel].listeIndexBeam[0];
        }

        if (projecteur.ListeProj.Count > 0)
        {
            // Keeps the material's starting shake in shaker before clearing it, so the gobo starts
            // still.
            shaker = projecteur.ListeProj[0].material.GetFloat(nomParam);
            projecteur.ListeProj[0].material.SetFloat(nomParam, 0);
        }
       
        if (effetForLight == null)
        {
            // Reuses an effect component already on the object; a new one is created and
            // initialised only when none is found.
            effetForLight = gameObject.GetComponent<effect>();
            if (effetForLight == null)
            {
                effetForLight = gameObject.AddComponent<effect>();
                effetForLight.Init(projecteur.mLight, projecteur.typeproj, 1, 1, projecteur.GetLight2(),indexLight);
            }
        }
	}


    public void Update()
    {
      

        if (bShake)
        {          
                Shake();         
        }
        
    }
    /// <summary>
    /// Takes the shake parameter name from the first gobo preset found on the target channel.
    /// </summary>
    void ModifierTarget()
    {
        ChannelData ch = projecteur.listeChannel[mPreset.Target];
        foreach (PresetData prest in ch.listePreset)
        {
            if (prest.type == lpPresetType.LP_PR_GOBO)
            {
                RoueGobos r = prest.effets as RoueGobos;
                nomParam = r.nomParamShake;

                 break;
            }
          
        }
    }

    public override void Modifier(PresetData preset, int adresse, System.Collections.Generic.List<int> listeBeam)
    {
        Modifier(preset, adresse);
    
    }
    public override void Modifier(PresetData preset, int adresse)
    {
        mPreset = preset;
        if (mPreset.Target != -1)
        {
                ModifierTarget();
        }
        
        if (adresse == -1)
        {
            bShake = false;
            decal = 0;
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetFloat(nomParam, 0);
            }
            if (projecteur.listeMatVolumetric.Count > 0)
            {
                foreach (Material m in projecteur.listeMatVolumetric)
                {
                    m.SetFloat(nomParam, 0);
                }
            }
            return;
        }


        valeurCurrent = getValeur(adresse);
        if (valeurCurrent > 0)
        {
            bShake = true;
            return;
        }

        bShake = false;
        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetFloat(nomParam, 0);
        }
        if (projecteur.listeMatVolumetric.Count > 0)
        {
            foreach (Material m in projecteur.listeMatVolumetric)
            {
                m.SetFloat(nomParam, 0);
            }
        }
    }

    /// <summary>
    /// Unlike Dimmer's version, the result is not divided by 100; Shake uses it directly as a
    /// speed.
    /// </summary>
    private float getValeur(int valeurDmx)
    {
        if (mPreset != null)
        {
            float result = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
            return result;
        }
        
        return valeurDmx / 255f;
    }

    /// <summary>
    /// decal moves at valeurCurrent units per second and turns around once past ±0.25, e.g. a value
    /// of 2 crosses from 0.25 to -0.25 in 0.25 s; the value passed on is a tenth of decal.
    /// </summary>
    public void Shake()
    {
        decal += Time.deltaTime * valeurCurrent * sens;
        if (decal > 0.25f)
        {
            sens = -1;
        }
        if (decal < -0.25f)
        {
            sens = 1;
        }

        ModifierShake(nomParam, decal*0.1f);
    }

    void ModifierShake(string nomP, float val)
    {
        if (nomP == "_Shake")
        {
            effetForLight.Shake1(val);
        }
        else
        {
            effetForLight.Shake2(val);
        }
    }
}

/*
 * Sets a fixture's iris opening through a shared effect component, either from a fixed preset or
 * from a pulse that Update advances every frame. Each value goes to effetForLight.iris and is
 * applied with ModifierIris; -1 opens the iris fully.
 */
using UnityEngine;

public class Iris : Effets
{
    PresetData mPreset;
    int valeurCourante = 0;

    public float temps;
    public bool ModePulse = false;
    public effect effetForLight;
    public float iris = 1;
    float sens = 1;
    public int indexLight = -1;
    public override void Awake()
    {
        base.Awake();
        nameEffets = "Iris";
    }

	void  Start ()
	{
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
                effetForLight.Init(projecteur.mLight, projecteur.typeproj, 1, 1, projecteur.GetLight2(), indexLight);
            }
            // Runs only when the component was looked up here, so with an effect assigned in the
            // scene, iris keeps its default of 1.
            iris = effetForLight.iris;
        }
        
	}

    public override void Modifier(PresetData preset, int adresse, System.Collections.Generic.List<int> listeBeam)
    {
        Modifier(preset, adresse);
    }
    public override void Modifier(PresetData preset, int adresse)
    {
        mPreset = preset;
        valeurCourante = adresse;
        if (adresse == -1)
        {
            ModePulse = false;
            effetForLight.iris = 1;
            effetForLight.ModifierIris();
            return;
        }
        if (mPreset != null)
        {
            if (mPreset.type == lpPresetType.LP_PR_IRIS)
            {
                ModePulse = false;
                // Percentage to fraction: ParamMin 0, ParamMax 100 and a mid-range value give
                // ≈0.5.
                iris =getValeur(adresse)*0.01f;
                effetForLight.iris = iris;
                effetForLight.ModifierIris();
            }
            if (mPreset.type == lpPresetType.LP_PR_IRIS_PULSE)
            {
                ModePulse = true;
            }
        }
        
    }

    private float getValeur(int valeurDmx)
    {
        if (mPreset != null)
        {
            float result = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
            return result;
        }
        return valeurDmx / 255f;
    }

    public void Update()
    {
        if (ModePulse)
        {
            Pulse();
        }

    }

    /// <summary>
    /// Same speed mapping as Dimmer.Pulse: temps changes by vitesse per second between 0 and 1, and
    /// the output is inverted, so temps 0 is fully open and temps 1 is closed.
    /// </summary>
    void Pulse()
    {


        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;
        float vitesse = ((float)(valeurCourante - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin;
        temps += Time.deltaTime * sens * vitesse;
        float val = temps;
        // nType 0 reverses at the top and then restarts from 1 each time it reaches 0; nType 1
        // restarts at 0 from the top; nType 2 bounces. On restart frames val is forced to 1, which
        // gives iris 0 for that frame.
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
                val = 1;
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
                temps = 1;
                val = 1;
            }
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = 1;
                val = 1;
            }
            if (mPreset.nType == 2)
            {
                sens = 1;
            }
        }
        iris =Mathf.Abs( val-1);
        effetForLight.iris =iris;
        effetForLight.ModifierIris();
    }
}

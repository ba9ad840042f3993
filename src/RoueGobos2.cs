/*
 * Drives the second gobo wheel through dedicated effect calls (ModifierGobos2, RotationRoue2,
 * Shake2). It picks a fixed gobo, an indexed angle, rotation, shake or scrolling from the preset
 * passed to Modifier. Update reads the stored preset's nFunction directly each frame rather than a
 * saved mode. Scrolling speed here is a period in seconds taken from LevelMin and LevelMax.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoueGobos2 : Effets
{
    public List<Texture2D> listeGobos;
    public List<Texture2D> listeGobosFlou;
    PresetData mPreset;
    int valeurDmx;
    public float tps;
    int index;
    public int numRoue;
    public bool modeDefilement;
    public int modeFunction;
    public float RotationGobo2Speed;
    float decal;
    public effect effetForLight;

    string nomParam = "_RotationGobo2Speed";
    string nomParamShake = "_Shake";
    float sens = 1;

    string ProjRoue = "_ShadowTex2";

    public override void Awake()
    {
        base.Awake();

        listeGobos = new List<Texture2D>();
        listeGobosFlou = new List<Texture2D>();
    }

    void Start()
    {
        if (effetForLight == null)
        {
            effetForLight = gameObject.GetComponent<effect>();
            if (effetForLight == null)
            {
                effetForLight = gameObject.AddComponent<effect>();
                // A newly added effect is initialised with no second light and light index -1.
                effetForLight.Init(projecteur.mLight, projecteur.typeproj, 1, 1, null, -1);
            }
        }
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        mPreset = preset;
        valeurDmx = adresse;

        if (mPreset.type == lpPresetType.LP_PR_GOBO)
        {
            modeDefilement = false;

            // Functions 0, 1 and 3 show the gobo named by the preset, and 2 sets an indexed angle;
            // rotation and shake then run from Update.
            if (mPreset.nFunction == 0)
            {
                changeGobos();
            }
            else
            {
                if (mPreset.nFunction == 1)
                {
                    changeGobos();
                }
                if (mPreset.nFunction == 2)
                {
                    indexation();
                }
                if (mPreset.nFunction == 3)
                {
                    changeGobos();
                }
            }
        }
        if (mPreset.type == lpPresetType.LP_PR_GOBO_WHEEL_ROT)
        {
            // Writes 0 and 5 into the preset object itself, so scrolling maps DMX onto a step
            // period of 0 to 5 seconds.
            mPreset.LevelMin = 0;
            mPreset.LevelMax = 5;
            modeDefilement = true;
        }
    }

    public void Update()
    {
        if (modeDefilement)
        {
            Defilement();
        }

        // Rotation and shake follow the nFunction of the last preset applied, whatever its type.
        if (mPreset != null)
        {
            if (mPreset.nFunction == 1)
            {
                tourner();
            }

            if (mPreset.nFunction == 3)
            {
                Shake();
            }
        }
    }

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
        // Falls back to the first gobo when no texture name appears in the preset's icone.
        return 0;
    }

    public void changeGobos()
    {
        int indexGobo = getIndex();
        effetForLight.ModifierGobos2(listeGobos[indexGobo]);
    }

    public void Defilement()
    {
        if (mPreset != null)
        {
            // nType 0 scrolls forward; every other value scrolls backward.
            if (mPreset.nType == 0)
            {
                DefilementPositif();
            }
            else
            {
                DefilementNegatif();
            }
        }
    }

    void DefilementPositif()
    {
        // Here vitesse is the number of seconds between steps, so a higher DMX value scrolls
        // slower. With valeurMin 0, valeurMax 255 and levels 0 to 5, DMX 51 gives 1 second per
        // gobo.
        float vitesse = (valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (mPreset.LevelMax - mPreset.LevelMin) + mPreset.LevelMin;

        tps += Time.deltaTime;
        if (tps > vitesse)
        {
            tps = 0;

            index = (index + 1) % listeGobos.Count;
            effetForLight.ModifierGobos2(listeGobos[index]);
        }
    }

    void DefilementNegatif()
    {
        float vitesse = (valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (mPreset.LevelMax - mPreset.LevelMin) + mPreset.LevelMin;

        tps += Time.deltaTime;
        if (tps > vitesse)
        {
            tps = 0;
            index = index - 1;
            if (index < 0)
            {
                index = listeGobos.Count - 1;
            }
            effetForLight.ModifierGobos2(listeGobos[index]);
        }
    }

    public void tourner()
    {
        float min = mPreset.ParamMin * 0.1f;
        float max = mPreset.ParamMax * 0.1f;
        float vitesse = (valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (max - min) + min;

        {
            
            float sens = 1;
            // nType 1 turns the wheel backward. This local sens hides the field that Shake uses.
            if (mPreset.nType == 1)
            {
                sens = -1;
            }

            RotationGobo2Speed += 2 * Mathf.PI * vitesse * Time.deltaTime * sens;
            effetForLight.RotationRoue2(RotationGobo2Speed);
        }
    }


    public void indexation()
    {
        // Maps the preset's DMX range onto a full turn: valeurMin 0, valeurMax 255 and DMX 51 give
        // 72 degrees, stored as 0.4π.
        float angle = (360.0f / (mPreset.valeurMax - mPreset.valeurMin)) * (valeurDmx - mPreset.valeurMin);
        RotationGobo2Speed = (angle) * Mathf.PI / 180;
        effetForLight.RotationRoue2(RotationGobo2Speed);
    }

    float getValeur(int valDmx)
    {
        if (mPreset != null)
        {
            float min = mPreset.ParamMin * 0.1f;
            float max = mPreset.ParamMax * 0.1f;
            float vitesse = (valDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (max - min) + min;

            return vitesse;
        }
        return 0;
    }

    public void Shake()
    {
        // The sign flips once decal passes ±0.25, but the value is not clamped, so it can
        // overshoot by one frame's step.
        decal += Time.deltaTime* getValeur(valeurDmx) * sens;

        if (decal > 0.25f)
        {
            sens = -1;
        }

        if (decal < -0.25f)
        {
            sens = 1;
        }
        effetForLight.Shake2(decal);
    }
}

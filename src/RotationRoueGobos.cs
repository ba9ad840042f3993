/*
 * Steps a gobo wheel from one gobo to the next over time, but only while ModeManager is in
 * simulator mode. Modifier stores the preset and value and looks up the RoueGobos of the target
 * channel, or of this channel, on every call. It turns modeDefilement on only for
 * LP_PR_GOBO_WHEEL_ROT presets. Update then calls Defilement, which dispatches on nType to
 * forward, backward or back-and-forth stepping. Each step changes the wheel's tps and index, then
 * ModifierGobos sends the current gobo to the first or second wheel of the effect component.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotationRoueGobos : Effets {


    public bool modeDefilement;

   


    PresetData mPreset;

    int valeurDmx;

    public RoueGobos roueGobo;

    public effect effetForLight;

    public int indexRoue;

    /// <summary>
    /// Step for back-and-forth mode, +1 or -1. It is kept between frames and flipped at either end
    /// of the list.
    /// </summary>
    float direction=1;

    public int indexLight = -1;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "RotationRoueGobos";
    }

    void Start()
    {
        modeDefilement = false;

        if (projecteur.listeChannel[indexChannel].listeIndexBeam.Count > 0)
        {
            indexLight = projecteur.listeChannel[indexChannel].listeIndexBeam[0];


        }


        // An existing effect component is reused; only one added here is initialised with the
        // fixture's lights.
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


    /// <summary>
    /// Finds the first LP_PR_GOBO preset of the target channel, or of this channel when Target is
    /// -1 or too large. If none is found, roueGobo is left unchanged.
    /// </summary>
    void ModifierTarget()
    {
        if (mPreset.Target != -1 && mPreset.Target < projecteur.listeChannel.Count)
        {
            ChannelData c = projecteur.listeChannel[mPreset.Target];

            foreach (PresetData p in c.listePreset )
            {
                if (p.type == lpPresetType.LP_PR_GOBO)
                {
                    roueGobo = p.effets as RoueGobos;
                    LastTarget = mPreset.Target;
                    return;
                }
            }
        }else
        {
            foreach (PresetData p in projecteur.listeChannel[indexChannel].listePreset)
            {
                if (p.type == lpPresetType.LP_PR_GOBO)
                {
                    roueGobo = p.effets as RoueGobos;
                    return;
                }
            }
        }
    }

    public override void Modifier(PresetData preset, int adresse, List<int> listeBeam)
    {
        Modifier(preset, adresse);
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        mPreset = preset;
        valeurDmx = adresse;



        // -1 releases the channel: scrolling stops and LastTarget is cleared.
        if (valeurDmx == -1)
        {
            LastTarget = -1;
            modeDefilement = false;
            return;
        }

        if (mPreset)
        {
            // Unlike the colour scroll, the wheel is looked up again on every call. LastTarget is
            // then set to the target whichever branch ModifierTarget took.
            ModifierTarget();
            LastTarget = mPreset.Target;
            if (mPreset.type == lpPresetType.LP_PR_GOBO_WHEEL_ROT)
            {
                modeDefilement = true;


            }else
            {
                modeDefilement = false;
            }
           
        }
    }



    void Update()
    {
        // Outside simulator mode, Update does nothing even when modeDefilement is set.
        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR)
        {
            if (modeDefilement)
            {
                Defilement();
            }
        }


    }



    public void Defilement()
    {

        if (mPreset != null)
        {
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
        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;
        float alpha = 0;

        if(vitesseEffets >=0 )
        {
            alpha = (vitesseEffets / 10000);
        }else
        {
            alpha = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin;

        }

        if ((roueGobo != null))
        {
            
            // tps accumulates alpha·dt, and the gobo changes when tps passes 1/Count. So each gobo
            // lasts 1/(alpha·Count) seconds and the full wheel takes 1/alpha. With 5 gobos and
            // alpha 0.5, the threshold is 0.2 and each gobo shows for 0.4 s.
            roueGobo.tps += Time.deltaTime * alpha;

            if (roueGobo.tps > 1f / roueGobo.listeGobos.Count)
            {
                // tps is reset to 0, dropping the overshoot, and the modulo wraps from the last
                // gobo to the first.
                roueGobo.tps = 0;
                roueGobo.index = (roueGobo.index + 1) % roueGobo.listeGobos.Count;
                ModifierGobos();

            }

           
        }

    }
    void DefilementNegatif()
    {

        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;
        float alpha = 0;
        if(vitesseEffets >=0)
        {
            alpha = (vitesseEffets/10000);
        }else
        {
             alpha = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin;
        }
       


        if ((roueGobo != null))
        {
            roueGobo.tps += Time.deltaTime * alpha;

            if (roueGobo.tps > 1f / roueGobo.listeGobos.Count)
            {
                roueGobo.tps = 0;
                roueGobo.index--;

                // Wraps from the first gobo to the last, so index 0 of 5 becomes 4.
                if(roueGobo.index<0)
                {
                    roueGobo.index = roueGobo.listeGobos.Count -1;
                }
                ModifierGobos();

            }
        }



    }

    public void DefilementAllerRetour()
    {
        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;

        float alpha = 0;

        if(vitesseEffets >=0)
        {
            alpha = (vitesseEffets / 10000);
        }else
        {
            alpha = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin;
        }
        




        if ((roueGobo != null))
        {
            roueGobo.tps += Time.deltaTime * alpha;

            if (roueGobo.tps > 1f / roueGobo.listeGobos.Count)
            {
                roueGobo.tps = 0;
                // direction is applied first and then flipped when index lands on either end. With
                // 3 gobos starting at 0 and direction 1, the sequence is 1, 2 (turn), 1, 0 (turn),
                // 1.
                roueGobo.index = (int)(roueGobo.index + direction);

                if(roueGobo.index == 0)
                {
                    direction = 1;
                }
                if (roueGobo.index == roueGobo.listeGobos.Count-1)
                {
                    direction = -1;
                }
                ModifierGobos();

            }
        }

    }


    /// <summary>
    /// numRoue 0 sends the gobo to the first wheel and any other value to the second; index must
    /// lie within listeGobos.
    /// </summary>
    public void ModifierGobos()
    {
        if (roueGobo.numRoue == 0)
        {
            effetForLight.ModifierGobos1(roueGobo.listeGobos[roueGobo.index]);
        }
        else
        {
            effetForLight.ModifierGobos2(roueGobo.listeGobos[roueGobo.index]);
        }

    }


}

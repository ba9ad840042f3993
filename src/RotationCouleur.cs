/*
 * Animates a colour wheel over time for one fixture. Modifier stores the preset and DMX value and,
 * for an LP_PR_COLOR_ROT preset, finds the RoueCouleur to drive and turns on ModeDefilement.
 * Update then calls Defilement every frame, which picks forward, backward or back-and-forth
 * stepping from the preset's nType. Each step moves the wheel's own progression, index and
 * ColorSpeed fields, so the state lives in the RoueCouleur rather than here. The variants with a 2
 * suffix switch colour through RoueCouleur.ChangeCouleur, while the others write _Color, _Color2
 * and _ColorSpeed into the fixture's materials for shader blending.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotationCouleur : Effets {

    /// <summary>
    /// Last preset passed to Modifier; the stepping methods read it every frame for nType, the DMX
    /// range and the speed parameters.
    /// </summary>
    PresetData mPreset;
    /// <summary>
    /// Raw DMX value from Modifier, where -1 means the channel was released.
    /// </summary>
    int valeurDmx;


    /// <summary>
    /// Wheel whose progression and index this effect advances. It stays null until ModifierTarget
    /// finds an LP_PR_COLOR preset, and every stepping method does nothing while it is null.
    /// </summary>
    public RoueCouleur roueColor;

    /// <summary>
    /// Set only by Modifier; while true, Update steps the wheel each frame.
    /// </summary>
    public bool ModeDefilement;

    /// <summary>
    /// Direction for the back-and-forth mode: +1 walks up the colour list and -1 walks down. It is
    /// flipped at either end and kept between frames.
    /// </summary>
    public float sens=1;

    public int indexLight=-1;

    public override void Awake()
    {
        nameEffets = "RotationCouleur";
        base.Awake();
    }

    void Start()
    {
        
        // Start runs after Awake, so projecteur and indexChannel from the base class are expected
        // to be set. Only the first beam of the channel is kept, and indexLight stays -1 when the
        // channel lists none.
        if(projecteur.listeChannel[indexChannel].listeIndexBeam.Count>0)
        {
            indexLight = projecteur.listeChannel[indexChannel].listeIndexBeam[0];


        }

    }

    /// <summary>
    /// Takes roueColor from the first LP_PR_COLOR preset of the target channel when Target is in
    /// range, or else from this effect's own channel. If no such preset exists, roueColor keeps its
    /// previous value. Only the target branch records LastTarget, which lets Modifier skip this
    /// search while the same target stays selected.
    /// </summary>
    void ModifierTarget()
    {
        Debug.Log(" ModifierTarget " );
        if (mPreset.Target != -1 && mPreset.Target < projecteur.listeChannel.Count)
        {
            ChannelData c = projecteur.listeChannel[mPreset.Target];
            Debug.Log(" target couleur :" + mPreset.Target);
            foreach (PresetData p in c.listePreset)
            {
                Debug.Log(" target preset");
                if (p.type == lpPresetType.LP_PR_COLOR)
                {
                    roueColor = p.effets as RoueCouleur;
                    LastTarget = mPreset.Target;
                    return;
                }
            }
        }else
        {
            foreach (PresetData p in projecteur.listeChannel[indexChannel].listePreset)
            {
                if(p.type == lpPresetType.LP_PR_COLOR)
                {
                    roueColor = p.effets as RoueCouleur;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The beam list is ignored, so both overloads behave the same.
    /// </summary>
    public override void Modifier(PresetData preset, int adresse, List<int> listeBeam)
    {
        Modifier(preset, adresse);
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        // Preset and value are stored before the release check, so a release still leaves mPreset
        // set to whatever was passed.
        mPreset = preset;
        valeurDmx = adresse;
       


        // A value of -1 stops scrolling and clears LastTarget, so the next rotation preset
        // searches for its wheel again.
        if (adresse == -1)
        {
            LastTarget = -1;
            ModeDefilement = false;
            return;
        }

        // A non-null preset of any other type leaves ModeDefilement as it was.
        if (mPreset != null)
        {
            if (mPreset.type == lpPresetType.LP_PR_COLOR_ROT)
            {
                // The wheel is searched again only when the target channel changes; repeated calls
                // with the same target reuse roueColor.
                if (LastTarget != mPreset.Target)
                {
                    ModifierTarget();
                }
                ModeDefilement = true;
            }
           
        }else
        {
            ModeDefilement = false;
        }

        

       

      
    }


    public void Update()
    {
        if(ModeDefilement)
        {

            Defilement();
        }
    }

    

    public void Defilement()
    {
        
        // nType 0 steps forward, 1 backward and 2 back and forth; any other value does nothing.
        if (mPreset != null)
        {
            if (mPreset.nType == 0)
            {
                DefilementPositif2();
            }
            if (mPreset.nType == 1)
            {
                DefilementNegatif2();
            }
            if (mPreset.nType == 2)
            {
                DefilementAllerRetour2();
            }
        }
    }


   

    void DefilementPositif2()
    {
        // Preset parameters are stored ten times larger than the speed range they describe, so 10
        // and 50 give a range of 1 to 5.
        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;

        float alpha = 0;

        // A non-negative vitesseEffets overrides the DMX mapping. Otherwise the DMX value is
        // mapped linearly from [valeurMin, valeurMax] onto [paramMin, paramMax]. With a range of
        // 0..255, paramMin 1, paramMax 5 and valeurDmx 128, alpha = 128/255 * 4 + 1 ≈ 3.0.
        if(vitesseEffets >= 0)
        {
            alpha = (vitesseEffets/10000);
        }else
        {
            alpha = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin;
        }
        if (roueColor)
        {
            // Scaling by the colour count makes alpha a rate in whole wheel turns per second. With
            // alpha 0.5 and 4 colours, progression grows by 2 per second, so each colour lasts 0.5
            // s and the wheel takes 2 s.
            roueColor.progression += Time.deltaTime * alpha * roueColor.listeCouleur.Count;

            if (roueColor.progression >= 1)
            {
                // Progression is reset to 0 rather than reduced by 1, so that frame's overshoot is
                // dropped. The modulo wraps index from the last colour back to 0.
                roueColor.progression = 0;
                roueColor.index = (roueColor.index + 1) % roueColor.listeCouleur.Count;
                roueColor.ChangeCouleur(roueColor.index);

            }
        }
    }
    void DefilementNegatif2()
    {
        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;

        float alpha = 0;
        if (vitesseEffets >= 0)
        {
            alpha = (vitesseEffets / 10000);
        }
        else
        {
            alpha = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin;
        }

        if (roueColor)
        {
            // Same rate as the forward case, but progression runs from 1 down to 0.
            roueColor.progression -= Time.deltaTime * alpha * roueColor.listeCouleur.Count;

            if (roueColor.progression <= 0)
            {
                // Restarting at 1 keeps each colour on screen as long as in forward mode. Index
                // wraps from 0 to the last colour, so with 3 colours 0 becomes 2.
                roueColor.progression = 1;
               
                roueColor.index = roueColor.index - 1;
                if(roueColor.index<0)
                {
                    roueColor.index = roueColor.listeCouleur.Count - 1;
                }
                roueColor.ChangeCouleur(roueColor.index);

            }
        }
    }

   
    void DefilementAllerRetour2()
    {
        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;
        float alpha = 0;
        if (vitesseEffets >= 0)
        {
            alpha = (vitesseEffets / 10000);
        }
        else
        {
            alpha = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin;
        }
        if (roueColor)
        {
            // sens signs the increment, so progression rises while walking up the list and falls
            // while walking down.
            roueColor.progression += Time.deltaTime * alpha* roueColor.listeCouleur.Count *sens ;

            if(sens>0)
            {
                if (roueColor.progression >= 1)
                {
                    roueColor.progression = 0;

                    roueColor.index = roueColor.index + 1;
                    // Reaching the last colour clamps index there and flips sens. The sens<0 block
                    // below then runs in the same frame with progression at 0, so it immediately
                    // sets progression to 1, applies that last colour and steps index down by one.
                    if (roueColor.index >= roueColor.listeCouleur.Count-1)
                    {
                        roueColor.index = roueColor.listeCouleur.Count-1;
                        sens = -1;
                    }

                }
                // True on the frame the step above reset progression, so the new colour is applied
                // once per step.
                if(roueColor.progression == 0)
                {
                    roueColor.ChangeCouleur(roueColor.index);
                }
                // ColorSpeed mirrors progression so other readers of the wheel see the position
                // inside the current colour.
                roueColor.ColorSpeed = roueColor.progression;
            }

            if(sens<0)
            {
                if (roueColor.progression <= 0)
                {
                    roueColor.progression = 1;
                    // The colour at the current index is applied before index is decremented, so
                    // on the way down the colour shown is the one index has just left. With 3
                    // colours after the turn-around, colour 1 is shown and index becomes 0, then
                    // colour 0 is shown and index becomes -1.
                    roueColor.ChangeCouleur(roueColor.index);

                    roueColor.index = roueColor.index - 1;
                    if (roueColor.index < 0)
                    {
                        // Falling below 0 restarts the forward walk at colour 0 with progression 0
                        // and applies colour 0 again.
                        sens = 1;
                        roueColor.index = 0;
                        roueColor.progression = 0;
                        roueColor.ChangeCouleur(roueColor.index);
                        
                    }

                }
                roueColor.ColorSpeed = roueColor.progression;

            }

        }
    }




    /// <summary>
    /// Forward scroll that drives shader blending instead of switching the light colour. _Color
    /// holds the current colour, _Color2 holds the next one, and _ColorSpeed holds the progress
    /// between them.
    /// </summary>
    void DefilementPositif()
    {
        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;

        float alpha = 0;

        if (vitesseEffets >= 0)
        {
            alpha = (vitesseEffets / 10000);
        }
        else
        {
            alpha = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin;
        }
        if (roueColor)
        {
            roueColor.progression += Time.deltaTime * alpha * roueColor.listeCouleur.Count;
            
            if (roueColor.progression >= 1)
            {
                roueColor.progression = 0;
                roueColor.index = (roueColor.index + 1) % roueColor.listeCouleur.Count;
                
            }
            // Also true before the first step when progression starts at 0, so the materials
            // receive their colour pair on the first frame.
            if (roueColor.progression == 0)
            {
                if (projecteur.listeMatVolumetric.Count > 0)
                {
                    foreach (Material m in projecteur.listeMatVolumetric)
                    {
                        m.SetColor("_Color", roueColor.listeCouleur[roueColor.index]);
                        // The modulo makes the last colour blend toward the first.
                        m.SetColor("_Color2", roueColor.listeCouleur[(roueColor.index + 1) % roueColor.listeCouleur.Count]);
                    }
                   
                }
              
                if (projecteur.ListeProj.Count > 0)
                {
                    projecteur.ListeProj[0].material.SetColor("_Color", roueColor.listeCouleur[roueColor.index]);
                    projecteur.ListeProj[0].material.SetColor("_Color2", roueColor.listeCouleur[(roueColor.index + 1) % roueColor.listeCouleur.Count]);
                }
            }

            // Written every frame so the shader receives a continuously changing position between
            // _Color and _Color2.
            roueColor.ColorSpeed = roueColor.progression;
            if(projecteur.listeMatVolumetric.Count > 0)
            {
                foreach (Material m in projecteur.listeMatVolumetric)
                {
                    m.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
                }
            }
          
            if(projecteur.ListeProj.Count>0)
            {
                // Only the first projector's material is updated.
                projecteur.ListeProj[0].material.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
            }



        }
    }
    void DefilementNegatif()
    {
        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;

        float alpha = 0;
        if (vitesseEffets >= 0)
        {
            alpha = (vitesseEffets / 10000);
        }
        else
        {
            alpha = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin;
        }

        if (roueColor)
        {
            roueColor.progression -= Time.deltaTime * alpha * roueColor.listeCouleur.Count;
            
            if (roueColor.progression <= 0)
            {
                // Progression restarts at 1 and falls to 0. During that time _Color2 holds the
                // outgoing colour and _Color holds the new, lower-index colour.
                roueColor.progression = 1;

                if (projecteur.ListeProj.Count > 0)
                {
                    // _Color2 receives the outgoing colour before index moves.
                    projecteur.ListeProj[0].material.SetColor("_Color2", roueColor.listeCouleur[roueColor.index]);
                }

                if (projecteur.listeMatVolumetric.Count > 0)
                {
                    foreach (Material m in projecteur.listeMatVolumetric)
                    {
                        m.SetColor("_Color2", roueColor.listeCouleur[roueColor.index]);
                    }

                      
                }
              
                // Index wraps from 0 to the last colour, so with 4 colours 0 becomes 3.
                roueColor.index = roueColor.index - 1;
                if(roueColor.index<0)
                {
                    roueColor.index = roueColor.listeCouleur.Count - 1;
                }
              
                if (projecteur.ListeProj.Count > 0)
                {
                    projecteur.ListeProj[0].material.SetColor("_Color", roueColor.listeCouleur[roueColor.index]);
                }

                if (projecteur.listeMatVolumetric.Count > 0)
                {
                    foreach(Material m  in projecteur.listeMatVolumetric)
                    {
                        m.SetColor("_Color", roueColor.listeCouleur[roueColor.index]);
                    }
                       
                }

            }

            roueColor.ColorSpeed = roueColor.progression;
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
            }
            if(projecteur.listeMatVolumetric.Count>0)
            {
                foreach(Material m in projecteur.listeMatVolumetric)
                {
                    m.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
                }
            }
               
        }
    }

    void DefilementAllerRetour()
    {
        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;
        float alpha= 0;
        if(vitesseEffets >=0)
        {
            alpha = (vitesseEffets / 10000);
        }else
        {
            alpha = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin;
        }
        if (roueColor)
        {
            // Back-and-forth version of the material-driven scroll. The forward half works like
            // DefilementPositif but clamps at the last colour, and the backward half works like
            // DefilementNegatif but turns around at 0 instead of wrapping.
            roueColor.progression += Time.deltaTime * alpha* roueColor.listeCouleur.Count *sens ;

            if(sens>0)
            {
                if (roueColor.progression >= 1)
                {
                    roueColor.progression = 0;

                    roueColor.index = roueColor.index + 1;
                    if (roueColor.index >= roueColor.listeCouleur.Count-1)
                    {
                        roueColor.index = roueColor.listeCouleur.Count-1;
                        sens = -1;
                    }

                }
                if(roueColor.progression == 0)
                {
                    if (projecteur.listeMatVolumetric.Count > 0)
                    {
                        foreach (Material m in projecteur.listeMatVolumetric)
                        {
                            m.SetColor("_Color", roueColor.listeCouleur[roueColor.index]);
                            m.SetColor("_Color2", roueColor.listeCouleur[(roueColor.index + 1) % roueColor.listeCouleur.Count]);
                        }


                    }

                    if (projecteur.ListeProj.Count > 0)
                    {
                        projecteur.ListeProj[0].material.SetColor("_Color", roueColor.listeCouleur[roueColor.index]);
                        projecteur.ListeProj[0].material.SetColor("_Color2", roueColor.listeCouleur[(roueColor.index + 1) % roueColor.listeCouleur.Count]);
                    }
                }
                roueColor.ColorSpeed = roueColor.progression;
                if (projecteur.listeMatVolumetric.Count > 0)
                {
                    foreach (Material m in projecteur.listeMatVolumetric)
                    {
                        m.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
                    }
                }

                if (projecteur.ListeProj.Count > 0)
                {
                    projecteur.ListeProj[0].material.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
                }

            }

            if(sens<0)
            {
                if (roueColor.progression <= 0)
                {
                    roueColor.progression = 1;
                    if (projecteur.ListeProj.Count > 0)
                    {
                        projecteur.ListeProj[0].material.SetColor("_Color2", roueColor.listeCouleur[roueColor.index]);
                    }
                    if (projecteur.listeMatVolumetric.Count > 0)
                    {
                        foreach (Material m in projecteur.listeMatVolumetric)
                        {
                            m.SetColor("_Color2", roueColor.listeCouleur[roueColor.index]);
                        }
                    }


                    // When index falls below 0, the walk turns around at colour 0 with progression
                    // 0. _Color2 is set to colour 1 (index + 1 modulo the count), so the next
                    // forward blend runs from colour 0 toward colour 1.
                    roueColor.index = roueColor.index - 1;
                    if (roueColor.index < 0)
                    {
                        sens = 1;
                        roueColor.index = 0;
                        roueColor.progression = 0;
                        if (projecteur.ListeProj.Count > 0)
                        {
                            projecteur.ListeProj[0].material.SetColor("_Color2", roueColor.listeCouleur[(roueColor.index + 1) % roueColor.listeCouleur.Count]);
                        }
                        if (projecteur.listeMatVolumetric.Count > 0)
                        {
                            projecteur.listeMatVolumetric[0].SetColor("_Color2", roueColor.listeCouleur[(roueColor.index + 1) % roueColor.listeCouleur.Count]);
                        }
                    }

                    if (projecteur.ListeProj.Count > 0)
                    {
                        projecteur.ListeProj[0].material.SetColor("_Color", roueColor.listeCouleur[roueColor.index]);
                    }
                    if (projecteur.listeMatVolumetric.Count > 0)
                    {
                        projecteur.listeMatVolumetric[0].SetColor("_Color", roueColor.listeCouleur[roueColor.index]);
                    }


                }
                roueColor.ColorSpeed = roueColor.progression;
                if (projecteur.ListeProj.Count > 0)
                {
                    projecteur.ListeProj[0].material.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
                }

                if (projecteur.listeMatVolumetric.Count > 0)
                {
                    foreach(Material m in projecteur.listeMatVolumetric)
                    {
                        m.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
                    }
                }

            }

           


        }
    }

}

/*
 * Holds a colour wheel's colour list and the playback state (progression, index, ColorSpeed) that
 * RotationCouleur advances, and applies preset colours to the fixture's light. Modifier stores the
 * preset and DMX value and, depending on the preset type, sets a full colour or a half colour. The
 * scrolling effect calls ChangeCouleur(int) directly to apply list entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoueCouleur : Effets {

    public List<Color> listeCouleur;

    public float progression;

  public  int index;

    PresetData mPreset;

    int valeurDmx;

    public int indexLight;

    public float ColorSpeed;

    public override void Awake()
    {
        nameEffets = "RoueCouleur";
        base.Awake();
        // Starts empty after base.Awake.
        listeCouleur = new List<Color>();
    }
    void Start()
    {
        if (projecteur.ListeProj.Count >0)
        {

            // Seeds ColorSpeed from the first projector material when there is one.
            ColorSpeed = projecteur.ListeProj[0].material.GetFloat("_ColorSpeed");
        }


        if ( projecteur.listeChannel[indexChannel].listeIndexBeam.Count>0)
        {
            indexLight = projecteur.listeChannel[indexChannel].listeIndexBeam[0];


        }

    }


   


    public override void Modifier(PresetData preset, int adresse)
    {
        mPreset = preset;
        valeurDmx = adresse;
        

        if (mPreset.type == lpPresetType.LP_PR_HALFCOLOR)
        {
            ChangeDemiCouleur();
        }
        if (mPreset.type == lpPresetType.LP_PR_COLOR)
        {
            ChangeCouleur();
        }
    }

    public override void Modifier(PresetData preset, int adresse, List<int> listeBeam)
    {
        // Uses the first listed beam as the light to colour, so listeBeam must not be empty.
        indexLight = listeBeam[0];
        mPreset = preset;
        valeurDmx = adresse;
        
       

        if (mPreset.type == lpPresetType.LP_PR_HALFCOLOR)
        {
            ChangeDemiCouleur();
        }
        if (mPreset.type == lpPresetType.LP_PR_COLOR)
        {
            ChangeCouleur();
        }
    }


    float getValeur()
    {
        if (mPreset != null)
        {

            // Maps the DMX value linearly onto [LevelMin, LevelMax]; without a preset it falls
            // back to value/255.
            float val = ((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.LevelMax - mPreset.LevelMin) + mPreset.LevelMin;

            return val;
        }
        else
        {
            return valeurDmx / 255f;
        }
    }

    public void ChangeCouleur(int index)
    {
        Color col = listeCouleur[index];
        // Alpha comes from the fixture, not from the list entry.
        col.a = projecteur.alphaColor;
        projecteur.GetLightActif(indexLight).color = col;
    }
    public void ChangeCouleur()
    {
        if (mPreset != null)
        {

            // A full colour sets ColorSpeed and progression to 1, while a half colour sets them to
            // 0.5.
            ColorSpeed = 1;
            progression = ColorSpeed;
            // Writes the alpha into the preset's own couleur1 before applying it.
            mPreset.couleur1.a = projecteur.alphaColor;
            projecteur.GetLightActif(indexLight).color = mPreset.couleur1;

            if(projecteur.lentilleMesh != null)
            {
                // Lens materials get the same RGB with alpha 0, painted on indiceMat and on every
                // index in autreIndiceMat.
                var col = new Color(mPreset.couleur1.r, mPreset.couleur1.g, mPreset.couleur1.b,0);
                projecteur.lentilleMesh.materials[projecteur.indiceMat].color = col;


                if (projecteur.autreIndiceMat.Count > 0)
                {
                    foreach (int indiceMateriel in projecteur.autreIndiceMat)
                    {
                        projecteur.lentilleMesh.materials[indiceMateriel].color = col;
                    }
                }
            }
           
            
        }
        
    }
    public void ChangeDemiCouleur()
    {

        if (mPreset != null)
        {
            ColorSpeed = 0.5f;
            progression = ColorSpeed;

            mPreset.couleur1.a = projecteur.alphaColor;
            // A half colour goes to mLight, not to the light selected by indexLight.
            projecteur.mLight.color = mPreset.couleur1;
        }
        
    }




}

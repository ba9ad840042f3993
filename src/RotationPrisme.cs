/*
 * Rotates a fixture's light object around its local Z axis for a prism effect, either continuously
 * or to a fixed angle. Start picks the first or second light from the channel's first beam.
 * Modifier then either sets actif so Update rotates each frame, or calls indexation for a fixed
 * angle. Both paths first ask the Prisme component on this GameObject to prepare for rotation, and
 * Update turns only while that Prisme exists and reports PrismeActif.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotationPrisme : Effets {


    /// <summary>
    /// Stored as a float, so the DMX mapping in tourner divides in floating point.
    /// </summary>
    public float valeurDmx;

    public GameObject gaoPrisme;

    Prisme effetPrisme;
    public bool actif;

    PresetData mPreset;

    float alpha;
    /// <summary>
    /// Running total of rotation in mode 2, used only to decide when to reverse.
    /// </summary>
    float alphaT;

    float sens=1;

    public int indexLight =-1;


    public override void Awake()
    {
        base.Awake();
        nameEffets = "RotationPrisme";
       

    }

    void Start()
    {
        if(projecteur.listeChannel[indexChannel].listeIndexBeam.Count >0)
        {
            indexLight = projecteur.listeChannel[indexChannel].listeIndexBeam[0];
        }

        if(indexLight == 1)
        {
            gaoPrisme = projecteur.light2.mLight.gameObject;
        }else
        {
            gaoPrisme = projecteur.mLight.gameObject;
        }

        effetPrisme = GetComponent<Prisme>();

        if(effetPrisme == null)
        {
            Debug.Log(" effet prisme est null");
        }
    }



   



    public override void Modifier(PresetData preset, int adresse, List<int> listeBeam)
    {
        Modifier(preset, adresse);
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        // Release stops rotation and resets the prism through initialisationPrisme(0).
        if (adresse == -1)
        {
            actif = false;
            if(effetPrisme)
            {
                effetPrisme.initialisationPrisme(0);
            }
            

            return;
        }
            
        mPreset = preset;

        if (mPreset.type == lpPresetType.LP_PR_PRISM_ROT)
        {
            if (effetPrisme)
            {
                effetPrisme.initPrismeForRotate();
            }
           
           

            valeurDmx = adresse;
            actif = true;
        }
        if (mPreset.type == lpPresetType.LP_PR_PRISM_INDEX)
        {
            actif = false;

            if (effetPrisme)
            {
                effetPrisme.initPrismeForRotate();
            }

            valeurDmx = adresse;
            indexation();
        }


    }


    public void Update()
    {
        if (actif && effetPrisme && effetPrisme.PrismeActif)
        {
            tourner();
        }
    }


    public void tourner()
    {
        
        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;

        float vitesse = 0;

        if(vitesseEffets >= 0)
        {
            vitesse = vitesseEffets / 10000;

        }else
        {
            vitesse = ((valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin;

        }
        
        if (vitesse < 0.001f)
        {
            actif = false;
        }
        // Degrees for this frame, so vitesse 0.1 turns 100° per second. sens is read here before
        // the nType checks below update it, so a change of direction takes effect on the next
        // frame.
        alpha = 1000 * vitesse * Time.deltaTime*sens;

        if(mPreset.nType == 0)
        {
            sens = 1;
        }

        if(mPreset.nType == 1)
        {
            sens = -1;
        }

        if(mPreset.nType == 2)
        {
            // Mode 2 swings between 0 and 360 degrees of accumulated rotation.
            alphaT += alpha;

            if(alphaT <= 0)
            {
                sens = 1;
            }
            if(alphaT>= 360)
            {
                sens = -1;
            }


        }



        if (gaoPrisme)
        {
            gaoPrisme.transform.Rotate(0, 0, alpha, Space.Self);
        }

        
    }

    public void indexation()
    {
        // Sets an absolute Z angle in degrees from the DMX value and keeps the current X and Y.
        // Value 128 in a range of 0..255 gives about 180.7°.
        float index = (360f / (mPreset.valeurMax - mPreset.valeurMin)) * (valeurDmx - mPreset.valeurMin);

        if (gaoPrisme)
        {
            Quaternion rot = gaoPrisme.transform.localRotation;
            gaoPrisme.transform.localRotation = (Quaternion.Euler(rot.eulerAngles.x, rot.eulerAngles.y, index));
        }


    }



   

   
}

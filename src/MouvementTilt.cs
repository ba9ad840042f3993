/*
 * Moves a fixture's tilt pivot from DMX values. Modifier either starts a continuous spin for
 * infinite-tilt presets or asks Mouvement2 for a target angle. Mouvement2 snaps the pivot when the
 * target lies within one frame's step; otherwise it sets interpoler, and Update then walks
 * lastAngle toward angleAAtteindre frame by frame. Speed is the profile's tilt amplitude divided
 * by vitesseEffets, or by TimeTilt when no effect speed is set.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class MouvementTilt : Effets 
{
	public float angleTotal ;
	public float angleAAtteindre;
	PresetData mPreset;
	int valeurDmx;
	/// <summary>
	/// Starts at -1 so the first non-negative DMX value always counts as a change.
	/// </summary>
	int lastValeurDmx = -1;
	public float angleCourant;
	public bool mouvPlus;
	public bool mouvMoins;
	public float degres;
	float degParMs = 1f;
	public float lastAngle;
	public bool interpoler;
	public float epsilon = 1e-1f;
	public bool RotationInfini;
	public float angle;
	// Use this for initialization
    public override void Awake()
	{
        base.Awake();
		nameEffets = "MouvementTilt";
	}

	void Start () 
	{
		// A near-zero TimeTilt becomes 1000 so the division below has a usable divisor.
		if( projecteur.prof3D.TimeTilt < 1e-4 )
		{
			projecteur.prof3D.TimeTilt = 1000;
		}
		if( vitesseEffets <= 0f )
		{
			degParMs =  (float)projecteur.prof3D.GetAmpliTilt () / (float)projecteur.prof3D.TimeTilt;
		}
		else
		{
			degParMs =  projecteur.prof3D.GetAmpliTilt() / vitesseEffets;
		}

        this.lastAngle = 0f;
	}

    public override void Modifier(PresetData preset, int adresse, List<int> listeBeam)
    {
        /// Modifier effets en speciant le preset de type Tilt et la valeur de l'adresse
        this.Modifier(preset, adresse);
    }

    public override void Modifier(PresetData preset, int adresse)
    {
        /// Modifier effets en speciant le preset de type Tilt et la valeur de l'adresse
        mPreset = preset;
        valeurDmx = adresse;
        this.interpoler = false;
        if(mPreset.type == lpPresetType.LP_PR_TILT_INF)
        {
            this.angle = GetValeur();
            if( mPreset.nType == 1 ) /// Anti Horaire
            {
                this.angle = -angle;
            }
            this.RotationInfini = true;
            this.interpoler = false;
        }
        else
        {
            this.RotationInfini = false;
            // A move happens only when the value changed; a repeated value leaves the pivot where
            // it is.
            if (this.lastValeurDmx > valeurDmx)
            {
                this.Mouvement2();
            }
            if (this.lastValeurDmx < valeurDmx)
            {
                this.Mouvement2();
            }
        }
        this.lastValeurDmx = valeurDmx;
        
    }

    float GetValeur()
    {
        // Linear map from valeurMin..valeurMax onto ParamMin..ParamMax; e.g. 0..255 onto 0..100
        // with value 51 gives 20, returned as 4.
        float valTmp = (float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
        return (valTmp/5);
    }

    public void Mouvement2()
    {
        /// Mouvement based on limite fixture tilt
        if (mPreset != null )
        {
            /// -1 car TILT FINE inclut pour la calibration
            float maxValue = projecteur.listeChannel[indexChannel].getValeurMax( mPreset );
            float minValue = projecteur.listeChannel[indexChannel].getValeurMin( mPreset );

            // Maps the value to -1..1 and multiplies by half the amplitude: with valeurMin 0,
            // bounds 0 and 256, and amplitude 270, value 0 gives -135 and 255 gives +135, before
            // the invTilt and rotation-sense factors.
            angleAAtteindre = projecteur.invTilt * (float)projecteur.prof3D.GetSensRotation() * ((2.0f * (((float)valeurDmx - mPreset.valeurMin) / (maxValue - minValue -1 )) - 1f) * (projecteur.prof3D.GetAmpliTilt() * .5f));

        }
        if (vitesseEffets <= 0f)
        {
            if (projecteur.prof3D.TimeTilt != 0)
            {
                degParMs =  (float)projecteur.prof3D.GetAmpliTilt () / (float)projecteur.prof3D.TimeTilt;
            }
        }
        else
        {
            degParMs = projecteur.prof3D.GetAmpliTilt() / vitesseEffets;
        }
        // Degrees for this frame: 0.27 degrees/ms at deltaTime 0.02 s gives 1000 * 0.02 * 0.27 =
        // 5.4.
        float Pas = 1000 * Time.deltaTime * degParMs;
        float angleCible = this.angleAAtteindre;

        float ecart = Mathf.Abs(angleAAtteindre - this.lastAngle);
        if (Pas < ecart)
        {
            this.interpoler = true;

        }
        else
        {
            this.lastAngle = angleCible;
            Quaternion rotation = Quaternion.Euler(angleCible, 0, 0);
            if (projecteur.pivotTilt) projecteur.pivotTilt.transform.localRotation = rotation;
        }
    }

    public void Update()
    {
        if (this.interpoler)
        {
            // With no effect speed, degParMs keeps the value last set by Start or Mouvement2.
            if (vitesseEffets > 0f)
            {
                degParMs = projecteur.prof3D.GetAmpliTilt() / vitesseEffets;
            }
            
            float Pas = 1000 * Time.deltaTime * degParMs;
            float angleIntermediaire = this.angleAAtteindre;

            float ecart = Mathf.Abs(angleAAtteindre - this.lastAngle);
            // Steps by Pas toward the target and lands exactly on it once within one step, so it
            // never overshoots.
            if (Pas < ecart)
            {
                if (angleAAtteindre < lastAngle)
                {
                    angleIntermediaire = lastAngle - Pas;
                }
                else
                {
                    angleIntermediaire = lastAngle + Pas;
                }
            }
            else
            {
                angleIntermediaire = this.angleAAtteindre;
                this.interpoler = false;
            }

            Quaternion rotation = Quaternion.Euler(angleIntermediaire, 0, 0);
            if (projecteur.pivotTilt) projecteur.pivotTilt.transform.localRotation = rotation;

            this.lastAngle = angleIntermediaire;

        }

        if (this.RotationInfini)
        {
            // Adds angle degrees per frame about local X, not scaled by deltaTime.
            if (projecteur.pivotTilt) projecteur.pivotTilt.transform.Rotate(this.angle, 0f, 0f, Space.Self);
        }
    }


}

/*
 * Turns a fixture's pan pivot around its local Y axis, either toward an angle derived from the
 * channel value or continuously for an infinite-pan preset. Modifier computes the target through
 * Mouvement2. If one frame's step at the fixture's pan speed covers the distance, the pivot snaps
 * there; otherwise interpoler is set and Update steps toward the target each frame. Speed is in
 * degrees per millisecond: the pan amplitude divided by TimePan, or by vitesseEffets when that is
 * positive.
 */
using UnityEngine;

public class MouvementPan : Effets
{
    public float angleTotal = 0;
    public float angleAAtteindre = 0;
    public float angleCourant = 0;
    public float epsilon = 1;
    private int lastValeurDmx = -1;
    PresetData mPreset;
    int valeurDmx = 0;
    public bool mouvPlus = false;
    public bool mouvMoins = false;
    public float degres = 0;
    /// <summary>
    /// Degrees per millisecond; a frame moves 1000 × deltaTime × degParMs, e.g. 540° over 2000 ms
    /// gives 0.27, about 4.5° per frame at 60 fps.
    /// </summary>
    float degParMs = 1;
    public float lastAngle = 0;
    public bool interpoler = false;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "MouvementPan";
    }

	void  Start ()
	{
        // A TimePan near zero is replaced with 2000 ms so the speed division below has a usable
        // divisor.
        if (projecteur.prof3D.TimePan < 0.0001f)
        {
            projecteur.prof3D.TimePan = 2000;
        }

        if (vitesseEffets <= 0.0f)
        {
            degParMs = (((float)projecteur.prof3D.GetAmpliPan()) / ((float)projecteur.prof3D.TimePan));
        }
        else
        {
            degParMs = projecteur.prof3D.GetAmpliPan() / vitesseEffets;
        }
	}


    public bool RotationInfini = false;
    public float angle;
    public override void Modifier(PresetData preset, int adresse, System.Collections.Generic.List<int> listeBeam)
    {
        Modifier(preset, adresse);
    }
    public override void Modifier(PresetData preset, int adresse)
    {
        mPreset = preset;
        valeurDmx = adresse;
        // Clearing interpoler first stops any pan in progress; the branches below start it again
        // when needed.
        interpoler = false;
        if (mPreset.type == lpPresetType.LP_PR_PAN_INF)
        {
            // Degrees turned per frame, a fifth of the mapped parameter; nType 1 turns the other
            // way.
            angle = GetValeur();
            if (mPreset.nType == 1)
            {
                angle = -angle;
            }
            RotationInfini = true;
        }
        else
        {       
            RotationInfini = false;
            // Only a changed value recomputes the target; repeating the same value does nothing.
            if (lastValeurDmx > valeurDmx)
            {
                Mouvement2();
            }
            if (lastValeurDmx <valeurDmx)
            {
                Mouvement2();
            }
        }
        lastValeurDmx = valeurDmx;
    }

    private float GetValeur()
    {
        float result =((float)(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
        return result /5;
    }

    public void Mouvement2()
    {
        if (mPreset != null)
        {
            int mmax = projecteur.listeChannel[indexChannel].getValeurMax(mPreset);
            int mmin = projecteur.listeChannel[indexChannel].getValeurMin(mPreset);
            // Maps the value to ±half the pan amplitude, signed by invPan and the rotation
            // direction: with valeurMin 0 and mmax − mmin of 255, a value of 0 gives −amplitude/2,
            // 127 gives 0 and 254 gives +amplitude/2.
            angleAAtteindre = projecteur.invPan * projecteur.prof3D.GetSensRotation() * ((2.0f * (((float)(valeurDmx - mPreset.valeurMin) / (((float)mmax - (float)mmin) - 1))) - 1.0f) * ((float)projecteur.prof3D.GetAmpliPan() * 0.5f));
        }
        if (vitesseEffets <= 0.0f)
        {
            if (projecteur.prof3D.TimePan != 0)
            {
                degParMs = (((float)projecteur.prof3D.GetAmpliPan()) / ((float)projecteur.prof3D.TimePan));
            }
        }
        else
        {
            degParMs = projecteur.prof3D.GetAmpliPan() / vitesseEffets;
        }
        // The step uses the deltaTime of the frame in which the value arrived.
        float mouv = 1000 * Time.deltaTime * degParMs;
        float angleIntermediaire = angleAAtteindre;
        float diff = Mathf.Abs(angleAAtteindre - lastAngle);
        if (mouv < diff)
        {
            interpoler = true;
        }
        else
        {
            lastAngle = angleIntermediaire;
            Quaternion mRotation = Quaternion.Euler(0, angleIntermediaire, 0);
            if (projecteur.pivotPan)
            {
                projecteur.pivotPan.transform.localRotation = mRotation;
            }
        }

    }

    public void Update()
    {
        if (interpoler)
        {
            if (vitesseEffets > 0)
            {
                degParMs = projecteur.prof3D.GetAmpliPan() / vitesseEffets;
            }
            float mouv = 1000 * Time.deltaTime * degParMs;
            float angleIntermediaire = angleAAtteindre;
            float diff = Mathf.Abs(angleAAtteindre - lastAngle);
            // Moves lastAngle by at most one step toward the target, then lands on it exactly and
            // stops interpolating.
            if (mouv < diff)
            {
                if (angleAAtteindre < lastAngle)
                {
                    angleIntermediaire = lastAngle - mouv;
                }
                else
                {
                    angleIntermediaire = lastAngle + mouv;
                }
            }
            else
            {
                angleIntermediaire = angleAAtteindre;
                interpoler = false;
            }
            lastAngle = angleIntermediaire;
            Quaternion mRotation = Quaternion.Euler(0, angleIntermediaire, 0);
            if (projecteur.pivotPan)
            {
                projecteur.pivotPan.transform.localRotation = mRotation;
            }
        }
        // Infinite rotation adds angle degrees each frame, not scaled by deltaTime.
        if (RotationInfini)
        {
            if(projecteur.pivotPan)
                projecteur.pivotPan.transform.Rotate(0, angle, 0, Space.Self);
        }
    }

    /// <summary>
    /// Zeroes only the pivot's Y rotation and keeps X and Z; lastAngle and angleAAtteindre keep
    /// their values, so the next move starts from the old lastAngle.
    /// </summary>
    public void centrer()
    {
        Vector3 tmp = projecteur.pivotPan ? projecteur.pivotPan.transform.localRotation.eulerAngles : Vector3.zero;
        tmp.y = 0;
        Quaternion mRotation = Quaternion.Euler(tmp);
        if (projecteur.pivotPan)
        {
            projecteur.pivotPan.transform.localRotation = mRotation;
        }
       
        angleCourant = 0;
    }
}

/*
 * Sets a spot light's cone angle from a zoom channel, either directly or as a pulse advanced every
 * frame. Modifier records the preset and the value. A plain zoom applies the angle at once, while
 * the pulse type sets ModePulse so that Update calls Pulse; a value of -1 stops the pulse. Before
 * the angle reaches the light bound to indexLight, prismeZoom is added to it.
 */
using UnityEngine;

public class Zoom : Effets
{
	PresetData mPreset;
	int valeurDmx;
	public float angle = 16;
	public float angleMin = 16;
    public float angleMax = 16;

	public Transform positionlentille;
	public Transform positionSource;
	public float temps;
	bool ModePulse;
	private float sens = 1;
	public float prismeZoom;
	public int indexLight = -1;
	public override void Awake()
	{
		base.Awake( );
		nameEffets = "Zoom";
	}
    // Use this for initialization
    void Start()
    {
		if(projecteur.listeChannel[indexChannel].listeIndexBeam.Count > 0){
			indexLight = projecteur.listeChannel[indexChannel].listeIndexBeam[0];
		}
		// A Prisme component on the same object gets a reference to this zoom.
		Prisme prisme = GetComponent<Prisme>();
		if(prisme != null)
			prisme.zoom = this;
    }
	/// <summary>
	/// The beam list is ignored; the light used is always the one bound to indexLight.
	/// </summary>
	public override void Modifier(PresetData preset, int adresse, System.Collections.Generic.List<int> listeBeam){
		Modifier(preset, adresse);
	}
	public override void Modifier(PresetData preset, int adresse)
	{
		mPreset = preset;
        valeurDmx = adresse;
		if(adresse == -1)
		{
			ModePulse = false;
			return;
		}
		if (mPreset.type == lpPresetType.LP_PR_ZOOM)
		{
			ModePulse = false;
			zoommer();
		}

		if (mPreset.type == lpPresetType.LP_PR_ZOOM_PULSE)
		{
			ModePulse = true;
		}
    }
	
	public void Update(){
		if(ModePulse){
			Pulse();
		}
	}
	
	void zoommer()
	{
		angle = (valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (mPreset.ParamMax - mPreset.ParamMin) +  mPreset.ParamMin ;
		ModifierSpotAngle();
	}
	
	public void ModifierSpotAngle()
	{
		projecteur.GetLightActif(indexLight).spotAngle = angle + prismeZoom;
		projecteur.DeplacerSource();
	}
	/// <summary>
	/// Runs only when angleMin is positive. scaleZoom is the angle divided by the smaller bound, so
	/// angle 24 with bounds 16..40 gives 1.5.
	/// </summary>
	void ModifierAngle(){
		if(angleMin > 0.0f)
		{
			float angleminf = Mathf.Min(angleMin, angleMax);
			float anglemaxf = Mathf.Max(angleMin, angleMax);
			projecteur.scaleZoom = angle/ angleminf ;
			projecteur.modifierAngle( angleminf, anglemaxf);
		}
	}


	void deplacementSource()
	{
	}
	
	public void Pulse()
	{
		// Here the mapped value is a rate in degrees per second, because it is multiplied by
		// Time.deltaTime below: a rate of 20 takes about one second to go from 10 to 30.
		float target = ( valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (mPreset.ParamMax - mPreset.ParamMin) +  mPreset.ParamMin ;
		// nType picks the pattern at the bounds: 0 falls and restarts from the top, 1 rises and
		// restarts from the bottom, and 2 bounces between both bounds.
		if (angle > Mathf.Max( angleMin,angleMax))
		{
			if(mPreset.nType == 0)
				sens = -1;
			if(mPreset.nType == 1)
			{
				sens = 1;
				angle = angleMin;
			}
			if(mPreset.nType == 2)
				sens = -1;
		}
		if (angle < Mathf.Min(angleMin,angleMax))
		{
			if(mPreset.nType == 0)
				angle = angleMax;
			if(mPreset.nType == 1)
			{
				sens = 1;
				angle = angleMax;
			}
			if(mPreset.nType == 2)
				sens = 1;
		}
		angle += Time.deltaTime * target * sens;
		projecteur.GetLightActif(indexLight).spotAngle = angle + prismeZoom;
		projecteur.DeplacerSource();
		
	}
}

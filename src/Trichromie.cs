/*
 * Turns colour-channel values (red, green, blue, cyan, magenta, yellow, white, amber, hue,
 * saturation, value) into a fixture colour, and keeps the fixture's shared colour state in
 * projecteur.coulRGBW and projecteur.coulHSV up to date. Start runs once to find the helper
 * components and to set the value range. Each Modifier call then normalises the raw value by
 * limiteMax and edits one colour component. It may blend the result with the DimmerColorMelange
 * colour, then sends it to a laser renderer, lights, a per-beam effect or lens materials. Glow
 * fixtures take a separate path that writes the colour into one pixel of the SurfaceLed texture.
 * Because the stored RGB and HSV entries persist between calls, an RGB or CMY channel changes only
 * its own component and keeps what other channels set before.
 */
using UnityEngine;
using System;

public class Trichromie : Effets
{
    /// <summary>
    /// Preset from the latest Modifier call; its type picks which component the value drives.
    /// trichromieForGlow reads it too, so Modifier has to set it before calling that method.
    /// </summary>
    PresetData mPreset;
	public int valeurCourante;
    /// <summary>
    /// Working colour, rebuilt from the stored coulRGBW entry on every Modifier call; it is the
    /// value sent to the outputs.
    /// </summary>
    public Color coul;
	/// <summary>
	/// Holds the last red, green or blue value written by an RGB or CMY preset; Start seeds it with
	/// the light's colour.
	/// </summary>
	public Color coul2;
	/// <summary>
	/// Scratch copy of a coulHSV entry: x is hue in degrees (0..360), y is saturation and z is
	/// value (both 0..1), matching what ColorFromHSV expects.
	/// </summary>
	public Vector3 HSVColor;
	public SurfaceLed surfaceled;
	/// <summary>
	/// Per-beam colour target on multibeam fixtures; the per-beam Modifier uses it only while
	/// indexLight stays -1.
	/// </summary>
	public effect effetForLight;
	public DimmerColorMelange dimmerColorMel;
    /// <summary>
    /// Only used to scale the lens material colour; while it is null, that scale is 1.
    /// </summary>
    public Dimmer dimmerEffet;

	// indexLight permet de savoir d'on sera piloté la trichromie pour un multibeam (-1 : machine standard ou pilotage global sur multibeam )
	public int indexLight = -1;

	public override void Awake(){
		base.Awake( );
		nameEffets = "Trichromie";
	}
    // Use this for initialization
    void Start()
    {
		// Multibeam fixtures colour their beams through an effect component. An existing one is
		// reused, and Init runs only on a component added here. When an otherLights component is
		// present, it is initialised first and its main light is passed to Init.
		if(projecteur.typeproj == Projecteur.TypeProjecteur._MultiBeam){
			if(effetForLight == null){
				effetForLight = gameObject.GetComponent<effect>();
				if(effetForLight == null){
					effetForLight = gameObject.AddComponent<effect>();
					otherLights otLight = gameObject.GetComponent<otherLights>();
					Light mainLight = null;
					if(otLight != null){
						otLight.Init();
						mainLight = otLight.mLight;
					}
					effetForLight.Init(projecteur.mLight,projecteur.typeproj, projecteur.profile.nbLightX, projecteur.profile.nbLightY, mainLight);
				}
			}
		}else{
			// Other fixture types bind to the first beam listed for the channel; if none is
			// listed, indexLight stays -1.
			if(projecteur.listeChannel[indexChannel].listeIndexBeam.Count > 0){
				indexLight = projecteur.listeChannel[indexChannel].listeIndexBeam[0];
			}
		}

		if(indexChannel >= 0 && indexChannel < projecteur.listeChannel.Count) {
			bool _LSB = projecteur.listeChannel[indexChannel].bLSB;
			bool _MSB = projecteur.listeChannel[indexChannel].bMSB;
			// A coarse/fine 16-bit channel is normalised against 65535, so a raw 32768 gives about
			// 0.5.
			if(_LSB || _MSB){
            	limiteMax = 65535.0f;
			}
		}

		//recuperer l'instance de la lumière
		if(projecteur.typeproj != Projecteur.TypeProjecteur._Glow){
			if(projecteur.mLight){
				coul = projecteur.mLight.color;
				coul2 = coul;
			}
		}else{
			//recuperer la surface led

			if(surfaceled == null){
				surfaceled = GetComponent<SurfaceLed>();
				if(surfaceled == null){
					Debug.Log(" pas trouv" + '\u00e9' +" de surface led pour la trichromie");
					
				}
			}
		}
		if(dimmerColorMel == null)
			dimmerColorMel = GetComponent<DimmerColorMelange>();
        // The Dimmer is looked up half a second later. Until then dimmerEffet can be null, and the
        // lens colour is left unscaled.
        Invoke("RecupererDimmer", 0.5f);
    }

    public void RecupererDimmer()
    {
        //recuperer le dimmer
        if (dimmerEffet == null)
        {
            dimmerEffet = GetComponent<Dimmer>();
        }
    }

    /// <summary>
    /// Drives the whole fixture from one value. Only entry 0 of coulRGBW and coulHSV is edited, and
    /// the colour then goes to the global light outputs, the beam cone and the lens materials.
    /// </summary>
    public override void Modifier(PresetData preset, int adresse)
	{
        
		mPreset = preset;
		valeurCourante = adresse;
		
		if(projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
		{
			// With nbCouleur fixed at 1, the loop runs once, for entry 0.
			int nbCouleur = 1;
			int i = 0;
			for(int j = 0 ; j < nbCouleur ; j++)
			{
				i = j;
				if( i >= projecteur.coulRGBW.Count)
					i = 0;
				// The three-argument Color constructor sets alpha to 1; the stored w (white) value
				// is not part of coul.
				coul = new Color(projecteur.coulRGBW[i].x, projecteur.coulRGBW[i].y, projecteur.coulRGBW[i].z);
				if (mPreset.type == lpPresetType.LP_PR_RED)
				{
					// valeurCourante is an int but limiteMax is a float, so this is a float
					// division: with a limit of 255, raw 128 gives about 0.502.
					coul.r = valeurCourante/limiteMax;
					coul2.r = coul.r;
					projecteur.coulRGBW[i] = new Vector4(coul.r, projecteur.coulRGBW[i].y,projecteur.coulRGBW[i].z, projecteur.coulRGBW[i].w);
				}

				if (mPreset.type == lpPresetType.LP_PR_GREEN)
				{
					coul.g = valeurCourante/limiteMax;
					coul2.g = coul.g;
					projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x, coul.g,projecteur.coulRGBW[i].z, projecteur.coulRGBW[i].w);
				}

				if (mPreset.type == lpPresetType.LP_PR_BLUE)
				{
					coul.b = valeurCourante/limiteMax;
					coul2.b = coul.b;
					projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x, projecteur.coulRGBW[i].y,coul.b, projecteur.coulRGBW[i].w);
				}

				if (mPreset.type == lpPresetType.LP_PR_CYAN)
				{
					// Cyan removes red: raw 0 gives full red and raw limiteMax gives none. With a
					// limit of 255, raw 64 leaves red at 191/255, about 0.749.
					coul.r = (limiteMax - valeurCourante)/limiteMax;
					coul2.r = coul.r;
					projecteur.coulRGBW[i] = new Vector4(coul.r, projecteur.coulRGBW[i].y,projecteur.coulRGBW[i].z, projecteur.coulRGBW[i].w);
				}

				if (mPreset.type == lpPresetType.LP_PR_MAGENTA)
				{
					coul.g = (limiteMax - valeurCourante)/limiteMax;
					coul2.g = coul.g;
					projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x, coul.g,projecteur.coulRGBW[i].z, projecteur.coulRGBW[i].w);
				}
				
				if (mPreset.type == lpPresetType.LP_PR_YELLOW)
				{
					coul.b = (limiteMax - valeurCourante)/limiteMax;
					coul2.b = coul.b;
					projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x, projecteur.coulRGBW[i].y,coul.b, projecteur.coulRGBW[i].w);
				}
				
				if (mPreset.type == lpPresetType.LP_PR_WHITE)
				{
					// White is blended into each RGB component on a 0..255 scale as 0.75 × (max +
					// mean). If any result exceeds 255, all three are scaled down by the same
					// factor. Example: red 255 with white 0 gives 0.75 × (255 + 127.5) = 286,
					// which is rescaled to 255, while components that were 0 stay 0.
					int vr = (int)(projecteur.coulRGBW[i].x * 255);
					int vg = (int)(projecteur.coulRGBW[i].y * 255);
					int vb = (int)(projecteur.coulRGBW[i].z * 255);
					var vw = (valeurCourante/limiteMax)*255;
					vr = (int)(0.75f * (Mathf.Max(vr,vw) + (vr+vw)/2));
					vg = (int)(0.75f * (Mathf.Max(vg,vw) + (vg+vw)/2));
					vb = (int)(0.75f * (Mathf.Max(vb,vw) + (vb+vw)/2));
					var temp = Mathf.Max(vr,vg);
					var maxr = Mathf.Max(temp, vb);
					if(maxr > 255)
					{
						vr = vr * 255/maxr;
						vg = vg * 255/maxr;
						vb = vb * 255/maxr;
					}
					
					coul.r = vr/255f;
					coul.g = vg/255f;
					coul.b = vb/255f;
					// Unlike the colour components, w is stored on the 0..255 scale, and the blend
					// block below uses it directly on that scale.
					projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x, projecteur.coulRGBW[i].y,projecteur.coulRGBW[i].z, vw);
				}
				
				// Amber only changes the red of the working colour and is not written back to
				// coulRGBW, so later calls rebuild coul without it.
				if (mPreset.type == lpPresetType.LP_PR_AMBER)
				{
					coul.r = valeurCourante/limiteMax;
				}
				
				if (mPreset.type == lpPresetType.LP_PR_HUE)
				{
					// Hue, saturation and value edit the stored HSV entry, rebuild RGB from it and
					// reset w to 0, which also switches off the white blend below. A raw value at
					// the limit gives hue 360, which ColorFromHSV treats the same as 0 (red).
					HSVColor = projecteur.coulHSV[i];
					HSVColor.x = (valeurCourante/limiteMax)*360f;
					coul = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
					projecteur.coulHSV[i] = HSVColor;
					projecteur.coulRGBW[i] = new Vector4(coul.r, coul.g, coul.b, 0);
				}
				
				if (mPreset.type == lpPresetType.LP_PR_SATURATION)
				{
					HSVColor = projecteur.coulHSV[i];
					HSVColor.y = valeurCourante/limiteMax;
					coul = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
					projecteur.coulHSV[i] = HSVColor;
					projecteur.coulRGBW[i] = new Vector4(coul.r, coul.g, coul.b, 0);
				}
				
				if (mPreset.type == lpPresetType.LP_PR_VALUE)
				{
					HSVColor = projecteur.coulHSV[i];
					HSVColor.z = valeurCourante/limiteMax;
					coul = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
					projecteur.coulHSV[i] = HSVColor;
						projecteur.coulRGBW[i] = new Vector4(coul.r, coul.g, coul.b, 0);
				}
				//eclater RGB + white
				if (projecteur.coulRGBW[i].w > 0f) 
				{
					int vr = (int)(projecteur.coulRGBW[i].x * 255);
					int vg = (int)(projecteur.coulRGBW[i].y * 255);
					int vb = (int)(projecteur.coulRGBW[i].z * 255);
					var vw = projecteur.coulRGBW[i].w;
					vr = (int)(0.75f * (Mathf.Max(vr,vw) + (vr+vw)/2));
					vg = (int)(0.75f * (Mathf.Max(vg,vw) + (vg+vw)/2));
					vb = (int)(0.75f * (Mathf.Max(vb,vw) + (vb+vw)/2));
					var temp = Mathf.Max(vr,vg);
					var maxr = Mathf.Max(temp, vb);
					if(maxr > 255)
					{
						vr = vr * 255/maxr;
						vg = vg * 255/maxr;
						vb = vb * 255/maxr;
					}
					
					coul.r = vr/255f;
					coul.g = vg/255f;
					coul.b = vb/255f;
				}

                // melangerAll runs first, so colorRes holds the current dimmer colour before it is
                // blended in.
                if (dimmerColorMel != null)
                {
                    dimmerColorMel.melangerAll();
                    coul = melangeCouleur(coul, dimmerColorMel.colorRes);
                }

				// Alpha comes from the fixture and replaces the 1 set by the three-argument
				// constructors.
				coul.a = projecteur.alphaColor;

				// A laser renderer takes the colour in place of the lights. Otherwise the main
				// light and the secondary light each get it when present.
				if(projecteur.laserRenderer != null){
					projecteur.laserRenderer.ModifierCouleur(coul,coul);
				}else{
					if(projecteur.mLight){
						projecteur.mLight.color = coul;
					}
					if(projecteur.light2){
						projecteur.light2.SetColor(coul);
					}
				}
			}

			// The sum uses the final blended colour, so a fixture whose colour is almost black
			// (sum below 0.01) hides its beam cone.
			var sommeCouleur = coul.r + coul.g + coul.b;

            if (projecteur.CCone)
            {
                if (sommeCouleur < 0.01f)
                {

                    projecteur.ActiverCone(false);

                }
                else
                {
                    projecteur.ActiverCone(true);
                }
            }

            //modifier la couleur du mesh pour faire le revetement
            if (projecteur.lentilleMesh != null)
            {
                // The lens material is tinted with the colour times the current dimmer level, with
                // alpha 0; if no Dimmer has been found yet, the full colour is used.
                float dimmerEnCours = 1.0f;
                if(dimmerEffet != null)
                {
                    dimmerEnCours = dimmerEffet.dimmer;
                }
                projecteur.lentilleMesh.materials[projecteur.indiceMat].color = new Color(dimmerEnCours* coul.r, dimmerEnCours*coul.g, dimmerEnCours*coul.b, 0);

                //Pour d'autre lentilles meme pivot
                if (projecteur.autreIndiceMat.Count > 0)
                {
                    for (int j = 0; j < projecteur.autreIndiceMat.Count; j ++)
                    {
                        int indiceMateriel = projecteur.autreIndiceMat[j];
                        // Extra material indices outside the mesh's material array are skipped.
                        if (indiceMateriel >= 0 && indiceMateriel < projecteur.lentilleMesh.materials.Length) 
                        {
                            projecteur.lentilleMesh.materials[indiceMateriel].color = new Color(dimmerEnCours * coul.r, dimmerEnCours * coul.g, dimmerEnCours * coul.b, 0);
                        }
                    }
                }

            }


		}
		else
		{
			// Glow fixtures take the texture path, always for pixel 0 here.
			trichromieForGlow(valeurCourante, 0);
		}
	}

	/// <summary>
	/// Per-beam variant: each listed beam index edits its own coulRGBW/coulHSV entry and its own
	/// output. Unlike the single-beam version, it has no white blend block, sets alpha only on the
	/// indexLight path, and leaves the cone and the lens materials unchanged.
	/// </summary>
	public override void Modifier(PresetData preset, int adresse, System.Collections.Generic.List<int> listeBeam)
	{
		
		mPreset = preset;
		valeurCourante = adresse;
		foreach( int i in listeBeam){
			if(projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
			{
				// Beam indices past the end of coulRGBW are ignored for non-glow fixtures.
				if(i < projecteur.coulRGBW.Count){
				coul = new Color(projecteur.coulRGBW[i].x, projecteur.coulRGBW[i].y, projecteur.coulRGBW[i].z);
				if (mPreset.type == lpPresetType.LP_PR_RED)
				{
					coul.r = valeurCourante/limiteMax;
					coul2.r = coul.r;
						projecteur.coulRGBW[i] = new Vector4(coul.r, projecteur.coulRGBW[i].y,projecteur.coulRGBW[i].z, projecteur.coulRGBW[i].w);
				}

				if (mPreset.type == lpPresetType.LP_PR_GREEN)
				{
					coul.g = valeurCourante/limiteMax;
					coul2.g = coul.g;
					projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x, coul.g,projecteur.coulRGBW[i].z, projecteur.coulRGBW[i].w);
				}

				if (mPreset.type == lpPresetType.LP_PR_BLUE)
				{
					coul.b = valeurCourante/limiteMax;
					coul2.b = coul.b;
					projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x, projecteur.coulRGBW[i].y,coul.b, projecteur.coulRGBW[i].w);
				}

				if (mPreset.type == lpPresetType.LP_PR_CYAN)
				{
					coul.r = (limiteMax - valeurCourante)/limiteMax;
					coul2.r = coul.r;
					projecteur.coulRGBW[i] = new Vector4(coul.r, projecteur.coulRGBW[i].y,projecteur.coulRGBW[i].z, projecteur.coulRGBW[i].w);
				}

				if (mPreset.type == lpPresetType.LP_PR_MAGENTA)
				{
					coul.g = (limiteMax - valeurCourante)/limiteMax;
					coul2.g = coul.g;
					projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x, coul.g,projecteur.coulRGBW[i].z, projecteur.coulRGBW[i].w);
				}
				
				if (mPreset.type == lpPresetType.LP_PR_YELLOW)
				{
					coul.b = (limiteMax - valeurCourante)/limiteMax;
					coul2.b = coul.b;
					projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x, projecteur.coulRGBW[i].y,coul.b, projecteur.coulRGBW[i].w);
				}
				
				// Same 0.75 × (max + mean) white blend as the single-beam Modifier, applied to
				// this beam's entry; the white level is stored in w on the 0..255 scale.
				if (mPreset.type == lpPresetType.LP_PR_WHITE)
				{
					var tr = (int)(projecteur.coulRGBW[i].x*255);
					var tg = (int)(projecteur.coulRGBW[i].y*255);
					var tb = (int)(projecteur.coulRGBW[i].z*255);
					var tw = (valeurCourante/limiteMax) * 255;
					tr = (int)(0.75f * (Mathf.Max(tr,tw) + (tr+tw)/2));
					tg = (int)(0.75f * (Mathf.Max(tg,tw) + (tg+tw)/2));
					tb = (int)(0.75f * (Mathf.Max(tb,tw) + (tb+tw)/2));
					var temp = Mathf.Max(tr,tg);
					var maxr = Mathf.Max(temp, tb);
					if(maxr > 255)
					{
						tr = tr * 255/maxr;
						tg = tg * 255/maxr;
						tb = tb * 255/maxr;
					}
					
					coul.r = tr/255f;
					coul.g = tg/255f;
					coul.b = tb/255f;
						projecteur.coulRGBW [i] = new Vector4 (projecteur.coulRGBW [i].x, projecteur.coulRGBW [i].y, projecteur.coulRGBW [i].z, tw);
				}
				
				if (mPreset.type == lpPresetType.LP_PR_AMBER)
				{
					coul.r = valeurCourante/limiteMax;
				}
				
				if (mPreset.type == lpPresetType.LP_PR_HUE)
				{
					HSVColor = projecteur.coulHSV[i];
					HSVColor.x = (valeurCourante/limiteMax)*360f;
					coul = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
					projecteur.coulHSV[i] = HSVColor;
					projecteur.coulRGBW[i] = new Vector4(coul.r, coul.g, coul.b, 0);
				}
				
				if (mPreset.type == lpPresetType.LP_PR_SATURATION)
				{
					HSVColor = projecteur.coulHSV[i];
					HSVColor.y = valeurCourante/limiteMax;
					coul = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
					projecteur.coulHSV[i] = HSVColor;
					projecteur.coulRGBW[i] = new Vector4(coul.r, coul.g, coul.b, 0);
				}
				
				if (mPreset.type == lpPresetType.LP_PR_VALUE)
				{
					HSVColor = projecteur.coulHSV[i];
					HSVColor.z = valeurCourante/limiteMax;
					coul = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
					projecteur.coulHSV[i] = HSVColor;
					projecteur.coulRGBW[i] = new Vector4(coul.r, coul.g, coul.b, 0);
				}
				if(dimmerColorMel != null){
					dimmerColorMel.melangerAll();
					coul = melangeCouleur(coul, dimmerColorMel.colorRes);
				}
				// A laser renderer takes priority. Next, a multibeam effect with no bound light
				// colours beam i. A bound light receives the colour for every listed beam, so the
				// last beam's colour is the one that remains. If none of these applies, nothing is
				// updated.
				if(projecteur.laserRenderer != null){
					projecteur.laserRenderer.ModifierCouleur(coul,coul);
				}else if(effetForLight != null && indexLight < 0){
					effetForLight.modifierCouleur( i, coul);
				}else if(indexLight >= 0){
					coul.a = projecteur.alphaColor;
					projecteur.GetLightActif(indexLight).color = coul;
				}
				}
			}
			else
			{
				
				// Glow fixtures write one texture pixel per listed beam.
				trichromieForGlow(valeurCourante, i);
			}
		}
	}

	/// <summary>
	/// Writes beam i's colour into its pixel of the SurfaceLed texture. The pixel's current colour
	/// is read first, so components the preset does not touch keep their value. R, G, B, white and
	/// HSV results are stored in entry 0 of coulRGBW/coulHSV whatever i is, while CMY and amber
	/// only change the pixel.
	/// </summary>
	void trichromieForGlow(int valeurCourante, int i = 0)
	{
		//recuperer la valeur couleur
		//reconstruire la couleur pour la texture

		if(projecteur.matForGlow != null && surfaceled != null)
		{
			var tex2 = surfaceled.texDyn;
			// Beams are laid out row by row from the top of the texture: with nbX 4 and nbY 3,
			// beam 5 maps to x 1, y 1, and beam 0 maps to the top-left pixel at y 2.
			int _x = i % surfaceled.nbX ;
			int _y = surfaceled.nbY - i/surfaceled.nbX - 1;
			var coulPixel = tex2.GetPixel(_x,_y);
			if (mPreset.type == lpPresetType.LP_PR_RED)
			{
				coulPixel.r = valeurCourante/limiteMax;
				projecteur.coulRGBW[0] = new Vector4(coulPixel.r, projecteur.coulRGBW[0].y,projecteur.coulRGBW[0].z, projecteur.coulRGBW[0].w);
			}
			
			if (mPreset.type == lpPresetType.LP_PR_GREEN)
			{
				coulPixel.g = valeurCourante/limiteMax;
				projecteur.coulRGBW[0] = new Vector4(projecteur.coulRGBW[0].x, coulPixel.g,projecteur.coulRGBW[0].z, projecteur.coulRGBW[0].w);
			}
			
			if (mPreset.type == lpPresetType.LP_PR_BLUE)
			{
				coulPixel.b = valeurCourante/limiteMax;
				projecteur.coulRGBW[0] = new Vector4(projecteur.coulRGBW[0].x, projecteur.coulRGBW[0].y,coulPixel.b, projecteur.coulRGBW[0].w);
			}
			
			if (mPreset.type == lpPresetType.LP_PR_CYAN)
			{
				coulPixel.r = (limiteMax - valeurCourante)/limiteMax;
			}
			
			if (mPreset.type == lpPresetType.LP_PR_MAGENTA)
			{
				coulPixel.g = (limiteMax - valeurCourante)/limiteMax;
			}
			
			if (mPreset.type == lpPresetType.LP_PR_YELLOW)
			{
				coulPixel.b = (limiteMax - valeurCourante)/limiteMax;
			}
			
			// White starts from stored RGB entry 0, not from the pixel, and uses the same 0.75 ×
			// (max + mean) blend with rescaling.
			if (mPreset.type == lpPresetType.LP_PR_WHITE)
			{
				var tr = (int)(projecteur.coulRGBW[0].x*255);
				var tg = (int)(projecteur.coulRGBW[0].y*255);
				var tb = (int)(projecteur.coulRGBW[0].z*255);
				var tw = (valeurCourante/limiteMax) * 255;
				tr = (int)(0.75f * (Mathf.Max(tr,tw) + (tr+tw)/2));
				tg = (int)(0.75f * (Mathf.Max(tg,tw) + (tg+tw)/2));
				tb = (int)(0.75f * (Mathf.Max(tb,tw) + (tb+tw)/2));
				var temp = Mathf.Max(tr,tg);
				var maxr = Mathf.Max(temp, tb);
				if(maxr > 255)
				{
					tr = tr * 255/maxr;
					tg = tg * 255/maxr;
					tb = tb * 255/maxr;
				}
				
				coulPixel.r = tr/255f;
				coulPixel.g = tg/255f;
				coulPixel.b = tb/255f;
				projecteur.coulRGBW[0] = new Vector4(projecteur.coulRGBW[0].x, projecteur.coulRGBW[0].y,projecteur.coulRGBW[0].z, tw);
			}
			
			if (mPreset.type == lpPresetType.LP_PR_AMBER)
			{
				coulPixel.r = valeurCourante/limiteMax;
				
			}
			
			if (mPreset.type == lpPresetType.LP_PR_HUE)
			{
				HSVColor = projecteur.coulHSV[0];
				HSVColor.x = (valeurCourante/limiteMax)*360f;
				coulPixel = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
				projecteur.coulHSV[0] = HSVColor;
				projecteur.coulRGBW[0] = new Vector4(coulPixel.r, coulPixel.g, coulPixel.b,0);
			}
			
			if (mPreset.type == lpPresetType.LP_PR_SATURATION)
			{
				HSVColor = projecteur.coulHSV[0];
				HSVColor.y = valeurCourante/limiteMax;
				coulPixel = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
				projecteur.coulHSV[0] = HSVColor;
				projecteur.coulRGBW[0] = new Vector4(coulPixel.r, coulPixel.g, coulPixel.b,0);
			}
			
			if (mPreset.type == lpPresetType.LP_PR_VALUE)
			{
				HSVColor = projecteur.coulHSV[0];
				HSVColor.z = valeurCourante/limiteMax;
				coulPixel = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
				projecteur.coulHSV[0] = HSVColor;
				projecteur.coulRGBW[0] = new Vector4(coulPixel.r, coulPixel.g, coulPixel.b,0);
			}

            if (dimmerColorMel != null)
            {
                dimmerColorMel.melangerAll();
                coulPixel = melangeCouleur(coulPixel, dimmerColorMel.colorRes);
            }
			
			// SetPixel only changes the CPU-side copy; Apply uploads the texture so the change
			// becomes visible.
			if(surfaceled != null)
				tex2.SetPixel(_x,_y,coulPixel);
			tex2.Apply();
		}


	}

    /// <summary>
    /// Returns hue as a fraction 0..1 in x, the midpoint of max and min in z, and in y the spread
    /// divided by (2 − max − min). Black, and any grey (zero spread), return the zero vector.
    /// </summary>
    Vector3 ColorToHSV(Color c)
    {
        float max, min, delta, rc, gc, bc;
        Vector3 hsb = Vector3.zero;
        max = Mathf.Max(c.r, c.g);
        max = Mathf.Max(max, c.b);
        min = Mathf.Min(c.r, c.g);
        min = Mathf.Min(min, c.b);
        hsb.z = (min + max) / 2f;

        if (hsb.z <= 0)
        {
            return Vector3.zero;
        }

        delta = max - min;
        hsb.y = delta;

        if (hsb.y > 0)
        {
            hsb.y /= (2 - max - min);
        }
        else
        {
            return Vector3.zero;
        }

        rc = (max - c.r) / delta;
        gc = (max - c.g) / delta;
        bc = (max - c.b) / delta;
        // The sector comes from which component is largest and which is smallest, giving a value
        // from 0 to 6 that is then divided by 6; pure red gives 1, which is the same hue as 0.
        if (c.r == max)
        {
            hsb.x = c.g == min ? 5 + bc : 1 - gc;
        }
        else if (c.g == max)
        {
            hsb.x = c.b == min ? 1 + rc : 3 - bc;
        }
        else
        {
            hsb.x = c.r == min ? 3 + gc : 5 - rc;
        }

        hsb.x /= 6;
        return hsb;
    }

    /// <summary>
    /// Expects hue in degrees and saturation and value in 0..1; alpha is always 1. Components are
    /// rounded to whole 0..255 steps before normalising, so results come in steps of 1/255.
    /// Example: hue 90, saturation 1, value 1 gives sector 1, f 0.5, q 128, and the colour (0.502,
    /// 1, 0).
    /// </summary>
    Color ColorFromHSV(float hue, float saturation, float value)
    {
        // The % 6 folds 360 back to sector 0, so hue 360 is red like hue 0. A negative hue gives a
        // negative sector and falls into the last branch.
        int h = Convert.ToInt32(Mathf.Floor(hue/60f)) % 6;
        float f = hue / 60f - Mathf.Floor(hue / 60f);

        value = value * 255;
        int v = Convert.ToInt32(value);
        int p = Convert.ToInt32(value * (1 - saturation));
        int q = Convert.ToInt32(value * (1 - f * saturation));
        int t = Convert.ToInt32(value * (1 - (1 - f) * saturation));

        float vNorm, pNorm, qNorm, tNorm;
        vNorm = v / 255f;
        pNorm = p / 255f;
        qNorm = q / 255f;
        tNorm = t / 255f;
        float alpha = 1f;
        if (h == 0)
        {
            return new Color(vNorm, tNorm, pNorm, alpha);
        }
        else if (h == 1)
        {
            return new Color(qNorm, vNorm, pNorm, alpha);
        }
        else if (h == 2)
        {
            return new Color(pNorm, vNorm, tNorm, alpha);
        }
        else if (h == 3)
        {
            return new Color(pNorm, qNorm, vNorm, alpha);

        }
        else if (h == 4)
        {
            return new Color(tNorm, pNorm, vNorm, alpha);
        }
        else
        {
            return new Color(vNorm, pNorm, qNorm, alpha);
        }

    }
// Melange 2 couleurs : (max + moy)*0.75 et normalise 255
    public Color  melangeCouleur(Color src1, Color src2)
		{
        // Both inputs are scaled to 0..255 by these fixed factors before blending.
        float vr = 255;
        float vg = 255;
        float vb = 255;

        float vr2 = 255;
        float vg2 = 255;
        float vb2 = 255;

        // Example: red (1, 0, 0) with blue (0, 0, 1) gives about 286.9 for red and blue and 0 for
        // green, which is rescaled to (1, 0, 1). A colour blended with itself gets 1.5 times
        // brighter until its largest component reaches 1. The inputs' alpha is ignored, and the
        // result's alpha is 1.
        float per = 0.75f;
        float rr = per * (Mathf.Max(src1.r * vr, src2.r * vr2) + (src1.r * vr + src2.r * vr2) / 2);
        float gg = per * (Mathf.Max(src1.g * vg, src2.g * vg2) + (src1.g * vg + src2.g * vg2) / 2);
        float bb = per * (Mathf.Max(src1.b * vb, src2.b * vb2) + (src1.b * vb + src2.b * vb2) / 2);

        float temp = Mathf.Max(rr, gg);
        temp = Mathf.Max(temp, bb);
		
		
		// Scaling all three components by one factor keeps their ratios, so the hue survives while
		// the largest component is capped at 255.
		if(temp > 255)
		{
            rr = rr * 255f / temp;
            gg = gg * 255f / temp;
            bb = bb * 255f / temp;
		}
		return new Color(rr/255f,gg/255f,bb/255f);
	}

}

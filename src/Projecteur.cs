/*
 * Drives one simulated stage light from profile data and DMX values. Awake creates the per-fixture
 * lists and places an address label panel under the CanvasForAdresse canvas. init copies the
 * profile into prof3D, sets up Projector materials and, for fixtures without a laserRenderer,
 * calls initFull; initFull configures the spot Light, its LightShafts volume, shadows, intensity
 * and an optional second light. AffecterDmx maps an absolute DMX channel to an entry of
 * listeChannel. DeplacerSource sets the light's position, range, shaft near plane and color alpha
 * from diametreSortie and spotAngle. ActiverProjector and DesactiverProjector switch between
 * showing the beam and showing the address label and pointers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Projecteur : MonoBehaviour
{
	/// <summary>
	/// Beam length in world units; DeplacerSource uses it as the base of the light range (range =
	/// longueurFaisceau + hypothenuse).
	/// </summary>
	public float longueurFaisceau = 10f;
	public int invTilt = 1;
	public int invPan = 1;

	public float longueurCone = 100f;
	public float angle = -1;

	public float scaleZoom = 1f;
	public float scaleFrost = 1f;
	public int indiceForRotation = -1;
	public int idMatrix = -1;
	public int AdresseOriginal = -1;
	public Profile profile;
	public Profile3D prof3D;
	public int adresseDmxDepart;
	public int univers;
	public int identif;
	public string nomProj;
	public int indicePrefab;

	/// <summary>
	/// typeproj picks the branches below: _Glow skips all Light setup and drives matForGlow
	/// instead.
	/// </summary>
	public enum TypeProjecteur { _Beam, _Glow, _Wash, _Other, _MultiBeam };

	public CreateCone CCone;

	public List<Projector> ListeProj;
	public List<Material> listeMatVolumetric;
	public Shader shaderImpact;
	public Shader shaderForVolumetric;
	public GameObject pivotPan;
	public GameObject pivotTilt;
	public List<Effets> listeEffets;
	public List<ChannelData> listeChannel;
	public TypeProjecteur typeproj;
	public Material matForGlow;
	public MeshRenderer lentilleMesh;
	public int indiceMat = 0;
	public List<int> autreIndiceMat;
	public GameObject adresseDmxPrefab;
	public WorldToUi worldUi;
	public LaserRenderer laserRenderer;
	public GameObject gaoForShutter;


	public List<RotationXobjet> listeSousObjet;

	/// <summary>
	/// One color slot per beam; initFull adds one plus one for each extra profile beam, and init
	/// adds one more when there is at most one Projector.
	/// </summary>
	public List<Vector4> coulRGBW;
	public List<Vector3> coulHSV;
	public int chanelTmp;
	public float lastValeur;
	public bool ShadowOn = true;

	/// <summary>
	/// Extra distance added before the shaft near plane is turned into a fraction of the range in
	/// DeplacerSource.
	/// </summary>
	public float decalLight = 0.005f;
	/// <summary>
	/// Floor added to the computed color alpha in DeplacerSource.
	/// </summary>
	public float epsilon = 0.01f;

	/// <summary>
	/// Divides the backward light offset in DeplacerSource; 1 moves the light back by the full
	/// hypothenuse.
	/// </summary>
	public float coeff = 1;

	public GameObject prefabPointeur;
	public List<GameObject> autrePointeur;

	public int specific;

	public GizmoSelect selectG;



	//luminaire specific
	public bool bCanalZoom;

	//scanner specifique
	public bool Clone;
	public CreateCone[] cc;
	public int matricePosX, matricePosY;
	public bool isClone = false;

	//Light specifique
	public Light mLight;
	public LightShafts mLightVolum;
	public GameObject parentForLight;
	public otherLights light2;
	/// <summary>
	/// Set true at the end of initFull and reset to false by init before it calls initFull.
	/// </summary>
	bool initFullOk = false;
	public float alphaColor = 0;
	/// <summary>
	/// Exit diameter of the beam; initFull calls DeplacerSource only above 0.05, and DeplacerSource
	/// overwrites it for MultibeamLyre fixtures.
	/// </summary>
	public float diametreSortie = 0.35f;

	public void Awake()
	{
		listeChannel = new List<ChannelData> ();
		listeEffets = new List<Effets> ();
		autrePointeur = new List<GameObject> ();
		listeMatVolumetric = new List<Material> ();
		coulHSV = new List<Vector3> ();
		coulRGBW = new List<Vector4> ();

		adresseDmxPrefab = Object.Instantiate(Resources.Load("modele/Prefab/panelAdresse") as GameObject) as GameObject;



		if (adresseDmxPrefab == null) {
			Debug.Log ("==> adresseDmxPrefab  est null");
		}
		worldUi = adresseDmxPrefab.GetComponent<WorldToUi> ();

		if (worldUi == null) {
			Debug.Log ("==> adresseDmxPrefab  worldUi est null");
		}
		// Needs a scene object named CanvasForAdresse; passing false keeps the panel's local
		// layout rather than its world position.
		GameObject canvaForAdresse = GameObject.Find ("CanvasForAdresse");
		adresseDmxPrefab.transform.SetParent (canvaForAdresse.transform, false);
		// As the first sibling the label is drawn before the other canvas children, so they draw
		// over it.
		adresseDmxPrefab.transform.SetAsFirstSibling ();
		adresseDmxPrefab.transform.localScale = new Vector3 (1, 1, 1);
		adresseDmxPrefab.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-100f, 100f);

		prof3D = new Profile3D ();
		selectG = GetComponent<GizmoSelect> ();
		if (selectG == null) {
			Debug.Log (" GizmoSelect introuvable sur projecteur");
		}
			
	}

	/// <summary>
	/// Sets up the real-time light path; init calls it only when there is no laserRenderer.
	/// </summary>
	public void initFull(Profile3D prf = null)
	{
		if (typeproj != TypeProjecteur._Glow) {
			if (mLight == null) {
				
				if (parentForLight != null) {
					// The Light and its LightShafts are both taken from parentForLight when they
					// are not assigned directly.
					mLight = parentForLight.GetComponent<Light> ();
				}
			}
			if (mLight) {
				mLight.renderMode = LightRenderMode.ForcePixel;
				mLight.bounceIntensity = 0f;
				mLight.shadowStrength = 1f;
				if (mLightVolum == null) {
					mLightVolum = parentForLight.GetComponent<LightShafts> ();
				}
				modifierShadow (ConfigManager.shadows);
				if (profile != null) {

					mLight.spotAngle = profile.BeamOpening;
				} else {
					Debug.Log (" profile est null");
				}
				if (mLight.cookie == null) {
					mLight.cookie = TextureManager.washTex;
				}
					
				// The shafts are rendered for the main camera only.
				mLightVolum.m_Cameras = new Camera[1];
				mLightVolum.m_Cameras [0] = Camera.main;

				mLightVolum.m_Brightness = 1;
				mLightVolum.m_AttenuationCurveOn = true;
				modifierIntensite ();
                
			}

			if (diametreSortie > 0.05f) {
				DeplacerSource ();
			}

		}


		if (ModeManager.bShowBeam) {

			ActiverProjector ();
		} else {
			
			DesactiverProjector ();
		}

		SetAllQualite ();

		// Example: nbBeam 3 gives one entry here and two in the loop, so three color slots in all.
		coulHSV.Add (Vector3.zero);
		coulRGBW.Add (Vector4.zero);
		if (profile != null) {
			for (int i = 1; i < profile.nbBeam; i++) {
				coulHSV.Add (Vector3.zero);
				coulRGBW.Add (Vector4.zero);
			}
			// A second light is made only for two-beam profiles whose type contains MH, other than
			// MH7, and only once; the beam carrying the gobo wheel gets half the other beam's
			// angle, e.g. 30 becomes 15.
			if (profile.nbBeam == 2 && profile.typeObjet3D.Contains ("MH") && !profile.typeObjet3D.Equals ("MH7") && light2 == null) {
				int indexBeamGobo = profile.GetIndexChanel (lpChannelType.LP_CH_GOBO_WHEEL);
			
				light2 = gameObject.AddComponent<otherLights> ();
				light2.Create (mLight);
				if (indexBeamGobo == 0) {
					mLight.spotAngle = light2.mLight.spotAngle / 2f;
				}
				if (indexBeamGobo == 1) {
					light2.mLight.spotAngle = mLight.spotAngle / 2f;
				}
			}

		}
		initFullOk = true;
	}


	public void ModifierAttenuation ()
	{
	

	}


	/// <summary>
	/// Applies the profile; prf, when given, replaces the profile values in prof3D.
	/// </summary>
	public void init(Profile3D prf = null)
	{
		if (profile != null) {

			if (profile.nbBeam3D > 1) {
				MultiBeam mb = GetComponent<MultiBeam> ();
				if (mb) {
					
					mb.init (profile.nbBeam3D);
				}
			}
			// Material setup runs only when there is exactly one Projector; one color slot is
			// added when there are none or one.
			if (ListeProj.Count <= 1) {
				if (ListeProj.Count == 1) {
					if (laserRenderer != null) {
						Material mat = new Material (shaderForVolumetric);
						mat.name = "volumetricMat";
						// listeMatVolumetric[0] is the laser renderer's first material; the
						// intensity methods write _Intensite to it.
						listeMatVolumetric.Add (laserRenderer.GetComponent<Renderer> ().materials [0]);
					}

					// One material is shared by the Projectors; its shadow texture depends on
					// typeproj and, for beams, on specific.
					Material matty = new Material (shaderImpact);
					if (typeproj == TypeProjecteur._Wash) {
						matty.SetTexture ("_ShadowTex", TextureManager.washTex);
						matty.SetVector ("_Position", ListeProj [0].gameObject.transform.position);
					} else if (typeproj == TypeProjecteur._Beam) {
						if (specific == 1) {
							matty.SetTexture ("_ShadowTex", TextureManager.Tex6);
						} else if (specific == 2) {
							matty.SetTexture ("_ShadowTex", TextureManager.Tex5);
						} else {
							matty.SetTexture ("_ShadowTex", TextureManager.washTex);
						}
						matty.SetTexture ("_FalloffTex", TextureManager.fogTex);
						matty.SetVector ("_Position", ListeProj [0].gameObject.transform.position);

					}
					for (int i = 0; i < ListeProj.Count; i++) {

						ListeProj [i].material = matty;
						// Example: puissanceLampe 6 gives _Intensite 0.5.
						ListeProj [i].material.SetFloat ("_Intensite", profile.puissanceLampe / 12.0f);
						ListeProj [i].ignoreLayers = LayerMask.GetMask (new string[]{ "projector" });
					}

				}
				coulHSV.Add (Vector3.zero);
				coulRGBW.Add (Vector4.zero);
			}



			// Every Projector is hidden first and shown again only when beams are displayed.
			for (int i = 0; i < ListeProj.Count; i++) {
				ListeProj [i].gameObject.SetActive (false);
			}
			//pour les laserRenderer et les lyre multi
			if (ModeManager.bShowBeam == true) {

				ActiverProjector ();
			}
		} else {
			Debug.Log (" le profile du projecteur est null");
		}

		// Without prf, prof3D is filled from the profile; a name of *** is replaced by the profile
		// name.
		if (prf == null && profile != null) {
			prof3D.BeamOpening = profile.BeamOpening;
			prof3D.SetAmpliPan (profile.AmpliPan);
			prof3D.SetAmpliTilt (profile.AmpliTilt);
			prof3D.TimePan = profile.TimePan;
			prof3D.TimeTilt = profile.TimeTilt;

			prof3D.puissanceLampe = profile.puissanceLampe;
			prof3D.ParamValide = true;
			if (prof3D.nomProfile == "***") {
				prof3D.nomProfile = profile.nomProfile;
			}

			prof3D.SetSensRotation (profile.sensRotation);
			modifierIntensite ();
		} else {
			if(prf!=null)
			{
				prof3D.copy (prf);
				modifierGenererShadow (prf.shadow);
				if (profile != null) {
					// The profile opening is overwritten only by values above 1.
					if (prf.BeamOpening > 1) {
						profile.BeamOpening = prf.BeamOpening;
					}
				}

			}
			modifierIntensite ();
		}

		// The flag is reset here, then initFull runs for non-laser fixtures only.
		initFullOk = false;
		if (laserRenderer == null) {
			initFull (null);
		}
	}

	/// <summary>
	/// Index 1 returns the second light only for two-beam profiles; any other case returns the main
	/// light.
	/// </summary>
	public Light GetLightActif(int index)
	{
		if (profile.nbBeam == 2) {
			if (index == 1) {
				return light2.mLight;
			} else {
				return mLight;
			}
		} else {
			return mLight;
		}
	}

	public Light GetLight2()
	{
		if (light2 != null) {
			return light2.mLight;
		}
		return null;
	}


	// Update is called once per frame
	public void LateUpdate()
	{
		
		if (Input.GetKeyDown (KeyCode.Tab)) {
			// Tab cycling works only while the fixture is on layer 2.
			if (gameObject.layer == 2) {
				//voir les differentes rotation du projecteur dans le scene view
				ActiverNextFils ();

			}
		}

	}

	/// <summary>
	/// Cycles -1, 0 … Count-1 and back to -1, where -1 means no sub object is active; with two sub
	/// objects: -1, 0, 1, -1.
	/// </summary>
	public void ActiverNextFils()
	{
		desactiverFils ();
		indiceForRotation++;
		if (indiceForRotation >= listeSousObjet.Count) {
			indiceForRotation = -1;
		}
		activerFils ();
	}

	public void desactiverFils()
	{
		if (indiceForRotation >= 0 && indiceForRotation < listeSousObjet.Count) {
			listeSousObjet [indiceForRotation].Desactiver ();
		}
	}

	/// <summary>
	/// Also resets the index, so the next cycle starts from the first sub object.
	/// </summary>
	public void desactiverAllFils()
	{
		if (indiceForRotation >= 0 && indiceForRotation < listeSousObjet.Count) {
			listeSousObjet [indiceForRotation].Desactiver ();
			indiceForRotation = -1;


		}
	}

	public void activerFils()
	{
		if (indiceForRotation >= 0 && indiceForRotation < listeSousObjet.Count) {
			listeSousObjet [indiceForRotation].Activer ();
		}
	}

	public bool AffecterDmx(int canal, int valeur)
	{
		// Example: universe 1, start address 10 and channel 525 give 525 - 512 - 10 = 3; a result
		// outside listeChannel returns false and no value is written.
		chanelTmp = canal - univers * 512 - adresseDmxDepart; 

		if ( chanelTmp >= listeChannel.Count || chanelTmp < 0) {
			return false;
		}
	
		listeChannel [chanelTmp].modifierValeurDMX (valeur);

		return true;
	}



	public void modifierAngle()
	{
	}

	public void SetSizeGlow(float val)
	{
		
		// Example: 250 becomes a glow offset of 0.25.
		float result = val / 1000f;
		matForGlow.SetFloat ("_MKGlowOffSet", result);

	}

		
	public void SetLongueurFaiceau(float val)
	{
		longueurFaisceau = val;
		DeplacerSource ();
	}
		
	public void DeplacerSource()
	{
		MultibeamLyre mml = GetComponent<MultibeamLyre> ();
		if (mml != null) {
			// For a matrix, diameter = longest side × spot size, e.g. 5 columns × 3 rows at 0.1
			// gives 0.5; the _Other type uses 0.075 per column.
			if (mml.type == MultibeamLyre.TypeProj._Matrix) {
				if (profile != null) {
					float spz = mml.getSpotSize (profile.dim);
					int longestSide = Mathf.Max (mml.nbColonne, mml.nbLigne);
					diametreSortie = longestSide * spz;
				}
			} else if (mml.type == MultibeamLyre.TypeProj._Other) {
				//diametre de sortie
				diametreSortie = (mml.nbColonne * 0.075f);
			}
		}

		float hypothenuse = 0.05f;
		if (mLight) {
			// Distance behind the lens at which a cone of spotAngle is diametreSortie wide: 0.35
			// at 20° gives 0.175 / tan 10° ≈ 0.99.
			hypothenuse = diametreSortie / 2f / Mathf.Tan ((mLight.spotAngle / 2f) * Mathf.PI / 180f);
		}
		float dl = -hypothenuse / coeff;
		if (mLight) {
			// The light is moved back along local Z so its cone passes through the lens opening.
			mLight.gameObject.transform.localPosition = new Vector3 (0, 0, dl);
		}

		//si on voit pas le light shaft ==> augmenter decalLight
		float spp = (decalLight + hypothenuse) / (longueurFaisceau + hypothenuse);
		if (mLightVolum) {
			mLightVolum.m_SpotNear = spp;
		}

		if (mLight) {
			mLight.range = longueurFaisceau + hypothenuse;
		}
		Color baseColor = Color.white;
		if (mLight) {
			baseColor = mLight.color;
		}
		float alpha = 0;
		if (mml != null) {
			// Multibeam alpha grows with (size + 1); otherwise alpha = hypothenuse / range +
			// epsilon, e.g. 0.99 / 10.99 + 0.01 ≈ 0.10.
			int val = (int)mml.size + 1;
			if (mLight) {
				alpha = val * (Mathf.Abs (hypothenuse) / Mathf.Abs (Mathf.Tan (mLight.spotAngle * 0.5f * Mathf.Deg2Rad))/255f) +epsilon;
			}
		} else {
			if (mLight) {
				alpha = hypothenuse / mLight.range + epsilon;
			}
		}
		baseColor.a = alpha;
		alphaColor = alpha;
		if (mLight) {
			mLight.color = baseColor;
		}
		if (light2) {
			// The second light gets the same offsets but keeps its own color.
			light2.DeplacerSource (dl, spp, hypothenuse, light2.mLight.color);
		}

	}

	public void modifierAngle(float angleMin,float angleMax)
	{
		Debug.Log ("obsolete");
	}

	/// <summary>
	/// ShadowOn gates turning shadows on: modifierShadow(true) does nothing when it is false, while
	/// modifierShadow(false) always turns them off.
	/// </summary>
	public void modifierGenererShadow(bool b)
	{
		ShadowOn = b;
		modifierShadow (b);
	}

	public void modifierShadow (bool shadow)
	{
		if (shadow) {
			if (mLight != null && ShadowOn == true) {			
				mLight.shadows = LightShadows.Hard;
				// Adds the Import layer bit to the shaft culling mask; the off branch clears only
				// that bit.
				mLightVolum.m_CullingMask = mLightVolum.m_CullingMask | (1 << LayerMask.NameToLayer ("Import"));
				if (light2) {
					light2.mLight.shadows = LightShadows.Hard;
					light2.mLightVolum.m_CullingMask = light2.mLightVolum.m_CullingMask | (1 << LayerMask.NameToLayer ("Import"));
				}
			}
		} else {
			if (mLight != null) {
				mLight.shadows = LightShadows.None;
				mLightVolum.m_CullingMask = mLightVolum.m_CullingMask & ~(1 << LayerMask.NameToLayer ("Import"));
				if (light2) {
					light2.mLight.shadows = LightShadows.None;
					light2.mLightVolum.m_CullingMask = light2.mLightVolum.m_CullingMask & ~(1 << LayerMask.NameToLayer ("Import"));
				}
			}
		}
	}

	public void ModifierOpenBeam(float alpha)
	{
		// prof3D keeps the opening as an int, e.g. 22.7 becomes 22, while the Light gets the exact
		// float.
		prof3D.BeamOpening = (int)alpha;
		if (mLight != null) {
			mLight.spotAngle = alpha;
			if (light2) {
				light2.ModifierAngle (alpha);
			}
			// Rerun because the backward offset, range and alpha all depend on spotAngle.
			DeplacerSource ();
		} else {
			if (laserRenderer != null) {
				laserRenderer.modifierOpenBeam (alpha);
			}
		}
	}

	public void DesactiverProjector()
	{
		// With beams hidden, the address label shows only while the fixture itself is active, and
		// all pointers are shown.
		if (this.gameObject.activeSelf) {
			worldUi.gameObject.SetActive (true);
		}
		if (prefabPointeur != null) {
			prefabPointeur.SetActive (true);
		}
		foreach (GameObject ut in autrePointeur) {
			ut.SetActive (true);
		}
		if (laserRenderer == null) {
			
			if (mLight) {
				
				mLight.gameObject.SetActive (false);
			}
			if (light2) {
				light2.Activation (false);
			}
		} else {
			laserRenderer.gameObject.SetActive (false);
		}
	}

	public void ActiverProjector()
	{
		worldUi.gameObject.SetActive (false);
		if (prefabPointeur != null) {
			prefabPointeur.SetActive (false);
		}
		foreach (GameObject ut in autrePointeur) {
			ut.SetActive (false);
		}


		// Glow fixtures never turn on a Light; the laser renderer is shown only when isMode3D
		// holds.
		if (typeproj != TypeProjecteur._Glow) {
			if (mLight != null) {
				mLight.gameObject.SetActive (true);
			}
			if (light2) {
				light2.Activation (true);
			}

		}

		if (laserRenderer && isMode3D()) {
			laserRenderer.gameObject.SetActive (true);
		}
	}

	bool isMode3D()
	{
		// True when the camera background is nearly black: r + g + b below 0.1.
		float sommeFond = Camera.main.backgroundColor.r + Camera.main.backgroundColor.g + Camera.main.backgroundColor.b ;
		if (sommeFond < 0.1) {
			return true;
		} else {
			return false;
		}
	}

	public void showAdresse(bool showAdresseDMX)
	{
		if (showAdresseDMX) {
			
			// Shows a 1-based address, e.g. start 0 displays 1; otherwise the fixture identifier
			// is shown.
			worldUi.adresser(adresseDmxDepart + 1);
		} else {
			worldUi.indexer(identif);
		}
	}

	public void ActiverCone(bool activation)
	{
		if (mLightVolum) {
			if (activation == true) {
				// Turning the shafts on also requires the gizmo's BeamVisible flag; turning them
				// off is unconditional.
				if (selectG.BeamVisible) {
					mLightVolum.enabled = true;
					if (light2) {
						light2.ActivationVolumetric (true);
					}
				}
			} else {
				mLightVolum.enabled = false;
				if (light2) {
					light2.ActivationVolumetric (false);
				}
			}
		}
	}
		
	public void modifierIntensite()
	{
		

		if (profile != null) {

			if (typeproj == TypeProjecteur._Glow) {
				// Example: puissanceLampe 8 gives glow power 8 / 10 + 0.2 = 1.0.
				float result = prof3D.puissanceLampe / 10.0f + 0.2f;
				matForGlow.SetFloat ("_MKGlowPower", result);
			} else {
				if (mLight != null) {

					// Example: coefficient 1 and puissanceLampe 3 give 0.5 + 1.5 = 2.0.
					mLight.intensity = TextureManager.coefGlobalIntensity * (0.5f + prof3D.puissanceLampe / 2.0f);

					Shutter s = GetComponent<Shutter>();
					Dimmer d = GetComponent<Dimmer>();

					if (light2) {
						light2.SetIntensity (mLight.intensity);
					}
					if (s != null) {
						s.intensiteMax = mLight.intensity;
					}
					if (d != null) {
						d.ModifierIntensiteMax (mLight.intensity);
					}
					// GarderFerme runs after the shutter maximum has been updated.
					if (s != null) {
						s.GarderFerme ();
					}
				} else {
					if (laserRenderer != null) {
						// Laser fixtures get the full coefficient on the volume and a quarter of
						// it on the impact.
						listeMatVolumetric [0].SetFloat ("_Intensite", TextureManager.coefGlobalIntensity);
						ListeProj [0].material.SetFloat ("_Intensite", TextureManager.coefGlobalIntensity * 0.25f);
					}

				}
			}

		}

	}

	/// <summary>
	/// type chooses which global coefficient to reapply: 0 general, 1 beams, 2 wash and multibeam,
	/// 3 glow, 4 laser; each case acts only on fixtures of its category.
	/// </summary>
	public void ModifierIntensite(int type)
	{
		switch (type) 
		{
		case 0:
			modifierIntensite();
			break;
		case 1:
			if (typeproj == TypeProjecteur._Beam) {
				if (mLight != null) {
					mLight.intensity = TextureManager.coefGlobalIntensitySpot * (0.5f + prof3D.puissanceLampe / 2.0f);
				
					Shutter s = GetComponent<Shutter>();
					Dimmer d = GetComponent<Dimmer>();

					if (light2) {
						light2.SetIntensity (mLight.intensity);
					}
					if (s != null) {
						s.intensiteMax = mLight.intensity;
					}
					if (d != null) {
						d.ModifierIntensiteMax (mLight.intensity);
					}
					if (s != null) {
						s.GarderFerme ();
					}
				}
			}

			break;
		case 2:
			if (typeproj == TypeProjecteur._Wash || typeproj == TypeProjecteur._MultiBeam) {
				if (mLight != null) {

					mLight.intensity = TextureManager.coefGlobalIntensityWash * (0.5f + prof3D.puissanceLampe / 2.0f);
					Shutter s = GetComponent<Shutter>();
					Dimmer d = GetComponent<Dimmer>();
					if (light2) {
						light2.SetIntensity (mLight.intensity);
					}
					if (s != null) {
						s.intensiteMax = mLight.intensity;
					}
					if (d != null) {
						d.ModifierIntensiteMax (mLight.intensity);
					}
					if (s != null) {
						s.GarderFerme ();
					}
				}
			}
			break;
		case 3:
			if (typeproj == TypeProjecteur._Glow) {
				float result = TextureManager.coefGlobalIntensityLed * (prof3D.puissanceLampe / 10.0f + 0.2f);
				matForGlow.SetFloat ("_MKGlowPower", result);
			}

			break;
		case 4:
			if (laserRenderer != null) {
				listeMatVolumetric [0].SetFloat ("_Intensite", TextureManager.coefGlobalIntensityLaser);
				ListeProj [0].material.SetFloat ("_Intensite", TextureManager.coefGlobalIntensityLaser*0.25f);
			}
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// Writes prof3D back into the profile, the reverse of init, then reapplies intensity.
	/// </summary>
	public void modifierParametre()
	{
		if (profile != null) {
			profile.AmpliPan = prof3D.GetAmpliPan ();
			profile.AmpliTilt = prof3D.GetAmpliTilt ();
			profile.TimePan = prof3D.TimePan;
			profile.TimeTilt = prof3D.TimeTilt;
			profile.puissanceLampe = prof3D.puissanceLampe;
			modifierIntensite ();
		} else {
			Debug.LogWarning (" le profile est null pour modifier parametre");
		}
	}

	public void ModifierIntensiteOmbre(float val)
	{
		Debug.Log (" modifier ombre :"+val);
		if (mLight != null) {
			mLight.shadowStrength = val;
		}
	}

	public void modifierRendu(bool etat)
	{
		Debug.Log (" obsolettte");
	}	

	public void SetAllQualite()
	{
		if (mLight == null || mLightVolum == null)
		{
			return;
		}
		// Levels 0 and 1 leave lights unchanged; 2 turns shadows off, 3 and 4 turn them on, with 4
		// doubling the epipolar lines.
		switch(ConfigManager.qualite)
		{
		case 0: //laser
			break;

		case 1://Wash
			break;

		case 2://Ambient
			
			modifierShadow (false);
			ModifierQualiteVolumetric(1);
			break;
		case 3://dayLight
			modifierShadow (true);
			ModifierQualiteVolumetric(1);			
			break;
		case 4://headPhone
			modifierShadow (true);
			ModifierQualiteVolumetric(2);
			break;
		case 5://CpuMaster
			// This level forces hard shadows whatever ShadowOn holds and sets the shaft mask to
			// the Import layer alone.
			mLight.shadows = LightShadows.Hard;
			mLightVolum.m_CullingMask = (1 << LayerMask.NameToLayer ("Import"));
			if (light2) {
				light2.mLight.shadows = LightShadows.Hard;
				light2.mLightVolum.m_CullingMask = (1 << LayerMask.NameToLayer ("Import"));
			}
			ModifierQualiteVolumetric(2);
			break;
		default:
			break;
		}
	}
		
	public void ModifierQualiteVolumetric(int coef)
	{
		if (mLightVolum != null) {
			// coef 1 gives 256 lines and 2 gives 512.
			mLightVolum.m_EpipolarLines = coef * 256;
		}
		if (light2) {
			light2.mLightVolum.m_EpipolarLines = 256 * coef;
		}
	}
}

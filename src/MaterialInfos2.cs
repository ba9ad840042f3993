/*
 * Edits one material slot, indexMaterial, on every selected object. init fills the texture
 * preview, UV fields and colour swatch from the first selected object, or from a group's first
 * child, and wires the colour button to the shared HSVPicker. Colour, texture and UV changes are
 * written to each selected GizmoSelect, and for GroupeManager groups to each child in listeFils.
 * The slot is found by counting materials in order across the renderers' sharedMaterials. Those
 * are shared assets, so every renderer using the same material changes too. Texture replacements
 * are recorded through ActionManager before they are applied.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class MaterialInfos2 : MonoBehaviour {
	public Slider sliderUV;
	public Button couleur;
	public RawImage textur;
	public DropTexture texDrop; 
	public InputField inputU;
	public InputField inputV;
	public GameObject gaoSelect;
	public GizmoSelect gizmoSelect;// Gizmo de l'objet a manipulé
	public Color coul;
	public Color tmpColor; 
	HSVPicker pick;
	public Button boutonValiderColor;
	public int indiceMaterial;
	public string targetMat;
	public Image imageColor;
	public ReglageScene sceneEnv;
	public int indexMaterial =0;
	public ObjectManager managerObjet;
	public List<Material> listeMat;
	/// <summary>
	/// Requires at least one selected object, because element 0 is read with no check.
	/// </summary>
	public void init(int indice)
	{
		if (managerObjet.listeObjetSelected [0].tag == "GROUPE") {
		
			GroupeManager cg = managerObjet.listeObjetSelected [0].GetComponent<GroupeManager> ();
			gizmoSelect = cg.listeFils [0];
		}
		else{
			gizmoSelect = managerObjet.listeObjetSelected [0].GetComponent<GizmoSelect> ();
		}
		if (gizmoSelect != null) {
			// Default colours are built on demand when the list is still empty.
			if (gizmoSelect.couleurParDefaut.Count == 0) {
				gizmoSelect.initmaterial ();
			}
			// An out-of-range index leaves tmpColor at whatever it held before.
			if (indice >= 0 && indice < gizmoSelect.couleurParDefaut.Count) {
				tmpColor = gizmoSelect.couleurParDefaut [indice];
			}
		}
		indexMaterial = indice;
		listeMat = new List<Material>();
		// initTableau reads indexMaterial, so indexMaterial must be assigned first.
		initTableau ();//listeMat
		if (gizmoSelect != null && indice >= 0 && indice < gizmoSelect.matParDefaut.Count) {

			Material m = getTexture (gizmoSelect.matParDefaut [indice]);
			if (m != null) {
				if (m.mainTexture != null) {
					textur.texture = m.mainTexture;
					sliderUV.value = m.mainTextureScale.x;
					inputU.text = m.mainTextureScale.x.ToString ();
					inputV.text = m.mainTextureScale.y.ToString ();
				}
			} else {
				textur.texture = null;
			}
		}
		// affectation de la couleur 
		Color coul = tmpColor;
		// Only the swatch treats alpha 0 as opaque; tmpColor keeps its stored alpha.
		if (coul.a == 0) {
			coul.a = 1f;
		}
		imageColor.color = coul;
		texDrop.matinfos = this; 
		pick = ObjectManager.gColorPicker.GetComponent<HSVPicker> ();
		pick.bEnvironement = false;
		boutonValiderColor = pick.boutonValider;
		// The picker gets this slot's material from every selected object, not only from the first
		// one.
		pick.tabMat = listeMat.ToArray ();
		pick.currentColor = tmpColor;
		// Each call adds another listener; OnDisable removes them all.
		couleur.onClick.AddListener (()=> {
			// forcer l'update des valeurs des inputfields.
			pick.UpdateInputs ();

			indexMaterial = indice; 
			ObjectManager.gColorPicker.SetActive (true);
			// mise a jour de la couleur avec la couleur par defaut
			pick.AssignColor (tmpColor);

			pick.tmpColor = tmpColor;
			float ff = tmpColor.a;
			// A near-transparent default, with alpha below 0.05, is shown on the slider as fully
			// opaque.
			if (ff < 0.05f) {
				ff = 1f;
			}
			pick.alphaSlider.value = ff;
			// Needs at least one material in listeMat, filled by initTableau.
			pick.tmpShader = listeMat[0].shader.name;
			boutonValiderColor = pick.boutonValider;
			// Clearing first makes the shared validate button run only this panel's
			// ValiderCouleur.
			boutonValiderColor.onClick.RemoveAllListeners ();
			boutonValiderColor.onClick.AddListener(()=>{
				ValiderCouleur();
			});
		});
	}
	/// <summary>
	/// Returns the first material with exactly this name across gizmoSelect's renderers, or null
	/// when there is none.
	/// </summary>
	public Material getTexture(string name)
	{
		foreach(Renderer renderer in gizmoSelect.arrayRenderer)
		{
			foreach (Material mm in renderer.sharedMaterials) 
			{
				if (mm.name.Equals (name)) 
				{
					return mm;
				}
			}
		}
		return null;
	}
	public void initTableau() // listeMat
	{
		foreach (GameObject go in managerObjet.listeObjetSelected) 
		{
			GizmoSelect cc = go.GetComponent<GizmoSelect> ();
			if (cc != null) {
				int cptMat = 0;
				foreach (Renderer renderer in cc.arrayRenderer) 
				{
					// Renderers on the "glow" layer are skipped and do not advance the slot count.
					if (renderer.gameObject.layer != LayerMask.NameToLayer ("glow")) {
						foreach (Material mm in renderer.sharedMaterials) {
							// Slot trace: renderers [A,B] and [C] with indexMaterial 2 give A=0
							// and B=1, then C=2 matches. Incrementing before break pushes the
							// count past the index, so later renderers cannot match again.
							if (cptMat == indexMaterial) {
								listeMat.Add (mm);
								cptMat++;
								break;
							}
							cptMat++;
						}
					}
				}
			} else {
				GroupeManager cg = go.GetComponent<GroupeManager> ();
				if (cg != null) {
					foreach (GizmoSelect giz in cg.listeFils) {
						int cptMat = 0;
						foreach (Renderer renderer in giz.arrayRenderer) {
							if (renderer.gameObject.layer != LayerMask.NameToLayer ("glow")) {
								foreach (Material mm in renderer.sharedMaterials) {
									if (cptMat == indexMaterial) {
										listeMat.Add (mm);
										cptMat++;
										break;
									}
									cptMat++;
								}
							}
						}
					}
				}
			}
		}
	}
	public void modifierTex (Texture tex)
	{
		foreach (GameObject go in managerObjet.listeObjetSelected) 
		{
			GizmoSelect cc = go.GetComponent<GizmoSelect> ();
			if (cc != null) {
				int cptMat = 0;
				foreach (Renderer renderer in cc.arrayRenderer) 
				{
					foreach (Material mm in renderer.sharedMaterials) 
					{
						if (cptMat == indexMaterial) {
							// The action is recorded before SetTexture so that it captures the
							// texture being replaced.
							AjouterAction (Actions.TypeAction._Texturer, go, mm.GetTexture ("_MainTex"), mm);
							mm.SetTexture ("_MainTex", tex);
							cptMat++;
							break;
						}
						cptMat++;
					}
				}
			} else {
				GroupeManager cg = go.GetComponent<GroupeManager> ();
				if (cg != null) {
					foreach (GizmoSelect giz in cg.listeFils) {
						int cptMat = 0;
						foreach (Renderer renderer in giz.arrayRenderer) {
							foreach (Material mm in renderer.sharedMaterials) {
								if (cptMat == indexMaterial) {
									AjouterAction (Actions.TypeAction._Texturer, go, mm.GetTexture ("_MainTex"), mm);
									mm.SetTexture ("_MainTex", tex);
									cptMat++;
									break;
								}
								cptMat++;
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Loads from a given material; the colour comes from gizmoSelect's first default colour when
	/// gizmoSelect is set, otherwise from the material itself.
	/// </summary>
	public void init(Material mat)
	{
		// Scale and preview are taken only when the material has a main texture.
		if (mat.mainTexture!=null ) {

			sliderUV.value = mat.mainTextureScale.x;
			textur.texture = mat.mainTexture;
			inputU.text = mat.mainTextureScale.x.ToString ();
			inputV.text = mat.mainTextureScale.y.ToString ();
		} else {
			textur.texture = null;
		}
		if (gizmoSelect != null) {
			if (gizmoSelect.couleurParDefaut.Count == 0) {
				gizmoSelect.initmaterial ();
			}
			tmpColor = gizmoSelect.couleurParDefaut [0];
		}
		else
		{
			tmpColor = mat.color;
		}
		// affectation de la couleur 
		Color coul = tmpColor;
		if (coul.a==0)
		{
			coul.a =1f;
		}

		pick = ObjectManager.gColorPicker.GetComponent<HSVPicker>();
		boutonValiderColor = pick.boutonValider;
		pick.currentColor = coul;
		pick.UpdateInputs ();
		couleur.onClick.AddListener(()=>{
			
			ObjectManager.gColorPicker.SetActive(true);
			pick.AssignColor(tmpColor);
			pick.tmpColor = tmpColor;
			boutonValiderColor = pick.boutonValider;
			boutonValiderColor.onClick.RemoveAllListeners();
			boutonValiderColor.onClick.AddListener(()=>{
				
				ValiderCouleur();
				
			});
			
		});
	}
	public void changerCouleur()
	{}
	public void ValiderCouleur()
	{
		// Alpha comes from pick.alpha, not from the alpha of currentColor.
		Color coulActive = new Color (pick.currentColor.r, pick.currentColor.g, pick.currentColor.b, pick.alpha);
		foreach (GameObject go in managerObjet.listeObjetSelected) 
		{
			GizmoSelect cc = go.GetComponent<GizmoSelect> ();
			if (cc != null) {
				// The stored default colour is updated only when the slot exists in
				// couleurParDefaut; the material colour is set regardless.
				if (indexMaterial < cc.couleurParDefaut.Count) {
					cc.couleurParDefaut [indexMaterial] = coulActive;
				}
				int cptMat = 0;
				foreach (Renderer renderer in cc.arrayRenderer) 
				{
					foreach (Material mm in renderer.sharedMaterials) 
					{
						if (cptMat == indexMaterial) {
							mm.color = coulActive;
							cptMat++;
							break;
						}
						cptMat++;
					}
				}
			} else {
				GroupeManager cg = go.GetComponent<GroupeManager> ();
				if (cg != null) {
					foreach (GizmoSelect giz in cg.listeFils) {
						if (indexMaterial < giz.couleurParDefaut.Count) {
							giz.couleurParDefaut [indexMaterial] = coulActive;
						}
						int cptMat = 0;
						foreach (Renderer renderer in giz.arrayRenderer) {
							foreach (Material mm in renderer.sharedMaterials) {
								if (cptMat == indexMaterial) {
									mm.color = coulActive;
									cptMat++;
									break;
								}
								cptMat++;
							}
						}
					}
				}
			}
		}
		// Hiding the picker ends the edit; the swatch shows the picker colour with its own alpha.
		imageColor.color = pick.currentColor;
		pick.gameObject.SetActive (false);
	}
	/// <summary>
	/// Matches colours by material name among gaoSelect's GizmoSelect children instead of by slot
	/// index. This relies on matParDefaut having at least as many entries as couleurParDefaut.
	/// </summary>
	public void ValiderCouleurOld()
	{
		if (gaoSelect != null) {
			GizmoSelect[] gso= gaoSelect.GetComponentsInChildren<GizmoSelect>();
			foreach(GizmoSelect gl in gso)
			{
				for (int gg = 0; gg < gl.couleurParDefaut.Count; gg++) {
					if (gl.matParDefaut [gg].Equals (pick.matt.name)) {
						Color tt = new Color (pick.currentColor.r, pick.currentColor.g, pick.currentColor.b, pick.alpha);
						gl.couleurParDefaut [gg] = tt;
					}
				}
	
			}
		} else {
			// Without gaoSelect, the picker material is written directly with alpha 0.
			Color tt = new Color (pick.currentColor.r, pick.currentColor.g, pick.currentColor.b, 0);
			pick.matt.color = tt;
		}
		imageColor.color = pick.currentColor;

		pick.gameObject.SetActive (false);
	}
	public void modifierUV()
	{
		foreach (GameObject go in managerObjet.listeObjetSelected) {
			GizmoSelect cc = go.GetComponent<GizmoSelect> ();
			if (cc != null) {
				int cptMat = 0;
				foreach (Renderer renderer in cc.arrayRenderer) 
				{
					foreach (Material mm in renderer.sharedMaterials) 
					{
						if (cptMat == indexMaterial) {
							// The slider sets the same tiling on both axes, and the two text
							// fields then show that one value.
							mm.mainTextureScale = new Vector2 (sliderUV.value, sliderUV.value);
							cptMat++;
							break;
						}
						cptMat++;
					}
				}
			} else {
				GroupeManager cg = go.GetComponent<GroupeManager> ();
				if (cg != null) {
					foreach (GizmoSelect giz in cg.listeFils) {
						int cptMat = 0;
						foreach (Renderer renderer in giz.arrayRenderer) {
							foreach (Material mm in renderer.sharedMaterials) {
								if (cptMat == indexMaterial) {
									mm.mainTextureScale = new Vector2 (sliderUV.value, sliderUV.value);
									cptMat++;
									break;
								}
								cptMat++;
							}
						}
					}
				}
			}
		}
		inputU.text = sliderUV.value.ToString ();
		inputV.text = sliderUV.value.ToString ();
	}
	public void retirerTexture()
	{
		// Passing null clears the slot texture on every selected object, and an action is recorded
		// for each one.
		modifierTex (null);
		textur.texture = null;
		ConfigManager.modifierScene ();
		// sceneEnv is optional; texDrop.mat is read only when sceneEnv is set.
		if (sceneEnv != null) {
			sceneEnv.retirerTexture (texDrop.mat.name);
		}

	}
	public void OnDisable()
	{
		// Detaches this panel from the shared picker so that a later panel does not inherit its
		// listeners or material.
		if (ObjectManager.gColorPicker != null) {
			HSVPicker hsvv = ObjectManager.gColorPicker.GetComponent<HSVPicker> ();
			hsvv.matt = null;
			if(boutonValiderColor !=null)
				boutonValiderColor.onClick.RemoveAllListeners ();
			couleur.onClick.RemoveAllListeners ();
		}
	}
	// code dupliqué 
	public void ModifierUVInput()
	{
		// Both fields must be non-empty and must parse with the current culture; for example, U
		// "2" with V "abc" changes nothing.
		if (inputU.text.Length == 0 || inputV.text.Length==0)
			return;
		float uu;
		float vv;
		Vector2 uv;
		bool retu = float.TryParse (inputU.text, out uu);
		bool retv = float.TryParse (inputV.text, out vv);
		if (retu && retv) {
			uv = new Vector2 (uu, vv);
		} else {
			return;
		}
		foreach (GameObject go in managerObjet.listeObjetSelected) {
			GizmoSelect cc = go.GetComponent<GizmoSelect> ();
			if (cc != null) {
				int cptMat = 0;
				foreach (Renderer renderer in cc.arrayRenderer) 
				{
					foreach (Material mm in renderer.sharedMaterials) 
					{
						if (cptMat == indexMaterial) {
							mm.mainTextureScale = uv;
							cptMat++;
							break;
						}
						cptMat++;
					}
				}
			} else {
				GroupeManager cg = go.GetComponent<GroupeManager> ();
				if (cg != null) {
					foreach (GizmoSelect giz in cg.listeFils) {
						int cptMat = 0;
						foreach (Renderer renderer in giz.arrayRenderer) {
							foreach (Material mm in renderer.sharedMaterials) {
								if (cptMat == indexMaterial) {
									mm.mainTextureScale = uv;
									cptMat++;
									break;
								}
								cptMat++;
							}
						}
					}
				}
			}
		}
	}
	public void ReinitTexture ()
	{
		// Needs gizmoSelect, normally assigned by init(int).
		textur.texture = gizmoSelect.ReInitTexture(indexMaterial);
	}
	public void AjouterAction(Actions.TypeAction typ, GameObject gg, Texture t, Material m)
	{
		
		// enregistrement d'action.
		Actions ac= new Actions();
		ac.listeObjet.Add(gg);
		ac.typeAction = typ;
		// The "as" cast yields null when the previous texture is not a Texture2D.
		ac.texture = t as Texture2D;
		ac.matTmp = m;
		ActionManager.Actionner (ac);
	}
}

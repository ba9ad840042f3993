/*
 * Manages named layers, each with visibility, wireframe and colour settings, and keeps three views
 * in step with listeLayer: one row prefab per layer under panelParent, and three dropdowns listing
 * "None" followed by the layer names. A layer's position in listeLayer is its index, so dropdown
 * option i+1 is layer i, and each row's StructLayer.index must match the same position. Changes to
 * a layer reach scene objects by walking managerObjet's object list, matching GizmoSelect layers
 * by name and looking inside GROUPE-tagged objects at their children. It also fills and clears a
 * legend panel and shows a logo texture.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Serializable record of one layer; index mirrors its position in listeLayer, and imageButton is
/// the row image that shows the layer colour.
/// </summary>
[System.Serializable]
public class MyLayer{
	public MyLayer(string n, bool v, bool f, Color c, int i, Image im){
		name = n;
		visible = v;
		filaire = f;
		couleur = c;
		index = i;
		imageButton = im;
	}
	public string name = string.Empty;
	public bool visible = true;
	public bool filaire = false;
	public Color couleur = Color.white;
	public int index;
	public Image imageButton;
}

public class LayerManager : MonoBehaviour {
	public ObjectManager managerObjet;
	public List<MyLayer> listeLayer;
	public HSVPicker colorPicker;
    public GameObject prefabLayerElement;
	public GameObject panelParent;
	public Dropdown comboLayer ;
	public Dropdown comboLayerForObjet;
	public Dropdown comboLayerForLight;
	/// <summary>
	/// Position the next row will take; it equals listeLayer.Count once Init has run and must move
	/// with every add and delete.
	/// </summary>
	public int indexCurrent;

	public GameObject fenetreLayer;

	public GameObject parent;
	public GameObject prefabProj;

    public InputField titre;
    public InputField message;

    public string nomImageLogo;
    public RawImage imageLogo;
    public PanelWindowTextureScript WindowTexture;
    public Sprite defaultLogo;
	// Use this for initialization
	void Start () {
        // Init needs indexCurrent at 0, because AjouterLayer writes into listeLayer[indexCurrent]
        // for each layer in turn.
        indexCurrent = 0;
        Init();
	}

    public void MettreIcone()
    {
        Texture2D tex = WindowTexture.getTexture(nomImageLogo);
        // The current logo stays when no texture comes back for that name.
        if (tex != null)
        {
            imageLogo.texture = tex;
        }
    }

    /// <summary>
    /// Keeps the first three layers when tout is false, or none when true, then destroys every row,
    /// empties the dropdowns and rebuilds them from what is left through Init; e.g. five layers
    /// with tout false leave three rows and dropdowns holding None plus three names. The logo goes
    /// back to the default sprite.
    /// </summary>
    public void nettoyer(bool tout)
    {
        int index = 3;
        if (tout)
            index = 0;
        indexCurrent = index;
        while(listeLayer.Count > index)
        {
            listeLayer.RemoveAt(listeLayer.Count - 1);
        }

        comboLayer.ClearOptions();
        comboLayerForObjet.ClearOptions();
        comboLayerForLight.ClearOptions();
        // DestroyImmediate removes the child at once, so childCount drops on each pass; with
        // Destroy the child would remain until the end of the frame and this loop would not end.
        while (panelParent.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(panelParent.transform.GetChild(0).gameObject);
        }

        RectTransform rt = panelParent.GetComponent<RectTransform>();
        // Panel height returns to zero; each row added afterwards grows it by 30.
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, 0);

        indexCurrent = 0;
        Init();
        imageLogo.texture = defaultLogo.texture;
    }

	/// <summary>
	/// Adds None first so that option i+1 matches layer i, then one row and one option per existing
	/// layer.
	/// </summary>
	private void Init () {
		comboLayer.options.Add(new Dropdown.OptionData("None"));
		comboLayerForObjet.options.Add(new Dropdown.OptionData ("None"));
		comboLayerForLight.options.Add(new Dropdown.OptionData ("None"));
		foreach(MyLayer m in listeLayer){
			AjouterLayer (m.name, m.visible, m.filaire, m.couleur);
			comboLayer.options.Add(new Dropdown.OptionData(m.name));
			comboLayerForObjet.options.Add (new Dropdown.OptionData (m.name));
			comboLayerForLight.options.Add (new Dropdown.OptionData (m.name));
			indexCurrent++;
		}
	}

	public void afficherFenetreLayer(){
		fenetreLayer.SetActive (true);
	}

	/// <summary>
	/// Builds the row for a layer that is already at listeLayer[indexCurrent]; the caller advances
	/// indexCurrent. The listeners capture layerInfos and read its index only when they fire, so
	/// renumbering done later by SupprimerLayer reaches them.
	/// </summary>
	public void AjouterLayer(string name, bool visible, bool filaire, Color c){
		GameObject go = (GameObject)Instantiate (prefabLayerElement);
		go.transform.SetParent (panelParent.transform);
		// Each row adds 30 to the panel height; SupprimerLayer takes the same amount off.
		panelParent.GetComponent<RectTransform> ().sizeDelta = panelParent.GetComponent<RectTransform> ().sizeDelta + new Vector2 (0, 30);
		StructLayer layerInfos = go.GetComponent<StructLayer> ();
        layerInfos.nameLayer.text = name;
        layerInfos.visible.isOn = visible;
        layerInfos.filaire.isOn = filaire;
        layerInfos.color.color = c;
        layerInfos.index = indexCurrent;
        // Stored so ValiderCouleur can recolour this row's image later.
        listeLayer[indexCurrent].imageButton = layerInfos.color;
        layerInfos.nameLayer.onEndEdit.AddListener(delegate(string value) { renommerLayer(layerInfos.index, value); });
        layerInfos.visible.onValueChanged.AddListener(delegate(bool value) { ModifierVisible(layerInfos.index, value); });
        layerInfos.filaire.onValueChanged.AddListener(delegate(bool value) { ModifierWireframe(layerInfos.index, value); });
        layerInfos.colorButton.onClick.AddListener(delegate() { OuvrirPickerColor(layerInfos.index); });
        layerInfos.supprimer.onClick.AddListener(delegate (){ SupprimerLayer(layerInfos.index); });
	}

	/// <summary>
	/// The layer is chosen by colorPicker.layerIndex, set by OuvrirPickerColor; the row image, the
	/// picker and every object on that layer are then updated.
	/// </summary>
	public void ValiderCouleur(Image im){
		listeLayer [colorPicker.layerIndex].couleur = colorPicker.currentColor;
		listeLayer [colorPicker.layerIndex].imageButton.color = listeLayer [colorPicker.layerIndex].couleur;
		colorPicker.gameObject.SetActive (false);
		ModifierColor (colorPicker.layerIndex, colorPicker.currentColor);
	}

	/// <summary>
	/// Appends a layer with the given settings together with its row and dropdown options; a name
	/// equal to an existing layer's is accepted as is.
	/// </summary>
	public void AjouterNouveauLayer(string name, bool visible, bool filaire, Color c){
		GameObject go = (GameObject)Instantiate (prefabLayerElement);
		go.transform.SetParent (panelParent.transform);
		panelParent.GetComponent<RectTransform> ().sizeDelta = panelParent.GetComponent<RectTransform> ().sizeDelta + new Vector2 (0, 30);
		StructLayer layerInfos = go.GetComponent<StructLayer> ();
		comboLayer.options.Add(new Dropdown.OptionData(name));
		comboLayerForObjet.options.Add (new Dropdown.OptionData (name));
		comboLayerForLight.options.Add (new Dropdown.OptionData (name));
		listeLayer.Add (new MyLayer(name, visible, filaire,c, indexCurrent, layerInfos.colorButton.image));
		layerInfos.nameLayer.text = name;
		layerInfos.visible.isOn = visible;
		layerInfos.filaire.isOn = filaire;
		layerInfos.index = indexCurrent;
		layerInfos.color.color = c;
		layerInfos.nameLayer.onEndEdit.AddListener(delegate(string value){renommerLayer(layerInfos.index, value);});
		layerInfos.visible.onValueChanged.AddListener(delegate(bool value){ModifierVisible(layerInfos.index, value);});
		layerInfos.filaire.onValueChanged.AddListener(delegate(bool value){ModifierWireframe(layerInfos.index, value);});
		layerInfos.colorButton.onClick.AddListener(delegate(){OuvrirPickerColor(layerInfos.index);});
		layerInfos.supprimer.onClick.AddListener(delegate () {SupprimerLayer (layerInfos.index);});
		Button bt = colorPicker.boutonValider;
		// Clearing first leaves the validate button with a single handler, bound to the row just
		// added.
		bt.onClick.RemoveAllListeners ();
		bt.onClick.AddListener (delegate(){ValiderCouleur(layerInfos.color);});
		indexCurrent++;
	}

	/// <summary>
	/// Tries New, then New_0, New_1 and so on until no layer has the name, e.g. with New and New_0
	/// taken it returns New_1.
	/// </summary>
	private string getNomUnique(){
		string res = "New";
		int cpt = 0;
		
		while (Contient(res)) {
			res = "New_" + cpt.ToString();
			cpt++;
		}
		return res;
	}

	/// <summary>
	/// String equality here is exact and case-sensitive.
	/// </summary>
	public bool Contient(string name){
		foreach(MyLayer m in listeLayer){
			if (m.name == name)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the first layer with that name, or null.
	/// </summary>
	public MyLayer Find(string name){
		foreach(MyLayer m in listeLayer){
			if (m.name == name)
				return m;
		}
		return null;
	}

	/// <summary>
	/// Like the overload above, with a generated unique name, visible, not wireframe and white.
	/// </summary>
	public void AjouterNouveauLayer(){
		GameObject go = (GameObject)Instantiate (prefabLayerElement);
		go.transform.SetParent (panelParent.transform);
		panelParent.GetComponent<RectTransform> ().sizeDelta = panelParent.GetComponent<RectTransform> ().sizeDelta + new Vector2 (0, 30);
		StructLayer layerInfos = go.GetComponent<StructLayer> ();
		string nom = getNomUnique ();
		comboLayer.options.Add(new Dropdown.OptionData(nom));
		comboLayerForObjet.options.Add (new Dropdown.OptionData (nom));
		comboLayerForLight.options.Add (new Dropdown.OptionData (nom));
		listeLayer.Add (new MyLayer(nom, true, false, Color.white, indexCurrent,layerInfos.colorButton.image));
		layerInfos.nameLayer.text = nom;
		layerInfos.visible.isOn = true;
		layerInfos.filaire.isOn = false;
		layerInfos.index = indexCurrent;
		layerInfos.nameLayer.onEndEdit.AddListener(delegate(string value){renommerLayer(layerInfos.index, value);});
		layerInfos.visible.onValueChanged.AddListener(delegate(bool value){ModifierVisible(layerInfos.index, value);});
		layerInfos.filaire.onValueChanged.AddListener(delegate(bool value){ModifierWireframe(layerInfos.index, value);});
		layerInfos.supprimer.onClick.AddListener(delegate () {SupprimerLayer (layerInfos.index);});
		layerInfos.colorButton.onClick.AddListener(delegate(){OuvrirPickerColor(layerInfos.index);});
		Button bt = colorPicker.boutonValider;
		bt.onClick.RemoveAllListeners ();
		bt.onClick.AddListener (delegate(){ValiderCouleur(layerInfos.color);});
		indexCurrent++;
	}

	/// <summary>
	/// Objects are moved off the layer while listeLayer still holds it, then the layer is removed
	/// and the later layers' index fields shifted down. Rows are found by scanning the StructLayer
	/// children: cmpt counts the rows before the deleted one, and rows after it get index - 1 so
	/// their listeners keep pointing at the right layer. E.g. deleting layer 1 of 3 removes
	/// dropdown option 2, and the former layer 2 becomes layer 1.
	/// </summary>
	private void SupprimerLayer(int index){
		ModifierLayerSupprimer (listeLayer [index]);
		listeLayer.RemoveAt (index);
		for (int i =index; i<listeLayer.Count; i++) {
			listeLayer[i].index--;
		}
		StructLayer[] tab = panelParent.GetComponentsInChildren<StructLayer> ();
		int cmpt = 0;
		bool trouve = false;
		foreach (StructLayer s in tab) {
			if (s.index == index)
				trouve = true;
			else if (trouve)
				s.index--;
			else
				cmpt++;
		}
		GameObject.DestroyImmediate (tab [cmpt].gameObject);
		// Options sit one place after their layer because of None.
		comboLayer.options.RemoveAt (index + 1);
		comboLayerForObjet.options.RemoveAt (index + 1);
		comboLayerForLight.options.RemoveAt (index + 1);
		panelParent.GetComponent<RectTransform> ().sizeDelta = panelParent.GetComponent<RectTransform> ().sizeDelta - new Vector2 (0, 30);
		indexCurrent --;
	}

	/// <summary>
	/// Objects on the deleted layer move to the first layer, or to no layer when the first layer,
	/// compared by reference, is the one being deleted. Top-level objects are checked through their
	/// own GizmoSelect, GROUPE-tagged objects through each child in their listeFils.
	/// </summary>
	private void ModifierLayerSupprimer(MyLayer lay){
		foreach(GameObject g in managerObjet.listeObjets){
			if (g.tag != "GROUPE") {
				GizmoSelect gs = g.GetComponent<GizmoSelect> ();
				if (gs && gs.getMyLayer ().Equals (lay.name)) {
					if (lay != listeLayer[0])
						gs.ModifierMyLayer(listeLayer[0], false);
					else
						gs.ModifierLayerNone ();
				}
			} else {

				GroupeManager gm = g.GetComponent<GroupeManager>();

				if (gm != null) {
					foreach (GizmoSelect gs2 in gm.listeFils) {
						if (gs2.getMyLayer ().Equals (lay.name)) {
							if (lay != listeLayer[0])
								gs2.ModifierMyLayer(listeLayer[0], false);
							else
								gs2.ModifierLayerNone ();
						}
					}
				} 
			}
		}
	}

	/// <summary>
	/// Objects are updated before the stored name changes, because they are matched by the old
	/// name; GetComponentsInChildren with true also reaches inactive objects and group children. A
	/// name equal to another layer's is accepted.
	/// </summary>
	public void renommerLayer(int index, string name){
		foreach (GameObject g in managerObjet.listeObjets)
			foreach (GizmoSelect gs in g.GetComponentsInChildren<GizmoSelect>(true))
				if (gs.myLayer == listeLayer [index].name)
					gs.ModifierMyLayerStr (name);
		listeLayer [index].name = name;
		// Dropdown options sit at index + 1 because of None.
		comboLayer.options [index+1].text = listeLayer [index].name;
		comboLayerForObjet.options [index + 1].text = listeLayer [index].name;
		comboLayerForLight.options [index + 1].text = listeLayer [index].name;
	}

	/// <summary>
	/// Records which layer the picker edits and opens it in layer mode, with no environment flag
	/// and no materials; the validate button is rebound so only this handler runs.
	/// </summary>
	public void OuvrirPickerColor(int index){
		colorPicker.layerIndex = index;
		colorPicker.gameObject.SetActive (true);
		colorPicker.bEnvironement = false;
		colorPicker.tabMat = null;
		Button bt = colorPicker.boutonValider;
		bt.onClick.RemoveAllListeners ();
		bt.onClick.AddListener (delegate(){ValiderCouleur(listeLayer[index].imageButton);});
	}

	/// <summary>
	/// Matches objects by the layer's current name, so it relies on renommerLayer having kept
	/// object layer names in step.
	/// </summary>
	public void ModifierColor(int index, Color c){
		foreach(GameObject g in managerObjet.listeObjets){
			if(g.tag != "GROUPE"){
				GizmoSelect gs = g.GetComponent<GizmoSelect>();
				if (gs && gs.getMyLayer().Equals(listeLayer[index].name)){
					gs.modifierColor(c);
				}
			}else{
				
				GroupeManager gm = g.GetComponent<GroupeManager>();
				
				if (gm != null) {
					foreach(GizmoSelect gs2 in gm.listeFils){
						if (gs2.getMyLayer().Equals(listeLayer[index].name)){
							gs2.modifierColor(c);
						}
					}
				} 
			}
		}
	}

	/// <summary>
	/// Stores the flag, then applies it to every matching top-level object and group child.
	/// </summary>
	public void ModifierWireframe(int index, bool b){
		listeLayer [index].filaire = b;
		foreach (GameObject g in managerObjet.listeObjets) {
			if (g.tag != "GROUPE") {
				GizmoSelect gs = g.GetComponent<GizmoSelect> ();
				if (gs && gs.getMyLayer ().Equals (listeLayer [index].name)) {
					gs.setFilaire (b);
				}
			} else {
				
				GroupeManager gm = g.GetComponent<GroupeManager> ();
				
				if (gm != null) {
					foreach (GizmoSelect gs2 in gm.listeFils) {
						if (gs2.getMyLayer ().Equals (listeLayer [index].name)) {
							gs2.setFilaire (b);
						}
					}
				} 
			}
		}
	}

	/// <summary>
	/// Shows or hides the whole GameObject of each matching object; in a group only the matching
	/// children are toggled and the group object itself is left as it is.
	/// </summary>
	public void ModifierVisible(int index, bool etat){
		listeLayer [index].visible = etat;
		foreach (GameObject g in managerObjet.listeObjets) {
			if(g.tag != "GROUPE"){
				GizmoSelect gs = g.GetComponent<GizmoSelect>();
				if (gs && gs.getMyLayer().Equals(listeLayer[index].name)){
					g.SetActive(etat);
				}
			}else{
				
				GroupeManager gm = g.GetComponent<GroupeManager>();
				
				if (gm != null) {
					foreach(GizmoSelect gs2 in gm.listeFils){
						if (gs2.getMyLayer().Equals(listeLayer[index].name)){
							gs2.gameObject.SetActive(etat);
						}
					}
				} 
			}
		}
	}

	/// <summary>
	/// index is a listeLayer position here, without the None offset.
	/// </summary>
	public void ModifierChoixLayer(int index, GizmoSelect sel){
		sel.ModifierMyLayer(listeLayer[index], false); 
	}

	/// <summary>
	/// index is a dropdown position: 0 means None and removes the layer from every selected object
	/// and group child; any other value picks listeLayer[index - 1], e.g. option 2 is layer 1.
	/// Objects already on that layer are skipped.
	/// </summary>
	public void ModifierChoixLayer(int index){
		if (index == 0) {
			foreach (GameObject go in managerObjet.listeObjetSelected) {
				if (go.tag != "GROUPE") {
					GizmoSelect gs = go.GetComponent<GizmoSelect> ();
					if (gs) {
						gs.ModifierLayerNone ();
					}
				} else {				
					GroupeManager gm = go.GetComponent<GroupeManager>();
					if (gm != null) {
						foreach(GizmoSelect gs2 in gm.listeFils){
								gs2.ModifierLayerNone ();
						}
					} 
				}
			}
		}else {
			foreach (GameObject go in managerObjet.listeObjetSelected) {
				if (go.tag != "GROUPE") {
					GizmoSelect gs = go.GetComponent<GizmoSelect> ();
					if (gs && gs.getMyLayer () != listeLayer [index - 1].name) {
						gs.ModifierMyLayer (listeLayer [index - 1], false);
					}
				} else {

					GroupeManager gm = go.GetComponent<GroupeManager>();

					if (gm != null) {
						foreach(GizmoSelect gs2 in gm.listeFils){
							if (!gs2.getMyLayer().Equals(listeLayer[index - 1].name)){
								gs2.ModifierMyLayer (listeLayer [index - 1],false);
							}
						}
					} 
				}
			}
		}
	}
	/// <summary>
	/// Adds one legend entry under parent. When ".cp1" occurs after the first character of s, the
	/// text from there on is replaced by a new line with the quantity, e.g. "lamp.cp1" with 4
	/// becomes "lamp" followed by the line "Quantitée : 4"; otherwise s is shown unchanged and
	/// quantitee is not used.
	/// </summary>
	public void ajouterTypeLegende(string s, Sprite im, int quantitee){
		//legende
		GameObject go = (GameObject)Instantiate (prefabProj);
		go.transform.SetParent (parent.transform);
		InfosProjecteur info = go.GetComponent<InfosProjecteur> ();
		int index = s.IndexOf(".cp1");
		if (index > 0) {
			s = s.Substring (0, index) + "\nQuantitée : "+quantitee;
		}
		info.init (s, im);
	}

	public void supprimerAllLegende(){
		// DestroyImmediate lowers childCount at once, which is what lets this loop end.
		while (parent.transform.childCount > 0)
			GameObject.DestroyImmediate (parent.transform.GetChild (0).gameObject);
	}
	
	/// <summary>
	/// Returns the position in listeLayer of the first exact name match, or -1; add 1 to get the
	/// dropdown option.
	/// </summary>
	public int getIndexLayer(string name){
		for (int i = 0; i < listeLayer.Count; i++) {
			if (listeLayer[i].name.Equals(name))
				return i;
		}
		return -1;
	}
}

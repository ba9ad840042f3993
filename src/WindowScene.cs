using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The scene list window: one button per group, object or light, stacked 24 units apart, plus the
/// info panels for the selected entry.
/// </summary>
public class WindowScene : MonoBehaviour
{
	public GameObject prefabGroupe; //Le prefab des groupes
	public GameObject prefabLight; 
	public GameObject prefabDecor;
	public ObjectManager objetsManager; //Le manager d'objet
	public GameObject gaoSurfaceTools; //le gameObject qui contient les outils de selection des surfaces

	public GameObject gao;
	public GameObject selected;
	public GameObject selectedListe;
	public List<GameObject> selections;
	public List<GameObject> selectionsObjets;

	/// <summary>
	/// Horizontal slot for the next group button in the group bar; ViderListe resets it to 10.
	/// </summary>
	public float posX = 45;
	public float posY = 0;

	public ResizeScrollBar scroll;

	public RectTransform rectParent;
	public ResizeScrollBar scrollGroupe;
	public RectTransform rectParentGroupe;

	//Variable pour l'outil pour supprimer le box collider ou le mesh collider.
	public enum TypeCollision
	{
		_None = 0,
		_Box,
		_mesh
	};
	public TypeCollision typeCollision = TypeCollision._Box; 

	//Utile
	public bool racine = true;
	/// <summary>
	/// Total height of the stacked list, which grows by 24 per button.
	/// </summary>
	private float SizeY = 0; 
	public GameObject gaoParentGroupe;
	public GameObject gaoParent;


	//Pour la couleur des boutons sélectionné ou non
	public List<Image> lastSelectedImage;
	public Color colorSelected;
	/// <summary>
	/// True while either Shift key is held; it makes list clicks add to the selection.
	/// </summary>
	public bool multi = false;
	public Toggle allSelectToggle;
	public bool affichageObjets = true;
	public Image imObjet;
	public Image imPatch;
	public GameObject gaoImageButtonObjet;
	public GameObject gaoImageButtonPatch;
	public GameObject gaoImageButtonObjet2;
	public GameObject gaoImageButtonPatch2;
	public GameObject gaoRetour;

	//Les override du script ObjetRename
	public GameObject panelForObjet;
	public GameObject panelForLight;
	public Toggle checkForLight;
	public Toggle checkForBeam;
	public Toggle checkForSelect;
	public Toggle checkForSelectLight;
	public Toggle checkForCastShadow;
	public Toggle checkForActiveShadow;
	public InputField renommer;
	public InputField renommer2;
	public InputField adresseDmx;
	public Slider sliderIntensite;
	public Slider sliderAngle;
	public Text intensiteValeur;
	public Text angleValeur;
	public List<Sprite> listeImageProjecteur;
	public PatchManager managerPatch;

	public InputField speedMvtPan;
	public InputField speedMvtTilt;
	public InputField amplitudePan;
	public InputField amplitudeTilt;
	public GameObject textMvtPan;
	public GameObject textMvtTilt;
	public GameObject textAmpliPan;
	public GameObject textAmpliTilt;

	public ButtonSystem clipBouton;
	public Scrollbar scroller;

	public OEMManager managerOem;
	public Sprite imObjetPelbetec;

	//Couleur
	public GameObject labelColor;
	public Image buttonColor;
	public HSVPickerSimple pickerSimple;


	// Use this for initialization
	void Start ()
	{
		lastSelectedImage = new List<Image> ();
		selections = new List<GameObject> ();
		updateListe();
		// Keeps the window 400 units from the right edge: on a 1920 x 1080 screen this gives
		// (1520, -370).
		GetComponent<RectTransform>().anchoredPosition = new Vector2 (Screen.width - 400, -(Screen.height - 340) / 2);
	}

	void LateUpdate()
	{
		if (Input.GetKeyDown (KeyCode.LeftShift) || Input.GetKeyDown (KeyCode.RightShift)) {
			multi = true;
		}

		if (Input.GetKeyUp (KeyCode.LeftShift) || Input.GetKeyUp (KeyCode.RightShift)) {
			multi = false;
		}
	}


	//Fonction pour vider liste.
	public void ViderListe (bool groupe = true)
	{
		foreach (Transform child in gaoParent.transform) {
			// Every list child must carry a Button. Destroy is deferred to the end of the frame,
			// so the old buttons are still children until then.
			child.gameObject.GetComponent <Button> ().onClick.RemoveAllListeners ();
			Destroy (child.gameObject); //Detruit tous les objets de la liste pour être reconstruite plus tard.
		}

		// With groupe false the group bar is kept; AllerGroupe relies on this.
		if (groupe) {
			foreach (Transform child in gaoParentGroupe.transform) {
				Destroy (child.gameObject); //Detruit tous les groupes pour être reconstruite plus tard.
			}
		}

		clipBouton.vider();

		// After a clear, new group buttons start at x = 10 and list buttons at y = 0.
		posX = 10;
		posY = 0;
		SizeY = 0; 
		rectParent.sizeDelta = new Vector2 (140, 0);
		// The select-all toggle is cleared because the buttons it covered are gone.
		allSelectToggle.isOn = false;
	}

	//Fonction pour ajouter un groupe a la liste.
	public void AjouterGroupe(GameObject g)
	{
		//On test si le type a ajouter à la liste correspond au filtre
		GroupeManager infosGroupe = g.GetComponent<GroupeManager>();
		// Groups are filtered by content type: objects mode hides light groups, lights mode hides
		// object groups, and any other type shows in both. An undefined type is computed first.
		if(infosGroupe != null)
		{
			if(infosGroupe.type == GroupeManager.TypeContenu._Undef)
			{
				infosGroupe.setType();
			}

			if(affichageObjets && infosGroupe.type == GroupeManager.TypeContenu._Light )
			{
				return;
			}
			if(!affichageObjets && infosGroupe.type == GroupeManager.TypeContenu._Objet)
			{
				return;
			}
		}
			
			
		// Only GROUPE-tagged objects get a button, so a GroupeManager on another tag adds nothing.
		if( g.tag.Equals("GROUPE") )
		{
			gao = (GameObject)Instantiate (prefabGroupe);
			gao.transform.SetParent (gaoParent.transform, false);
			gao.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, posY);



			Button btn = gao.GetComponent<Button> ();
			// The lambda captures g, so each button opens its own group.
			btn.onClick.AddListener (() => {
				SelectionnerGroupe (g); });

			Text nomText = gao.GetComponentInChildren<Text> ();
			if (nomText != null) {
				nomText.text = g.name;
			}
			
			ElementInfos tmpInfo = gao.GetComponent<ElementInfos>();
			gao.name = g.name;
			tmpInfo.target = g;


			//Les positions des boutons.
			posY -= 24;
			SizeY += 24;
			rectParent.sizeDelta = new Vector2 (0, SizeY);

		}
	}

	//Fonction pour ajouter un seul element a la liste.
	public void AjouterElement(GameObject g)
	{
		
		
		// OBJET entries appear only in objects mode and LIGHT entries only in lights mode. Any
		// other tag adds nothing.
		if(g.tag.Equals("OBJET") && this.affichageObjets)
		{
			gao = (GameObject)Instantiate (prefabDecor);
			if( managerOem.idOem == IdOEM.OEM_PELBETEC_LIGHTING )
			{		
				// The icon Image is child index 1 of the prefab; prefabs must keep that child
				// order.
				Image imageProjo = gao.transform.GetChild(1).GetComponent<Image>();
				if( imageProjo != null )
				{		
					imageProjo.sprite = imObjetPelbetec;
				}		
			}
					
					
			gao.transform.SetParent (gaoParent.transform, false);
			gao.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, posY);

			Button btn = gao.GetComponent<Button> ();
			btn.onClick.AddListener (() => {
				afficherInfosObj (g); });
			
			//Test pour que la liste de l'autre coté puisse etre triée se n'est pas le même type d'élément
			ElementInfos tmpInfo = gao.GetComponent<ElementInfos>();
			gao.name = g.name;
			tmpInfo.target = g;
			tmpInfo.nomObjet.text = g.name;

			//Les positions des boutons.
			posY -= 24;
			SizeY += 24;
			rectParent.sizeDelta = new Vector2 (0, SizeY);
			// Registered with clipBouton, which ViderListe empties.
			this.clipBouton.AddButton(btn);
		}
		else if(g.tag.Equals("LIGHT") && !affichageObjets)
		{
			gao = (GameObject)Instantiate (prefabLight);
			gao.transform.SetParent (gaoParent.transform, false);
			gao.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, posY);

			Button btn = gao.GetComponent<Button> ();
			this.mettreImageProjecteur(gao, g);
			btn.onClick.AddListener (() => {
				afficherInfosLight (g);});

			//Test pour que la liste de l'autre coté puisse etre triée se n'est pas le même type d'élément
			ElementInfos tmpInfo = gao.GetComponent<ElementInfos>();
			gao.name = g.name;
			tmpInfo.target = g;
			tmpInfo.nomObjet.text = g.name;

			//Les positions des boutons.
			posY -= 24;
			SizeY += 24;
			rectParent.sizeDelta = new Vector2 (0, SizeY);
			this.clipBouton.AddButton(btn);
		}
			
	}
	//Ajouter l'image qui correspond au projecteur
	private void mettreImageProjecteur(GameObject gaoPrefab, GameObject gaoProj)
	{
		// Without a Projecteur or a profile, the prefab's default icon stays.
		Image imageProjo = gaoPrefab.transform.GetChild(1).GetComponent<Image>();
		if( imageProjo != null )
		{
			Projecteur infoProj = gaoProj.GetComponent<Projecteur>();
			if( infoProj == null || infoProj.profile == null)
			{
				return;
			}
			
			imageProjo.sprite = managerPatch.getImageProjecteur(infoProj.profile.typeObjet3D);
		}
	}

	//Fonction pour supprimer un seul element a la liste.
	public void SupprimerElement (GameObject g)
	{
		GameObject tmp = chercherElement(g);

		if(tmp != null)
		{
			// DestroyImmediate, rather than Destroy, lets RefreshListe below stop seeing the
			// removed entry within the same call.
			DestroyImmediate (tmp); //On detruit l'element à supprimer immédiatement.
		}

		RefreshListe ();
	}

	//Fonction pour refresh la liste lorsqu'on supprimer un élément.
	private void RefreshListe()
	{
		// The remaining entries are restacked at 0, -24, -48 and so on. posY ends on the next free
		// slot, but SizeY is left unchanged.
		ElementInfos[] listeInfos = this.gaoParent.GetComponentsInChildren<ElementInfos> ();
		posY = 0;
		foreach (ElementInfos i in listeInfos) 
		{
			i.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, posY);
			posY -= 24;
		}

		this.scroll.refresh ();
	}

	public void resizeWindow()
	{
		this.clipBouton.resize ();
		this.scroller.value = 1f;
		this.scroll.refresh ();
	}

	//Fonction pour aller dans un groupe
	public void AllerGroupe (GroupeManager grp)
	{
		// Only the list is cleared; the group bar stays.
		ViderListe(false); //On vide la liste des objets seulement

		//On ajoute le boutons pour sortir du groupe, qu'on détruit lorsqu'on sort du groupe.
		GameObject tmp = (GameObject)Instantiate (this.gaoRetour);
		tmp.transform.SetParent (gaoParent.transform, false);
		tmp.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
		//On lui met un listeneur pour la fonction de retour a l'affichage des objets et projos hors groupe
		Button btn = tmp.GetComponent<Button> ();
		// Return rebuilds the full top-level list.
		btn.onClick.AddListener (() => {updateListe ();});
			
		posY -= 24;
		SizeY += 24;

		//Parcourir les groupes
		foreach(GizmoSelect tmpGiz in grp.listeFils)
		{
			AjouterGroupe(tmpGiz.gameObject);
		}

		//Parcourir tous les objets qui ne sont pas dans les groupes, les projos seulement si ajouter si l'affichage des projos et activé.
		foreach (GizmoSelect tmpGiz in grp.listeFils) { //partie pour affcher le projo ou objet si son parent n'est pas null

			AjouterElement (tmpGiz.gameObject);
		}


		racine = false;
		scroll.refresh ();
	}

	public void AllerParent()
	{

	}
		
		

	//Fonction pour fermer la fenetre des objets
	public void FermerWindow()
	{
		gameObject.SetActive (false);
	}

	public void updateListe()
	{
		this.ViderListe (); //On vide la liste d'abord

		// Only the top-level objects of the manager are listed; group contents appear after
		// entering a group.
		foreach (GameObject tmpObj in objetsManager.listeObjets) //Pcour les objets ajoutés à la liste, on les parcours 
		{
			if( tmpObj.tag == "GROUPE" )//Si l'objet est un groupe on lance la méthode pour ajouter à la liste.
			{
				this.AjouterGroupe (tmpObj);
			}
			else
			{
				this.AjouterElement (tmpObj);//Si l'objet n'est pas un groupe on lance la méthode pour ajouter à la liste.
			}
		}

		scroll.refresh ();
	}

	//Box collider selection
	public void colliderBox()
	{
		// Acts on the cible of gao's ItemListeScene. Switching to box turns mesh colliders off
		// first, then enables every box collider under the target, including those on children.
		if (gao != null) {
			GameObject model = gao.GetComponent<ItemListeScene> ().cible;
			BoxCollider[] infosTmp = model.GetComponentsInChildren<BoxCollider> ();
			if (typeCollision == TypeCollision._mesh) {
				desactiverMeshCollider ();
			}
			// typeCollision records which kind is active, so the next switch knows what to turn
			// off.
			typeCollision = TypeCollision._Box;

			foreach (Collider i in infosTmp)
				i.enabled = true;
		}
	}

	//Mesh collider selection
	public void colliderMesh()
	{
		if (gao != null) {
			GameObject model = gao.GetComponent<ItemListeScene> ().cible;
			MeshCollider[] infosTmp = model.GetComponentsInChildren<MeshCollider> ();
			if (typeCollision == TypeCollision._Box) {
				desactiverBoxCollider ();
			}

			typeCollision = TypeCollision._mesh;
			foreach (Collider i in infosTmp)
				i.enabled = true;
		}
	}

	//Fonction pour desactiver les Box Collider.
	public void desactiverBoxCollider()
	{
		if (gao != null) {
			GameObject model = gao.GetComponent<ItemListeScene> ().cible;
			BoxCollider[] infosTmp = model.GetComponentsInChildren<BoxCollider> ();

			foreach (Collider i in infosTmp)
				i.enabled = false;
		}
	}

	//Fonction pour desactiver les Mesh Collider.
	public void desactiverMeshCollider()
	{
		if (gao != null) {
			GameObject model = gao.GetComponent<ItemListeScene> ().cible;
			MeshCollider[] infosTmp = model.GetComponentsInChildren<MeshCollider> ();

			foreach (Collider i in infosTmp)
				i.enabled = false;
		}
	}

	//Désactiver les deux collider.
	public void colliderNone()
	{
		// Turns off whichever kind is active, then records that none is.
		if (gao != null) {
			if (typeCollision == TypeCollision._Box) {
				desactiverBoxCollider ();
			} 

			if (typeCollision == TypeCollision._mesh) {
				desactiverMeshCollider ();
			}

			typeCollision = TypeCollision._None;
		}
	}

	//Afficher la fenêtre du tool qui nous permet d'effectuer la selection de surface.
	public void AfficherSurfaceTools()
	{
		this.gaoSurfaceTools.SetActive (true);
	}

	//Passer les objets d'un layer à l'autre.
	public void ModifierLayer()
	{
		if (gao.GetComponent<ItemListeScene> ().cible != null) {
			GameObject model = gao.GetComponent<ItemListeScene> ().cible;
			// Includes the target's own GizmoSelect as well as those on its children.
			GizmoSelect[] infosTmp = model.GetComponentsInChildren<GizmoSelect> ();
			foreach (GizmoSelect i in infosTmp)
				i.changeLayer(checkForLight.isOn);
		}
	}


	//Fonction quand on s'est selection sur un objet de la liste.
	public void Selectionner(GameObject g)
	{
		selected = g;
		// g must be a list button whose ElementInfos target carries a GizmoSelect.
		selected.GetComponent<ElementInfos> ().target.GetComponent<GizmoSelect> ().Select ();
	}

	//Supprimer un objet
	public void Supprimer ()
	{
		// The manager removes the scene object, then the list button is destroyed.
		objetsManager.supprimer();
		Destroy (selected);
	}

	//Mettre un objet dans un groupe
	public void Grouper(ElementInfos infos, GameObject targ)
	{
		GroupeManager gp = infos.target.GetComponent<GroupeManager>();
		if(gp == null)
		{
			Debug.LogWarning("GroupeManager est nulll");
		}
		// The group id and position come from the GroupeManager on infos.target. The list is
		// rebuilt to reflect the new membership.
		objetsManager.MettreDansGroupe(infos.target.name, targ, gp.id, gp.transform.position, Vector3.zero);
		updateListe();
	}
	
	//Créer un nouveau groupe
	public void NouveauGroupe ()
	{
		// Group bar buttons are laid out horizontally 80 apart: after a clear, the first is at x =
		// 10 and the next at x = 90.
		gao = (GameObject)Instantiate (prefabGroupe);
		gao.transform.parent = this.gaoParentGroupe.transform; 
		gao.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (posX, 0);
		ElementInfos tmpInfo = gao.GetComponent<ElementInfos>();
		tmpInfo.nomObjet.text = "New";
		posX += 80;
	}

	//Degrouper
	public void Degrouper(GameObject g)
	{
		GroupeManager infoGroup = g.GetComponent<GroupeManager>();
		// The first child is selected so that DeGrouper acts on this group; the group needs at
		// least one child.
		infoGroup.listeFils[0].GetComponent<GizmoSelect>().Select();
		objetsManager.DeGrouper();
	}

	//Fonction pour selectionner un groupe
	public void SelectionnerGroupe(GameObject g)
	{
		// Opening a group replaces the list with its contents and hides both info panels.
		AllerGroupe(g.GetComponent<GroupeManager>());
		panelForObjet.SetActive(false);
		panelForLight.SetActive(false);
		renommer.text = g.name;
		selectedListe = g;
		selected = this.chercherElement (g);
	}

	public GameObject chercherElement(GameObject g)//Fonction pour chercher un Element dans la liste pour une selection d'objet
	{
		// Only active children are searched, and the first button whose target equals g wins.
		// Every entry must have a non-null target.
		ElementInfos[] elements = this.gaoParent.GetComponentsInChildren<ElementInfos> ();
		foreach (ElementInfos i in elements) 
		{
			if (i.target.Equals (g))
			{
				return i.gameObject;
			}
		}
		return null;
	}

	public void afficherInfosObj(GameObject g, bool selection = true)
	{
		if( !panelForObjet.activeSelf )
		{
			panelForObjet.SetActive (true);
		}
		
		if (panelForLight.activeSelf) 
		{
			panelForLight.SetActive (false);
		}

		GizmoSelect infos = g.GetComponent<GizmoSelect>();
		infos.Select ();
		renommer2.text = g.name;
		selectedListe = g;
		selected = chercherElement (g);
		// AllSelectionner passes false here so its full selection is not reduced to a single
		// button.
		if (selection) {
			selectionnerBouton ();
			allSelectToggle.isOn = false;
		}
		panelForObjet.SetActive (true);
		panelForLight.SetActive (false);
		// The checkboxes mirror this object's GizmoSelect, which is the object just displayed.
		checkForLight.isOn = infos.AffecterParLight;
		checkForSelect.isOn = infos.Selectionnable;
		checkForCastShadow.isOn = infos.CastShadow;
	}

	public void afficherInfosLight(GameObject g, bool selection = true)
	{
		if( panelForObjet.activeSelf  )
		{
			panelForObjet.SetActive (false);
		}
		
		if (!panelForLight.activeSelf) 
		{
			panelForLight.SetActive (true);
		}
		

		GizmoSelect infos = g.GetComponent<GizmoSelect>();
		infos.Select ();
		renommer.text = g.name;
		selectedListe = g;
		selected = chercherElement (g);
		if (selection) {
			selectionnerBouton ();
			allSelectToggle.isOn = false;
		}
		panelForObjet.SetActive (false);
		panelForLight.SetActive (true);
		checkForBeam.isOn = infos.BeamVisible;
		checkForSelectLight.isOn = infos.Selectionnable;

		Projecteur projInfo = g.GetComponent<Projecteur>();

		if (projInfo != null) 
		{
			this.checkForActiveShadow.isOn = projInfo.ShadowOn;

			// Address and universe are shown 1-based: adresseDmxDepart 0 in univers 0 reads "1
			// (1)".
			this.adresseDmx.text = (projInfo.adresseDmxDepart + 1).ToString() + " ("+(projInfo.univers + 1).ToString()+")";
			this.sliderIntensite.value = projInfo.prof3D.puissanceLampe;
			if (projInfo.ListeProj.Count > 0 )
			{
				if (projInfo.mLight)
				{
					sliderAngle.value = projInfo.mLight.spotAngle;
				}
			}
			else
			{
				if (projInfo.mLight)
				{
					sliderAngle.value = projInfo.mLight.spotAngle;
				}
			}


			// Pan/tilt fields are shown only for profile types that TestSiPanTilt accepts. The
			// IsActive check switches the eight widgets only when their state actually changes.
			if (projInfo.profile != null && this.TestSiPanTilt(projInfo.profile.typeObjet3D))
			{
				if( !this.amplitudePan.IsActive () )
				{
					this.textMvtPan.SetActive (true);
					this.textMvtTilt.SetActive (true);
					this.textAmpliPan.SetActive (true);
					this.textAmpliTilt.SetActive (true);
					this.amplitudePan.gameObject.SetActive(true);
					this.amplitudeTilt.gameObject.SetActive(true);
					this.speedMvtPan.gameObject.SetActive(true);
					this.speedMvtTilt.gameObject.SetActive(true);
				}

				this.amplitudePan.text = projInfo.prof3D.GetAmpliPan().ToString();
				this.amplitudeTilt.text = projInfo.prof3D.GetAmpliTilt().ToString();
				this.speedMvtPan.text = projInfo.prof3D.TimePan.ToString();
				this.speedMvtTilt.text = projInfo.prof3D.TimeTilt.ToString();
			}
			else
			{
				if(this.amplitudePan.IsActive () )
				{
					this.textMvtPan.SetActive (false);
					this.textMvtTilt.SetActive (false);
					this.textAmpliPan.SetActive (false);
					this.textAmpliTilt.SetActive (false);
					this.amplitudePan.gameObject.SetActive(false);
					this.amplitudeTilt.gameObject.SetActive(false);
					this.speedMvtPan.gameObject.SetActive(false);
					this.speedMvtTilt.gameObject.SetActive(false);
				}
				
			}

			// The colour choice appears when any selected object is a single-channel dimmer.
			if( this.TestSiDimmer() )
			{
				//Afficher le choix couleur
				this.AfficherCouleur(true);
			}
			else
			{
				this.AfficherCouleur(false);
			}
		}
		
	}

	//Retourne vrai ou faux si se sont des projos avec pan tilt
	public bool TestSiPanTilt(string type)
	{
		// Matches the profile image path, both with and without the "System/3D/" prefix. Laser,
		// moving head and scan types return true; anything unlisted returns false.
		switch(type)
		{
			case "LED/LED1.png":
			case "System/3D/LED/LED1.png":
			case "LED/LED2.png":
			case "System/3D/LED/LED2.png":
			case "LED/LED3.png":
			case "System/3D/LED/LED3.png":
			case "LED/LED4.png":
			case "System/3D/LED/LED4.png":
			case "LED/LED5.png":
			case "System/3D/LED/LED5.png":
			case "LED/LED6.png":
			case "System/3D/LED/LED6.png":
			case "LED/LED7.png":
			case "System/3D/LED/LED7.png":
			case "LED/LED8.png":
			case "System/3D/LED/LED8.png":
			case "LED/LED9.png":
			case "System/3D/LED/LED9.png":
			case "OTHER/OTHER1.png":
			case "System/3D/OTHER/OTHER1.png":
			case "OTHER/OTHER2.png":
			case "System/3D/OTHER/OTHER2.png":
			case "OTHER/OTHER3.png":
			case "System/3D/OTHER/OTHER3.png":
			case "TRAD/TRAD1.png":
			case "System/3D/TRAD/TRAD1.png":
			case "TRAD/TRAD2.png":
			case "System/3D/TRAD/TRAD2.png":
				return false;
			case "LASER/LASER1.png":
			case "System/3D/LASER/LASER1.png":
			case "MH/MH1.png":
			case "System/3D/MH/MH1.png":
			case "MH/MH2.png":
			case "System/3D/MH/MH2.png":
			case "MH/MH3.png":
			case "System/3D/MH/MH3.png":
			case "MH/MH4.png":
			case "System/3D/MH/MH4.png":
			case "MH/MH5.png":
			case "System/3D/MH/MH5.png":
			case "MH/MH6.png":
			case "System/3D/MH/MH6.png":
			case "MH/MH7.png":
			case "System/3D/MH/MH7.png":
			case "SCAN/SCAN1.png":
			case "System/3D/SCAN/SCAN1.png":
				return true;
		}
		return false;
	}

	//Renvoit vrai ou faux, si se sont des dimmer coulleur RVB
	public bool TestSiDimmer()
	{
		// The first single-channel dimmer found wins. Its colour is copied to the button with
		// alpha forced to 1, and it must carry a Dimmer component.
		foreach (GameObject gao in this.selectionsObjets) 
		{
			if(gao != null)
			{
				Projecteur projTmp = gao.GetComponent<Projecteur>();
				if(projTmp != null )
				{
					if( projTmp.listeChannel.Count == 1 && projTmp.listeChannel[0].type == lpChannelType.LP_CH_DIMMER )
					{
						Color coulleur = gao.GetComponent<Dimmer>().couleur;
						this.buttonColor.color = new Color(coulleur.r, coulleur.g, coulleur.b, 1);
						return true;
					}	
				}
			}
		}
		return false;
	}

	// Renommer
	public void RenommerObj ()
	{
		// Renames both the list button and the scene object; with no button, only the object is
		// renamed. This version reads the light/group name field.
		if(selected != null)
		{
			selected.name = renommer.text;
			selectedListe.name = renommer.text;
			ElementInfos selectedInfo = selected.GetComponent<ElementInfos>();
			if(selectedInfo == null)
			{
				Debug.LogWarning("selected.GetComponent<ElementInfos>() est nuuulll");
			}
			selectedInfo.nomObjet.text = renommer.text;
		}
		else
		{
			if(selectedListe != null)
			{
				selectedListe.name = renommer.text;
			}
		}
	}

	// Renommer
	public void RenommerObj2 ()
	{
		if(selected != null)
		{
			// Same as RenommerObj, but reads the object panel's name field.
			selected.name = renommer2.text;
			selectedListe.name = renommer2.text;
			ElementInfos selectedInfo = selected.GetComponent<ElementInfos>();
			if(selectedInfo == null)
			{
				Debug.LogWarning("selected.GetComponent<ElementInfos>() est nuuulll");
			}
			selectedInfo.nomObjet.text = renommer2.text;
		}
		else{
			if(selectedListe != null)
			{
				selectedListe.name = renommer2.text;
			}
		}
	}

	//Activer les shadow pour les light
	public void ModifierGenererShadow()
	{
		foreach (GameObject g in this.selectionsObjets)
		{
			
			// Only LIGHT-tagged objects in the selection are affected.
			if (g.tag.Equals ("LIGHT")) 
			{
				Projecteur info = g.GetComponent<Projecteur> ();
				info.modifierGenererShadow (this.checkForActiveShadow.isOn);
			}
		}
		
	}

	//changer le layer par light ou objet
	public void changeAffecterByLight()
	{
		foreach (GameObject g in this.selectionsObjets) 
		{
			// Applies to every selected object, and each must carry a GizmoSelect.
			g.GetComponent<GizmoSelect> ().changeLayer (this.checkForLight.isOn); 
		}

	}

	public void changeSelectionnable()
	{
		foreach (GameObject g in this.selectionsObjets) 
		{
			g.GetComponent<GizmoSelect> ().changeSelection (this.checkForSelect.isOn);
		}
	}

	public void changeSelectionnableLight()
	{
		foreach (GameObject g in this.selectionsObjets) 
		{
			g.GetComponent<GizmoSelect> ().changeSelection (this.checkForSelectLight.isOn);
		}
	}

	public void changeBeamVisible()
	{
		foreach (GameObject g in this.selectionsObjets) 
		{
			g.GetComponent<GizmoSelect> ().changeBeamVisible (this.checkForBeam.isOn);
		}
	}

	//Modifier l'intensité du projecteur.
	public void modifierIntensite()
	{
		foreach (GameObject g in this.selectionsObjets) 
		{
			if(g != null)
			{
				Projecteur info = g.GetComponent<Projecteur> ();
	
				if (info != null && info.profile != null) 
				{
					if(info.typeproj == Projecteur.TypeProjecteur._Glow )
					{
						info.prof3D.puissanceLampe = (int) this.sliderIntensite.value;
						// For glow types the value goes straight to the shader: power 1 gives 0.2
						// and power 26 gives 1.2.
						float paramProfile = ( (float)info.prof3D.puissanceLampe - 1)/25f;
						float strenth = 0.2f + paramProfile;
						
						info.matForGlow.SetFloat("_Intensite", strenth);
					}
					else
					{
						info.prof3D.puissanceLampe = (int) this.sliderIntensite.value;
						info.modifierIntensite ();
					}
					
				}
			}
		}
		// The label shows the raw slider value.
		this.intensiteValeur.text = sliderIntensite.value.ToString ();
	}

	//Modifier le cone du spot
	public void modifierAngle()
	{
		foreach (GameObject g in this.selectionsObjets) 
		{
			if(g != null)
			{
				Projecteur info = g.GetComponent<Projecteur> ();
				if (info != null && info.profile != null) 
				{
					info.ModifierOpenBeam(this.sliderAngle.value);
				}
			}
			else
			{
				Debug.Log(" gg est null donc on modifie pas l'angle");
			}
		}
		// The label is truncated to an integer: 35.7 shows as "35".
		this.angleValeur.text = ( (int) this.sliderAngle.value ).ToString();
	}

	public void modifierAmplitudePan()
	{
		int nbAmplitude = 0 ;
		// Text that is not an integer changes nothing. Otherwise the value applies to every
		// selected object, and each needs a Projecteur.
		bool eInt = int.TryParse(this.amplitudePan.text, out nbAmplitude);
		if(!eInt)
			return;

		foreach (GameObject g in this.selectionsObjets) 
		{
			if(g != null)
			{
				Projecteur info = g.GetComponent<Projecteur> ();
				info.prof3D.SetAmpliPan(nbAmplitude);
			}
		}
	}

	public void modifierAmplitudeTilt()
	{
		int nbAmplitude = 0 ;
		bool eInt = int.TryParse(this.amplitudeTilt.text, out nbAmplitude);
		if(!eInt)
			return;

		foreach (GameObject g in this.selectionsObjets) 
		{
			if(g != null)
			{
				Projecteur info = g.GetComponent<Projecteur> ();
				info.prof3D.SetAmpliTilt(nbAmplitude);
			}
		}
	}

	public void modifierTimeTilt()
	{
		int nbAmplitude = 0 ;
		bool eInt = int.TryParse(this.speedMvtTilt.text, out nbAmplitude);
		if(!eInt)
			return;

		foreach (GameObject g in this.selectionsObjets) 
		{
			if(g != null)
			{
				Projecteur info = g.GetComponent<Projecteur> ();
				info.prof3D.TimeTilt = nbAmplitude;
			}
		}
	}

	public void modifierTimePan()
	{
		int nbAmplitude = 0 ;
		bool eInt = int.TryParse(this.speedMvtPan.text, out nbAmplitude);
		if(!eInt)
			return;

		foreach (GameObject g in this.selectionsObjets) 
		{
			if(g != null)
			{
				Projecteur info = g.GetComponent<Projecteur> ();
				info.prof3D.TimePan = nbAmplitude;
			}
		}
	}

	//Selectionner un bouton dans la liste pour changer sa couleur au cas ou l'on selectionne l'objet dans la scéne.
	public void selectionnerBouton()
	{
		// In multi mode the previous selection is kept, so this button is appended; otherwise it
		// replaces the selection. selected must be a button with an Image.
		deselectionner ();
		Image img = selected.GetComponent<Image> ();
		selections.Add (selected);
		selectionsObjets.Add (selectedListe);
		img.color = colorSelected;
		lastSelectedImage.Add (img);
	}

	//Déselectionner le bouton de la liste avec la couleur transparente.
	public void deselectionner()
	{
		foreach (Image i in lastSelectedImage) 
		{
			// Colours are reset only outside multi mode. Destroyed images are skipped.
			if (i && !multi) { 
				i.color = new Color (1, 1, 1, 0); 
				selections.Clear ();
				selectionsObjets.Clear ();
			}
		}
		// In multi mode the lists keep their entries so the next selection adds to them.
		if (!multi) {
			selections.Clear ();
			selectionsObjets.Clear ();
			lastSelectedImage.Clear ();
		}
	}

	public void deselectionnerAll()
	{
		// Only the lists are cleared; button colours and lastSelectedImage are left as they are.
		selections.Clear ();
		selectionsObjets.Clear ();
	}

	public void AllSelectionner()
	{
		// Only turning the toggle on selects everything; turning it off does nothing here.
		if( allSelectToggle.isOn )
		{
			deselectionnerAll ();
			ElementInfos[] listeTousProj = gaoParent.GetComponentsInChildren<ElementInfos> (true);// le true signifie que l'on prend aussi les objets non-actifs.
			for(int i = 0; i < listeTousProj.Length; i++)
			{
				// When the loop ends, selected and selectedListe hold the last entry.
				selected = listeTousProj[i].gameObject;
				selectedListe = listeTousProj[i].target;
				Image img = selected.GetComponent<Image> ();
				selections.Add (selected);
				selectionsObjets.Add (selectedListe);
				img.color = colorSelected;
				lastSelectedImage.Add (img);
			}

			//Permet d'afficher les inofrmations de l'objet/projecteur, s'ils sont tous de même type.
			int typeInfos = tousIdentique(listeTousProj);
			if( typeInfos == 1 )
			{
				afficherInfosLight (listeTousProj[0].target, false);
			}
			if( typeInfos == 2 )
			{afficherInfosObj (listeTousProj[0].target, false);}

			// The selectable checkbox takes its value from the last entry only.
			if (selectedListe != null)
			{
				if(affichageObjets)
				{
					bool rep = selectedListe.GetComponent<GizmoSelect>().Selectionnable;
					checkForSelect.isOn = rep;
				}
				else
				{
					bool rep = selectedListe.GetComponent<GizmoSelect>().Selectionnable;
					checkForSelectLight.isOn = rep;
				}
			}

		}
	}

	public int tousIdentique(ElementInfos[] infos)
	{
		// Returns -1 for an empty list, mixed tags or another tag; 1 when all are LIGHT and 2 when
		// all are OBJET.
		if(infos.Length == 0)
		{
			return -1;
		}
		string baseCmp = infos[0].target.tag;
		for( int i = 1; i < infos.Length; i++)
		{
			if(baseCmp != infos[i].target.tag)
			{
				return -1;
			}
		}

		if(baseCmp == "LIGHT")
		{
			return 1;
		}
		if(baseCmp == "OBJET")
		{
			return 2;
		}
		return -1;
	}

	//Methode pour afficher les projecteurs.
	public void afficherProjecteurs()
	{
		affichageObjets = false;
		imPatch.color = colorSelected;
		// The inactive tab is greyed out. Both panels are hidden because the previous selection
		// may not be in the new list.
		imObjet.color = new Color (0.8f, 0.8f, 0.8f, 0.4f);
		this.updateListe ();
		panelForObjet.SetActive (false);
		panelForLight.SetActive (false);

	}

	//Methode pour afficher les objets.
	public void afficherObjets()
	{
		affichageObjets = true;
		imObjet.color = colorSelected;
		imPatch.color = new Color (0.8f, 0.8f, 0.8f, 0.4f);
		this.updateListe ();
		panelForObjet.SetActive (false);
		panelForLight.SetActive (false);

	}

	//Changer l'icone des objets à ajouter.
	public void modifierIcone()
	{
		// Objects mode shows the object add buttons; lights mode shows the patch ones.
		gaoImageButtonObjet.SetActive(this.affichageObjets);
		gaoImageButtonObjet2.SetActive(this.affichageObjets);
		gaoImageButtonPatch.SetActive(!this.affichageObjets);	
		gaoImageButtonPatch2.SetActive(!this.affichageObjets);	
	}

	//Afficher le color picker simple
	public void ShowColorPickerSimple()
	{
		pickerSimple.gameObject.SetActive(true);
	}

	//Afficher ou non la couleur du dimmer en choix sur l'interface principale
	public void AfficherCouleur(bool visible)
	{
		this.labelColor.SetActive(visible);
		this.buttonColor.gameObject.SetActive(visible);
	}

	//Changer la couleur des dimmers.
	public void ModifierCouleurDimmer()
	{
		foreach (GameObject g in this.selectionsObjets) 
		{
			Projecteur projTmp = g.GetComponent<Projecteur>();
			if(projTmp != null )
			{
				// Uses the same single-channel dimmer test as TestSiDimmer; other selected objects
				// are left unchanged.
				if( projTmp.listeChannel.Count == 1 && projTmp.listeChannel[0].type == lpChannelType.LP_CH_DIMMER )
				{
					projTmp.GetComponent<Dimmer>().ModifierColor(this.pickerSimple.currentColor);
				}
			}
		}
		// The button shows the picked colour with alpha forced to 1.
		this.buttonColor.color = new Color(pickerSimple.currentColor.r, pickerSimple.currentColor.g, pickerSimple.currentColor.b, 1);
	}
}

/*
 * Makes a scene object selectable through the shared gizmo and manages how it looks. On Awake it
 * moves the object and its children onto the import layer and records each eligible material's
 * colour, name and texture, then later assigns an automatic display layer. The recorded lists are
 * parallel and always walked in one order: renderer by renderer, material by material, skipping
 * renderers on the projector and glow layers, so the index k in the colour, shader and texture
 * methods must follow that same order. Clicks go through the manager window or Select, which
 * selects this object alone or its parent group, tinting materials while selected and restoring
 * stored colours and layers on Unselect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UIWidgets;

public class GizmoSelect : MonoBehaviour
{
	public Gizmo gizmoControl;
	public GroupeManager parent;
	public string nomObjet;
	public string layerObjet = "Default";
	public string layerDefault = "Import";
	public bool RenduFilaire;
	public string path = "Resources";
	public bool AffecterParLight;

	public string cheminRelatif = "";

	public MeshRenderer[] arrayRenderer;
	/// <summary>
	/// Colours restored on deselection; modifierColor overwrites them with a layer colour, while
	/// couleurInitiale keeps the values read in initmaterial so ReInitColorDefault can undo that.
	/// </summary>
	public List<Color> couleurParDefaut;
	public List<Color> couleurInitiale;
	public List<string> matParDefaut;

	public panelSelection selection;
	public bool isSelected;
	public bool lockSize;
	public Color couleurSelected = new Color(0, 1f, 0,1);
	public Vector3 dimDepart;
	public Vector3 dimActuel;

	public string[] nametexture;
	public List<Texture2D> textDefault;

	public PatchManager managerPatch;
	/// <summary>
	/// When false, Select2 ignores clicks unless forcing is set; changeSelection switches the box
	/// collider together with it.
	/// </summary>
	public bool Selectionnable = true;

    public string myLayer = "";

    public LayerManager managerLayer;

    public bool BeamVisible = true;

    public bool CastShadow = true;

    public Shader lastShader;

    public List<Shader> shaderParDefaut;

    public BoxCollider collider;


    public TreeNode<TreeViewItem> targetUI;          // pour le treeview TreeViewComponent
    /// <summary>
    /// Lets Select2 run even when Selectionnable is false; OnMouseDown resets it to false on every
    /// normal click.
    /// </summary>
    public bool forcing ;

    private void Awake()
	{
		couleurParDefaut = new List<Color>();
		couleurInitiale = new List<Color>();
		matParDefaut = new List<string>();
		shaderParDefaut = new List<Shader>();

        // The "Undef" marker lets affecterLayerAuto assign a layer once, and only if nothing has
        // set myLayer before it runs.
        myLayer = "Undef";

		gameObject.layer = LayerMask.NameToLayer(layerDefault);

		Transform[] gaoArray = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform GO in gaoArray)
		{
            // Children already on the projector or glow layers keep them; every other child moves
            // to layerDefault.
            if(GO.gameObject.layer != LayerMask.NameToLayer("projector") && GO.gameObject.layer != LayerMask.NameToLayer("glow"))
			    GO.gameObject.layer = LayerMask.NameToLayer(layerDefault);
		}

		gizmoControl = GlobalManager.mGizmo;
		selection = GlobalManager.mPanelSelection;
        managerLayer = GlobalManager.mLayerManager;

        gameObject.name = gameObject.name.Replace("(Clone)", "");
		nomObjet = gameObject.name;
		parent = null;
		// Alpha 0 here overrides the field initializer; SelectionCouleur adds alpha 1 only for
		// transparent shaders.
		couleurSelected = new Color(0, 1f, 0,0);

		collider = GetComponent<BoxCollider>();
		if (collider == null) { Debug.Log(" pas de collider "); }
         

		lastShader = Shader.Find("Legacy Shaders/Diffuse2");

		// Materials are recorded now and again in patienter; the later call does nothing once
		// couleurParDefaut holds any entry.
		initmaterial();
		StartCoroutine("patienter");

	}
	/// <summary>
	/// Waits 1.2 s, retries initmaterial, then 0.2 s later assigns the automatic layer through
	/// managerLayer.
	/// </summary>
	public IEnumerator patienter()
    {
        //Le Coroutine "patienter" est en suspens...
        yield return new WaitForSeconds(1.2f);
        initmaterial();
        yield return new WaitForSeconds(0.2f);
        affecterLayerAuto();
        yield return null;
    }

    public void initmaterial()
    {
        // With no eligible material the lists stay empty and a later call tries again; once
        // filled, the lists are never rebuilt.
        if (couleurParDefaut.Count > 0) return;

        arrayRenderer = gameObject.GetComponentsInChildren<MeshRenderer>();
        textDefault = new List<Texture2D>();
        foreach (MeshRenderer renderer in arrayRenderer)
        {
            foreach (Material mat in renderer.materials)
            {
                if (renderer.gameObject.layer != LayerMask.NameToLayer("projector"))
                {
                    var alpha = mat.color.a;

                    if (renderer.gameObject.layer == LayerMask.NameToLayer("glow"))
                        alpha = mat.color.a;

                    // Transparent shaders keep their alpha; every other material gets alpha 0, so
                    // stored colours of opaque materials carry alpha 0, matching the rule in
                    // SelectionCouleur.
                    if (mat.shader.name.Equals("Transparent/Diffuse") || mat.shader.name.Equals("Transparent/Diffuse2"))
                        mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, alpha); 
                    else
                        mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, 0);

                    // Glow materials are neither recorded nor counted in the index order the other
                    // methods rely on.
                    if (renderer.gameObject.layer != LayerMask.NameToLayer("glow"))
                    {
                        couleurParDefaut.Add(mat.color);
                        couleurInitiale.Add(mat.color);
                        matParDefaut.Add(mat.name);
                    }

                    if (renderer.gameObject.layer != LayerMask.NameToLayer("glow"))
                        textDefault.Add(mat.mainTexture as Texture2D);
                }

            }

        }
    }
    public void ReInitColorDefault()
    {
        // k stops at couleurInitiale.Count, so any material beyond the recorded ones keeps its
        // current colour.
        if (couleurInitiale.Count == 0) return;
        int k = 0;
        foreach (MeshRenderer renderer in arrayRenderer)
        {
            foreach (Material mat in renderer.materials)
            {
                if (renderer.gameObject.layer != LayerMask.NameToLayer("projector") && renderer.gameObject.layer != LayerMask.NameToLayer("glow") && k < couleurInitiale.Count)
                {
                    mat.color = couleurInitiale[k];
                    couleurParDefaut[k] = couleurInitiale[k];
                    k++;
                }
            }
        }
    }

    public void ModifierShader(Shader sh=null)
    {
        int k = 0;
        foreach (MeshRenderer renderer in arrayRenderer)
        {
            foreach (Material mat in renderer.materials)
            {
                if (renderer.gameObject.layer != LayerMask.NameToLayer("projector") && renderer.gameObject.layer != LayerMask.NameToLayer("glow"))
                {
                    if (sh != null)
                    {
                        // le shader d'origine de chaque materiau n'est garde qu'au premier changement
                        if (k == shaderParDefaut.Count)
                        {
                            lastShader = mat.shader;
                            shaderParDefaut.Add(lastShader);
                        }
                        mat.shader = sh;
                    }
                    else
                    {
                        // A saved shader at the same index is restored; materials beyond the saved
                        // list get lastShader, which holds the last original shader recorded or
                        // the Shader.Find result from Awake.
                        mat.shader = k < shaderParDefaut.Count ? shaderParDefaut[k] : lastShader;
                    }
                    k++;
                }
            }
        }
        // Clearing lets the next non-null call record the then-current shaders afresh.
        if (sh == null) shaderParDefaut.Clear();

    }

    public void affecterLayerAuto()
    {
        // If managerLayer has no matching layer, nothing changes and myLayer stays "Undef", so a
        // later call can try again.
        if (myLayer.Equals("Undef"))
        {
            if (gameObject.tag.Equals("LIGHT"))
            {
                MyLayer lay = managerLayer.Find("Projector");
                if (lay != null)
                    ModifierMyLayer(lay);
            } else
            {
                // test de la derniere possibilité c' est a dire est ce que tout les gao sont arrangé en structure riggingchain
                TrussAuto t = gameObject.GetComponent<TrussAuto>();
                if (t != null)
                {
                    MyLayer lay = managerLayer.Find("Truss");
                    if (lay != null)
                        ModifierMyLayer(lay);
                }
                else
                {
                    MyLayer lay = managerLayer.Find("None");
                    if (lay != null)
                        ModifierMyLayer(lay);
                }
            }
        }
    }

    public void modifierColor(Color c)
    {
        // Every stored default becomes c, so DeSelectionCouleur restores the layer colour rather
        // than the original one.
        for (int k = 0; k < couleurParDefaut.Count; k++)
        {
            couleurParDefaut[k] = c;
        }
        foreach (MeshRenderer renderer in arrayRenderer)
        {
            foreach (Material mat in renderer.materials)
            {
                if (renderer.gameObject.layer != LayerMask.NameToLayer("projector") && renderer.gameObject.layer != LayerMask.NameToLayer("glow"))
                {
                    mat.SetColor("_Color", c);
                }
            }
        }
    }


    private void OnMouseDown()
    {
        // Clicks are ignored while ModeManager.isWindow is set.
        if(!ModeManager.isWindow)
        {
            // Shift-click on a light opens its profile in the patch manager, looked up once from
            // the object named "Managers", instead of selecting it.
            if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
            {
                if (this.gameObject.tag == "LIGHT")
                {// patch manager
                    var pj = GetComponent<Projecteur>();
                    if (managerPatch == null)
                    {
                        managerPatch = GameObject.Find("Managers").GetComponent<PatchManager>();
                    }
                    if (managerPatch != null)
                    {
                        managerPatch.selectionner(pj.profile);
                    }
                    selection.Selectionnable = false;
                }
            }
            else
            {
                forcing = false;
                var selec = true;
                // A light inside a group selects its group directly; other objects first go
                // through the manager window with their tree node, and Select runs only if that
                // call returns false.
                if (gameObject.tag.Equals("LIGHT"))
                {
                    selec = false;
                }
                if (!selec && parent != null)
                {
                    Select();
                }
                else
                {
                    var ok = GlobalManager.mManagerWindow.Selectionner(targetUI, parent, true);
                    if (!ok)  Select();
                }
               
               
                // While the press lasts the panel's Selectionnable is false; OnMouseUp sets it
                // back to true.
                if (Selectionnable)
                {
                    selection.Selectionnable = false;
                }
            }
        }
    }
    private void OnMouseUp()
    {
        selection.Selectionnable = true;
    }

    // Select: Sets the binded gizmo and obtain the shared var
    public void Select()
    {
        // Without a parent the gizmo works on this object alone. Otherwise the whole group is
        // selected: the selection is cleared unless multi-select is on, multiSelect is forced true
        // so parent.Selectionner can add each member, and it is false afterwards whatever it was
        // before.
        if (parent == null)
        {
            gizmoControl.IsObjet();
            Select2();
        }
        else
        {
            gizmoControl.IsGroupe();
            // on a changé ici pour ne pas sortir du groupe
            if (!gizmoControl.multiSelect)
            {
                gizmoControl.ClearSelection();
            }
            gizmoControl.multiSelect = true;
            parent.Selectionner();

            gizmoControl.multiSelect = false;
        }
        gizmoControl.refreshPanel(false);
    }


    // forçage manuel par l' UI  de treeview
    public void Select3()
    {
        // Unlike Select2, ignores Selectionnable and isSelected and leaves the collider enabled,
        // so the tree view can select any object.
        gizmoControl.Show();
        gizmoControl.SelectObject(transform);
        isSelected = true;
        SelectionCouleur();
        gizmoControl.refreshPanel(false);
    }


    public void Select2()
    {
        if (gizmoControl != null)
		{
			// A first click selects and tints the object and disables its collider until
			// Unselect2; a click on an already selected object deselects it only in multi-select
			// mode.
			if (Selectionnable || forcing)
			{
                if (!isSelected)
                {
                    gizmoControl.Show();
                    gizmoControl.SelectObject(transform);
                    isSelected = true;
                    SelectionCouleur();
                    gizmoControl.refreshPanel(false);
                    if (collider != null) collider.enabled = false;
                }
                else
                {
                    if (gizmoControl.multiSelect)
                    {
                        gizmoControl.UnSelectObject(transform);
                        Unselect();
                    }
                }
            }
        }
	}

	// Select: Removes binded, and reset object shared var;
	public void Unselect()
	{
        // Group members let the group handle their deselection; standalone objects reset
        // themselves.
        if (parent != null)
        {
            parent.DeSelectionner();
        }
        else
        {
            Unselect2();
        }

    }

    public void Unselect2()
    {

         selection.Selectionnable = true;
		 
		if (collider != null) collider.enabled = true;
		
		Transform[] gaoArray = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform GO in gaoArray)
		{
		    // Pivot helpers and projector or glow children keep their layer. Others go to
		    // layerObjet when lit and not wireframe, else to layerDefault, and wireframe then
		    // overrides both with "Filaire".
		    if (GO.name != "SpherePivoX" && GO.name != "PivoX" && GO.gameObject.layer != LayerMask.NameToLayer("projector") && GO.gameObject.layer != LayerMask.NameToLayer("glow"))
			{
                if (AffecterParLight && !RenduFilaire)
                {
                    GO.gameObject.layer = LayerMask.NameToLayer(layerObjet);
                }
                else
			    {
				    GO.gameObject.layer = LayerMask.NameToLayer(layerDefault);  
			    }

				if(RenduFilaire)
				{
					GO.gameObject.layer = LayerMask.NameToLayer("Filaire"); 
				}
			}
		}
		
		DeSelectionCouleur();
		
		var pj = gameObject.GetComponent<Projecteur>();
		
		// A Projecteur also switches off all of its child elements.
		if(pj) pj.desactiverAllFils();

        isSelected = false;
	}
	
	public void SelectionCouleur()
	{
        // initmaterial is retried only when no MeshRenderer was found, and its own guard still
        // applies.
        if (arrayRenderer.Length == 0) initmaterial();

		for(int k=0;k<arrayRenderer.Length;k++)
		{
            if(arrayRenderer[k].gameObject.layer != LayerMask.NameToLayer("projector") && arrayRenderer[k].gameObject.layer != LayerMask.NameToLayer("glow"))
            {
                foreach (Material mat in arrayRenderer[k].materials)
                {
                    // couleurSelected is (0,1,0,0) after Awake, so transparent materials get
                    // (0,1,0,1), opaque green, and the others get green with alpha 0.
                    if (mat.shader.name.Contains("Transparent/Diffuse"))
                        mat.color = couleurSelected + new Color(0, 0, 0, 1);
                    else
                        mat.color = couleurSelected;
                }
            }
		}
	}
	
	public void DeSelectionCouleur()
	{
		int k = 0;
		for(int i=0;i<arrayRenderer.Length;i++)
		{
            if (arrayRenderer[i].gameObject.layer != LayerMask.NameToLayer("projector") && arrayRenderer[i].gameObject.layer != LayerMask.NameToLayer("glow"))
            {
                foreach (Material mat in arrayRenderer[i].materials)
                {
                    // k follows initmaterial's order, so the index lines up only while renderer
                    // layers match those seen when the colours were recorded.
                    mat.color = couleurParDefaut[k];
                    k++;
                }
            }
		}
	}

    public void changeLayer(bool etat)
    {
       
        // true puts children on "Default" with AffecterParLight set, false puts them on "Import";
        // wireframe, projector and glow children keep their layers.
        if (etat)
        {
            AffecterParLight = true;
            layerObjet = "Default";
        }
        else
        {
            AffecterParLight = false;
            layerObjet = "Import";
        }
		Transform[] gaoArray = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform GO in gaoArray)
		{
			if(GO.gameObject.layer!=LayerMask.NameToLayer("Filaire")
                && GO.gameObject.layer != LayerMask.NameToLayer("projector") 
                && GO.gameObject.layer != LayerMask.NameToLayer("glow"))
			{
				GO.gameObject.layer = LayerMask.NameToLayer(layerObjet);
			}
		}
    }
    public void changeSelection(bool b)
    {
        Selectionnable = b;
        // Selectionnable and the root BoxCollider are kept in step; without a collider only the
        // flag changes.
        BoxCollider bc = GetComponent<BoxCollider>();
        if (bc!=null)
        {
            bc.enabled = b;
        }
        else
        {
            Debug.Log("######## Box Collider est null");
        }
    }

    public void changeBeamVisible(bool etat)
    {
        BeamVisible = etat;
        Projecteur proj = this.GetComponent<Projecteur>();
        // Only the Projecteur's cone object is toggled; objects without one just store the flag.
        if( proj != null && proj.CCone != null)
            proj.CCone.gameObject.SetActive(etat);
    }
  
    public Texture2D ReInitTexture(int indice)
    {
        int k = 0;
        for (int i = 0; i < arrayRenderer.Length; i++)
        {
            if (arrayRenderer[i].gameObject.layer != LayerMask.NameToLayer("projector") && arrayRenderer[i].gameObject.layer != LayerMask.NameToLayer("glow"))
            {
                foreach (Material mat in arrayRenderer[i].materials)
                {
                    // indice counts eligible materials in initmaterial's order; for example, with
                    // renderers holding 2 and 3 materials, indice 2 is the first material of the
                    // second renderer. An out-of-range indice changes nothing and returns null.
                    if(k==indice && indice>=0 && indice<textDefault.Count)
                    {
                        mat.SetTexture("_MainTex", textDefault[indice]);
                        return textDefault[indice];
                    }
                    k++;
                }
            }
        }
        return null;
    }

    public void ModifierMyLayer(MyLayer layer, bool forcing=false)
    {
        if (layer == null) return;
        // Reapplies only when the layer name differs, unless forcing is set; visibility, colour
        // and wireframe all come from the layer.
        if(myLayer != layer.name || forcing)
        {
            myLayer = layer.name;
            setVisible(layer.visible);
            modifierColor(layer.couleur);
            setFilaire(layer.filaire);
        }

    }
    public void ModifierLayerNone()
    {
        // Undoes a layer: shows the object, removes wireframe and restores colours from
        // couleurInitiale.
        myLayer = "None";
        setVisible(true);
        setFilaire(false);
        ReInitColorDefault();
    }
   
    public void ModifierMyLayerStr(string layerName)
    {
        myLayer = layerName;
    }

    public string getMyLayer()
    {
        // An empty name reads as "None"; "Undef" is returned unchanged.
        if (myLayer == "")
        {
            return "None";
        }
        else
            return myLayer;
    }

    public void setFilaire(bool b)
    {
        string nouveauLayer = "Filaire";
        string ancienLayer = "Import";
        if (!b)
        {
            nouveauLayer = "Import";
            ancienLayer = "Filaire";
        }
        RenduFilaire = b;
        // The root always takes the new layer; renderers move only if they are on the opposite
        // one, so projector, glow or "Default" renderers stay where they are.
        gameObject.layer = LayerMask.NameToLayer(nouveauLayer);
        for (int k=0; k<arrayRenderer.Length;k++)
        {
            if (arrayRenderer[k].gameObject.layer == LayerMask.NameToLayer(ancienLayer))
            {
                arrayRenderer[k].gameObject.layer = LayerMask.NameToLayer(nouveauLayer);
            }
        }
    }

    public void setVisible(bool b)
    {
        // Passing false deactivates the whole object, which also stops its mouse events and
        // running coroutines.
        if(gameObject.activeSelf != b)
         gameObject.SetActive(b);
    }

    public void ChangerCastShadow(bool b)
    {
        CastShadow = b;

        foreach (MeshRenderer GO in arrayRenderer)
        {
            if (b)
            {
                GO.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else
            {
                GO.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }
        // Through changeLayer(!b), shadows on puts the object on "Import" without light influence,
        // and shadows off puts it on "Default" with light influence.
        changeLayer(!b);
    }


    public void renommerGao(string name)
    {

        gameObject.name = name;
        // targetUI must be set, since the tree node's name is renamed too.
        targetUI.Item.Name = name;
        

    }
}

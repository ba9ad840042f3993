using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.UI;

//--------------------------classe qui gere la scene ---------------------

public class SceneManager : MonoBehaviour
{
    public bool fenetreVisible = false;
    public ImportGeneric panelImporter;
    public PreviewManager preview;
    public GameObject panelCharger;
    public GameObject panelSauvegarde;
    public GameObject panelOptions;
    public GameObject panelExplorer;
    public GameObject panelNewScene;
    public bool panelObjetvisible = false;
    public string nomScene = string.Empty;
    public string nomPatch = string.Empty;
    public string version = "0.1.0";
    public int qualite = 1;
    //setting de xmlConfig
    XmlWriterSettings fragmentSettings;

    public GameObject gaoEnv;
    public bool interieur = false;
    private bool uniteeMetre = true;
    public ObjectManager objetManager;
    public bool panelEnvVisible = false;
    public ReglageScene sceneReg;//le reglage d'une scene
    public List<GameObject> listeAutreFace;
    public Color ambientEdit = new Color(0.7f,0.7f,0.7f);
    public Color ambientSim = new Color(0.2f, 0.2f, 0.2f);
    public MouseOrbit camMouseOrbit;
    public PatchManager patchManager;
    public LayerManager managerLayer;
    public outilManager managerOutils;
    public GameObject panelForInfosPLanFeu;

    private int ident = 0;
    private  int adresseDmx = 0;
    private  string nomPrj = string.Empty;
    private int indicePrefab = 0;
    private GameObject GaoForCharger = null;
    public List<stockageMaterial> listTmpMat;


    public string DossierCourant = string.Empty;
    public string ajoutChemin = string.Empty;
    public string fichierCourantScene = string.Empty;
    public string fichierCourantPatch = string.Empty;

    public ActionSuivante actionNext = ActionSuivante._None;
    stockageMaterial tmpMat = null;
    public PanelWindowTextureScript windowTexture;

    public enum ActionSuivante
    {
        _Quitter,
        _Nouveau,
        _Ouvrir,
        _None,
        _NouveauPatch,
        _OuvrirPatch
    }

    public float decalageBarreEtat = 25.0f;

    public string nomLogiciel = "Studio DMX v";

	public RectTransform panelInformations;
    public RectTransform panelEnvironement;

	public CameraAnimator camAnimator;
    TransfoCam transfocam;
	public GameObject gaoUICam;
	public UnityEngine.Skybox sky;
	public string cheminSauvegarde;
	public ModeManager mode;
	public ConfigManager config;

    //panel raccourci
    public GameObject panelRaccourci;
    public GameObject GizmoCanvas;
    public GameObject buttonPersOrtho;
    
    //body
    public GameObject gaoImageButtonEnv;
    public GameObject gaoImageButtonEnv2;
    public GameObject gaoImageButtonObjet;
    public GameObject gaoImageButtonPatch;
    public GameObject gaoImageButtonObjet2;
    public GameObject gaoImageButtonPatch2;
    //footer -toolbox
    public GameObject gaoImageGizmo;
	public GameObject gaoImageGizmo2;

    public GameObject panelChoixSave;
    public bool clavierActif = true;
    public Text versionLogiciel;
    public Text textAbout;
    public Text textAbout2;
    public bool SceneWithPatch = false;
    public string lastNameSave = string.Empty;
    public TrussManager managerTruss;

    public Camera camForFilaire;
    public WindowManager windowTree;
    // --------------------------
    //	metode
    public void Awake()
    {
        DossierCourant = Application.dataPath;
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            ajoutChemin = string.Empty;
        }

        listTmpMat = new List<stockageMaterial>();

        Debug.Log(nomLogiciel + version);
        if (gaoEnv == null)
        {
            gaoEnv = GameObject.Find("Environement");
        }
        sceneReg = gaoEnv.GetComponent<ReglageScene>();
        if (managerTruss == null)
        {
            managerTruss = this.GetComponent<TrussManager>();
        }
        renommerLogiciel();
    }

    public void renommerLogiciel()
    {
        versionLogiciel.text = nomLogiciel + version;
        textAbout2.text = "version " + version;
        textAbout.text = nomLogiciel + version;
    }

    public bool isSuperieur(int majeur, int mineur, int debug)
    {
        string[] tabv = version.Split('.');
        int vMajeur = int.Parse(tabv[0]);
        int vMineur = int.Parse(tabv[1]);
        int vDebug = 0;
        if (tabv.Length > 2)
        {
            vDebug = int.Parse(tabv[2]);
        }

        if (vMajeur > majeur)
        {
            return true;
        }
        if (vMajeur < majeur)
        {
            return false;
        }

        if (vMineur > mineur)
        {
            return true;
        }
        if (vMineur < mineur)
        {
            return false;
        }

        if (vDebug > debug)
        {
            return true;
        }
        if (vDebug < debug)
        {
            return false;
        }

        return false;
    }

    public void LateUpdate()
    {
        if (clavierActif)
        {
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            {


                if (Input.GetKeyDown(KeyCode.I))
                {
                    ouvrirImporter();
                }

                if (Input.GetKeyDown(KeyCode.S))
                {
                    SauvegarderAll();
                }

                if (Input.GetKeyDown(KeyCode.N))
                {
                    config.menubar.AfficherNouvelleScene();
                }

                if (Input.GetKeyDown(KeyCode.O))
                {
                    ouvrirChargement();
                }

                if (Input.GetKeyDown(KeyCode.F))
                {
                    config.pleinEcran.isOn =  !config.pleinEcran.isOn;
                }
            }
        }
    }

    public void decalerBarreEtat(float val)
    {
        decalageBarreEtat = val;
        if (camAnimator.panelCamera.activeSelf)
        {
            float p = val;
            if (p == 0)
            {
                p = -25.0f;
            }
            camAnimator.panelCamera.GetComponent<RectTransform>().anchoredPosition += new Vector2(0.0f, p);
        }

        if (panelEnvironement.anchoredPosition.y >= 0)
        {
            float p = val;
            if (p == 0)
            {
                p = -25.0f;
            }
            panelEnvironement.anchoredPosition += new Vector2(0.0f, p);
        }

        if (panelInformations.anchoredPosition.y >= 0)
        {
            float p = val;
            if (p == 0)
            {
                p = -25.0f;
            }
            panelInformations.anchoredPosition += new Vector2(0.0f, p);
        }
    }

    void Nouveau()
    {
        CacherPanelObjet();
        fichierCourantScene = string.Empty;
        ///on supprime tous les objets et les projecteurs
        GameObject[] objToDel = GameObject.FindGameObjectsWithTag("OBJET");
        for (int i = 0; i < objToDel.Length; i++)
        {
            objetManager.listeObjets.Remove(objToDel[i]);
            DestroyImmediate(objToDel[i]);
        }
        GameObject[] grpToDel = GameObject.FindGameObjectsWithTag("GROUPE");
        for (int i = 0; i < grpToDel.Length; i++)
        {
            GroupeManager gm = grpToDel[i].GetComponent<GroupeManager>();
            gm.supprimerIdentifiant(gm.id);
            gm.listeFils.RemoveAll(g => g == null);
            if (gm.listeFils.Count == 0)
            {
                objetManager.listeObjets.Remove(grpToDel[i]);
                Destroy(grpToDel[i]);
            }
        }
        managerLayer.nettoyer(false);
        managerOutils.nettoyer();
        windowTree.ClearObjet();
        nomScene = string.Empty;
        ConfigManager.modifierName(nomScene, nomPatch, false);
        camAnimator.reinit();
		if (camAnimator.panelCamera.activeSelf)
		{
			camAnimator.cacherCameraAnimator();
		}
        managerTruss.Structure.Clear();
        managerTruss.identifiant = 0;
    }

    public void AfficherPanelRaccourci()
    {
        buttonPersOrtho.SetActive(!GizmoCanvas.activeSelf);
        GizmoCanvas.SetActive(!GizmoCanvas.activeSelf);
    }

	public void afficherChoixSauvegarde(GameObject gao,string name)
	{
        TypeConfirmation tc = panelChoixSave.GetComponent<TypeConfirmation>();
        if (tc != null)
        {
            tc.init(TypeConfirmation.TypeFenetre.SAUVEGARDE);
            tc.cible = gao;
            tc.nomFonction = name;
        }
        panelChoixSave.SetActive(true);
    }

    public void ouvrirChargement()
    {
        initActionSuivante(2);
        if ((!ConfigManager.dejaSauvegarderScene && objetManager.listeObjets.Count > 0) || (!ConfigManager.dejaSauvegarderPatch && patchManager.listeProjecteur.Count > 0))
        {
            afficherChoixSauvegarde(this.gameObject, "ActiverChargement");
		}
        else
        {
            ActiverChargement();
            actionNext = ActionSuivante._None;
        }
    }

    void ActiverChargement()
    {
        panelCharger.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
        panelCharger.SetActive(true);
        clavierActif = false;
    }

    public void ActiverChargementPatch()
    {
        panelCharger.GetComponent<OpenFileDialog2>().listeExtension[0] = ".cfx";
        panelCharger.SetActive(true);
        clavierActif = false;
    }

    public void ouvrirChargementPatch()
    {
        initActionSuivante(5);
        if (!ConfigManager.dejaSauvegarderPatch && patchManager.listeProjecteur.Count > 0)
        {
            patchManager.afficherChoixSauvegarde(this.gameObject, "ActiverChargementPatch");
        }
        else
        {
            ActiverChargementPatch();
        }
    }

    public void ouvrirSauvegarde()
    {
        panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0] = ".csd";
        panelSauvegarde.SetActive(true);
        clavierActif = false;
    }

    public void ouvrirSauvegardePatch()
    {
        panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0] = ".cfx";
        panelSauvegarde.SetActive(true);
        clavierActif = false;
    }

    public void reactiveClavier()
    {
        clavierActif = true;
    }

    public void ouvrirOptions(int indice)
    {
        switch (indice)
        {
            case 0: ;
                OngletManager om = panelOptions.GetComponent<OngletManager>();
                om.clickButton1();
                panelOptions.SetActive(true);
                break;
            case 1:
                OngletManager om2 = panelOptions.GetComponent<OngletManager>();
                om2.clickButton2();
                panelOptions.SetActive(true);
                break;
            case 2:
                panelRaccourci.SetActive(true);
                break;
        }
    }

    public void CloseOptions()
    {
        panelOptions.SetActive(false);
    }

    public void ouvrirExplorer()
    {
        if (!gaoImageButtonObjet.activeSelf)
        {
            windowTree.afficherFenetre(true,objetSelected());
        }
        else
        {
            windowTree.cacherFenetre();
        }
        gaoImageButtonPatch.SetActive(false);
        gaoImageButtonPatch2.SetActive(false);
    }
    bool lightSelected()
    {
        for (int i = 0; i < objetManager.listeObjetSelected.Count; i++)
        {
            if (objetManager.listeObjetSelected[i].tag == "LIGHT")
            {
                return true;
            }
        }
        return false;
    }
    bool objetSelected()
    {
        for (int i = 0; i < objetManager.listeObjetSelected.Count; i++)
        {
            if (objetManager.listeObjetSelected[i].tag == "OBJET")
            {
                return true;
            }
        }
        return false;
    }

    public void ouvrirExplorerPatch()
    {
        if (!gaoImageButtonPatch.activeSelf)
        {
            windowTree.afficherFenetre(false,lightSelected());

        }
        else
        {
            windowTree.cacherFenetre();
        }
        gaoImageButtonObjet.SetActive(false);
        gaoImageButtonObjet2.SetActive(false);
    }

    public void fermerExplorer()
    {
        gaoImageButtonObjet.SetActive(false);
        gaoImageButtonPatch.SetActive(false);
        gaoImageButtonObjet2.SetActive(false);
        gaoImageButtonPatch2.SetActive(false);
    }

    public void cacherAllWindow()
    {
        FermerScene();
        CacherPanelObjet();
    }

    public void ouvrirImporter()
    {
        fenetreVisible = true;
        panelImporter.typeImport = ImportGeneric.TypeImport._Models;
        panelImporter.gameObject.SetActive(true);
		panelImporter.afficherImporter();
	}

    public void Importer()
    {
        preview.importer();
        fermerImporter();
    }

    public void fermerImporter()
    {
        panelImporter.detruire();
        panelImporter.gameObject.SetActive(false);
        fenetreVisible = false;
    }

    public void fermerCamera()
    {
        gaoUICam.SetActive(false);
    }

    public void OuvrirScene()
    {
        if (!gaoImageButtonEnv.activeSelf)
        {
            CacherPanelObjet();
            StartCoroutine("panelEnvironementOuverture");

            if (sceneReg.interieurEnv)
            {
                sceneReg.afficheCubeChiffre();
            }
            gaoImageButtonEnv.SetActive(true);
            gaoImageButtonEnv2.SetActive(true);
        }
        else
        {

            FermerScene();
        }

        if (camAnimator.panelCamera.activeSelf)
        {
            camAnimator.cacherCameraAnimator();
        }

        if (panelForInfosPLanFeu.activeSelf == true)
        {

            CacherInfosPlanFeuAll();

        }
    }

    public void FermerScene()
    {
        StartCoroutine("panelEnvironementFermeture");
        sceneReg.cacherCubeChiffre();
        gaoImageButtonEnv.SetActive(false);
        gaoImageButtonEnv2.SetActive(false);
    }


    public void AfficherPanelObjet()
    {
        if (panelEnvVisible)
        {
            FermerScene();
        }

        if (camAnimator.panelCamera.activeSelf)
        {
            camAnimator.cacherCameraAnimator();
        }

        if (panelForInfosPLanFeu.activeSelf == true)
        {

            CacherInfosPlanFeu();

        }
        StartCoroutine("panelObjetOuverture");
    }

    public void CacherPanelObjet()
    {
        StartCoroutine("panelObjetFermeture");
    }

    public void AfficherInfosPlanFeu()
    {
        if (panelEnvVisible)
        {
            FermerScene();
        }

        if (camAnimator.panelCamera.activeSelf)
        {
            camAnimator.cacherCameraAnimator();
        }

        if (gaoImageButtonEnv.activeSelf == false)
        {
            CacherPanelObjet();
        }

        panelForInfosPLanFeu.SetActive(true);


    }

    public void CacherInfosPlanFeu()
    {
        panelForInfosPLanFeu.SetActive(false);


    }

    public void CacherInfosPlanFeuAll()
    {
        config.menubar.cacherInfosPlanFeu();
    }

    public IEnumerator panelObjetOuverture()
    {
        yield return null;
        #if UNITY_IOS
                            float vitesse = 500.0f;
        #else
        float vitesse = 500.0f;
        #endif

        while (panelInformations.anchoredPosition.y < (70 + decalageBarreEtat))
        {
            panelInformations.Translate(0, Time.deltaTime * vitesse, 0);
            yield return 0;
        }
        panelInformations.anchoredPosition = new Vector2(0, (70+decalageBarreEtat));
        panelObjetvisible = true;
        yield return null;
    }

    public IEnumerator panelObjetFermeture()
    {
        yield return null;
        #if UNITY_IOS
                    float vitesse = -500.0f;
        #else
                float vitesse = -500.0f;
        #endif

        while (panelInformations.anchoredPosition.y > -70 && panelObjetvisible == true)
        {
            panelInformations.Translate(0, Time.deltaTime * vitesse, 0);
            yield return 0;
        }
        panelInformations.anchoredPosition = new Vector2(0, -70 );
        panelObjetvisible = false;
        yield return null;
    }

    public IEnumerator panelEnvironementOuverture()
    {
        yield return null;
        #if UNITY_IOS
                            float vitesse = 500.0f;
        #else
        float vitesse = 500.0f;
        #endif
        panelEnvVisible = true;
        while (panelEnvironement.anchoredPosition.y < (70 +decalageBarreEtat))
        {
            panelEnvironement.Translate(0, Time.deltaTime * vitesse, 0);
            yield return 0;
        }
        panelEnvironement.anchoredPosition= new Vector2(0, (70 + decalageBarreEtat));

        yield return null;
    }

    public IEnumerator panelEnvironementFermeture()
    {
        #if UNITY_IOS
                            float vitesse = -500.0f;
        #else
        float vitesse = -500.0f;
        #endif


        while (panelEnvironement.anchoredPosition.y > -70 )
        {


            panelEnvironement.Translate(0, Time.deltaTime * vitesse, 0);
            yield return 0;
        }
        panelEnvironement.anchoredPosition = new Vector2(0, -70 );
        panelEnvVisible = false;
        yield return null;
    }

    public void NouvelleScene()
    {
        Nouveau();
        config.menubar.ModeRendu3D();
        config.menubar.fondInfosPLanFeu.SetActive(false);
        sceneReg.reinitEnv(interieur);
        if (interieur)
        {
            sceneReg.changeDim(new Vector3(15, 8, 20));
        }
        else
        {
            sceneReg.changeDim(new Vector3(20.0f, 1.0f, 20.0f));
        }

        sky.enabled = !interieur;

        foreach (GameObject gao in listeAutreFace)
        {
            gao.SetActive(interieur);
        }

        if (!interieur)
        {
            sceneReg.nouveauExt(new Vector3(200.0f, 1.0f, 200.0f));
        }
        StartCoroutine("dejaSauver");
    }

    IEnumerator dejaSauver()
    {
        yield return new WaitForSeconds(0.25f);
        ConfigManager.dejaSauvegarderScene = true;
        ConfigManager.dejaSauvegarderPatch = true;
        yield return null;
    }

    public void FermerPanelNewScene()
    {
        panelNewScene.SetActive(false);
    }

    public void charger(string fichier)
    {
        if (panelCharger.GetComponent<OpenFileDialog2>().listeExtension.Contains(".csd"))
        {
            fichier = fichier.Replace(".csd", string.Empty);
            Nouveau();
            fichierCourantScene = fichier;
            readXmlScene(fichier);
            panelImporter.detruire();

            objetManager.DeSelectionner(true);

            sceneReg.UpdateInfos();
            StartCoroutine("updateMaterialObjet");
            mode.ModifierAmbient();
            nomScene = fichier;
            ConfigManager.dejaSauvegarderScene = true;
            ConfigManager.modifierName(fichierCourantScene, fichierCourantPatch, SceneWithPatch);
            config.sauverBientot(0.5f);
            actionNext = ActionSuivante._None;

            if (SceneWithPatch)
            {
                ConfigManager.dejaSauvegarderPatch = true;
            }

            //chargement du fichier cfx associé
            if (!SceneWithPatch)
            {
                fichier += ".cfx";
                if (File.Exists(fichier))
                {
                    chargerPatch(fichier);
                    ConfigManager.dejaSauvegarderPatch = true;
                }
            }
        }
        else
        {
            chargerPatch(fichier);
            ConfigManager.dejaSauvegarderPatch = true;
            actionNext = ActionSuivante._None;
            config.sauverBientot(0.5f);
        }
        if (camAnimator.panelCamera.activeSelf)
        {
            camAnimator.cacherCameraAnimator();
        }
		windowTree.refresh();
    }

    bool VerifMateriaux(string name)
    {
        if (name.Equals("Legacy Shaders/Diffuse") || name.Equals("Legacy Shaders/Specular") || name.Equals("Legacy Shaders/Diffuse2"))
        {
            return true;
        }
        return false;
    }

    [ContextMenu("Materialiser")]
    public IEnumerator updateMaterialObjet()
    {
        yield return new WaitForSeconds(1.2f);
        for (int i = 0;i < listTmpMat.Count;i++)
        {
            if (listTmpMat[i] != null)
            {
                if (listTmpMat[i].parent)
                {
                    Renderer[] tabRend = listTmpMat[i].parent.GetComponentsInChildren<Renderer>();
                    GizmoSelect giz = listTmpMat[i].parent.GetComponent<GizmoSelect>();
                    if (giz.couleurParDefaut.Count == 0)
                    {
                        giz.initmaterial();
                    }
                    int indMat = getRenderer(listTmpMat[i].target,giz.arrayRenderer);
                    if (indMat >= 0)
                    {
                        if (listTmpMat[i].indiceMat >= 0 && listTmpMat[i].indiceMat < tabRend[indMat].materials.Length
                        && VerifMateriaux(tabRend[indMat].materials[listTmpMat[i].indiceMat].shader.name))
                        {
                            tabRend[indMat].materials[listTmpMat[i].indiceMat].color = listTmpMat[i].coul;

                            if (listTmpMat[i].coul.a > 0.05f && listTmpMat[i].coul.a < 1)
                            {
                                tabRend[indMat].materials[listTmpMat[i].indiceMat].shader = Shader.Find("Transparent/Diffuse");
                            }
                            Texture2D tex = null;
                            if (listTmpMat[i].nameTexture.Length > 0)
                            {
                                tex = windowTexture.getTexture(listTmpMat[i].nameTexture);    
                            }
                            
                            if(tex)
                            {
                                tabRend[indMat].materials[listTmpMat[i].indiceMat].mainTexture = tex;
                                tabRend[indMat].materials[listTmpMat[i].indiceMat].mainTextureScale = listTmpMat[i].uvTexture;
                            }
                            else
                            {
                                string ext = Path.GetExtension(listTmpMat[i].nameTexture);
                                if(windowTexture.extensionVideo(ext))
                                {
                                }
                            }

                            int k = listTmpMat.FindAll(t => t.parent == giz.gameObject).IndexOf(listTmpMat[i]);
                            if (k < giz.couleurParDefaut.Count)
                            {
								if (i < listTmpMat.Count)
                                    giz.couleurParDefaut[k] = listTmpMat[i].coul;
                            }
                            panelImporter.initTexture(giz.gameObject);
                        }
                    }
                    TmpTexture tmpTex = giz.gameObject.GetComponent<TmpTexture>();
                    if (tmpTex != null)
                    {
                        giz.nametexture = new string[tmpTex.texName.Count];
                        int ind = 0;
                        foreach (string n in tmpTex.texName)
                        {
                            giz.nametexture[ind] = n;
                            ind++;
                        }
                    }
                }
            }
        }
        listTmpMat.Clear();
        ActionManager.listeActions.Clear();

        managerLayer.MettreIcone();
        yield return null;
    }

    int getRenderer(string name, Renderer [] tabRend)
    {
        for (int i = 0; i < tabRend.Length; i++)
        {
            if (tabRend[i].gameObject.name.Equals(name))
            {
                return i;
            }
        }
        return -1;
    }

    public void sauvegarder(string fichier)
    {
        objetManager.DeSelectionner(true);
        if (panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0].Equals(".csd"))
        {
            fichier = fichier.Replace(".csd", string.Empty);
            fichierCourantScene = fichier;
            nomScene = fichier;
            lastNameSave = nomScene;
            creationMedia(fichier);
            writeXmlScene(fichier);
            ConfigManager.modifierName(nomScene, nomPatch, false);
        }
        else
        {
            fichierCourantPatch = fichier;
            nomPatch = fichier;
            ConfigManager.modifierName(fichierCourantScene, nomPatch, false);
            sauvegarderPatch(fichier);
        }
    }

    public void SauvegarderAll()
    {
        objetManager.DeSelectionner(true);
        if (fichierCourantScene.Length > 0)
        {
            lastNameSave = fichierCourantScene;
            creationMedia(fichierCourantScene);
            writeXmlScene(fichierCourantScene);
            ConfigManager.modifierName(fichierCourantScene, nomPatch, false);
        }
        else
        {
            ouvrirSauvegarde();
            actionNext = ActionSuivante._None;
        }
    }

    public void sauvegarder()
    {
        objetManager.DeSelectionner(true);
        if (panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0].Equals(".csd"))
        {
            if (fichierCourantScene.Length > 0)
            {
                lastNameSave = fichierCourantScene;
                creationMedia(fichierCourantScene);
                writeXmlScene(fichierCourantScene);
                if (patchManager.listeProjecteur.Count > 0)
                {
                    if (nomPatch.Length == 0)
                    {
                        nomPatch = fichierCourantScene;
                    }
                    writeXmlPatch(nomPatch);
                }
                ExecuterAction();
            }
            else
            {
                ouvrirSauvegarde();
            }
        }
        else
        {
            sauvegarderPatch();
            ExecuterAction();
        }
    }

    public void initActionSuivante(int indice)
    {
        switch (indice)
        {
            case 0:
                actionNext = ActionSuivante._None;
                break;
            case 1:
                actionNext = ActionSuivante._Nouveau;
                break;
            case 2:
                actionNext = ActionSuivante._Ouvrir;
                break;
            case 3:
                actionNext = ActionSuivante._Quitter;
                break;
            case 4:
                actionNext = ActionSuivante._NouveauPatch;
                break;
            case 5:
                actionNext = ActionSuivante._OuvrirPatch;
                break;
        }
    }

    public void ExecuterAction()
    {
        switch (actionNext)
        {
            case ActionSuivante._None:
                break;
            case ActionSuivante._Nouveau:
                    panelNewScene.SetActive(true);
                break;
            case ActionSuivante._Ouvrir:
                ActiverChargement();
                break;
            case ActionSuivante._Quitter:
                StartCoroutine("patienterQuitter");
                break;
            case ActionSuivante._NouveauPatch:
                patchManager.NewPatch();
                break;
            case ActionSuivante._OuvrirPatch:
                ActiverChargementPatch();
                break;
        }
        actionNext = ActionSuivante._None;
    }

    public IEnumerator patienterQuitter()
    {
        yield return new WaitForSeconds(1.0f);
        config.confirmationQuitterOK();
        yield return null;
    }

    public void chargerPatch(string fichier)
    {
        if (fichier == string.Empty)
        {
            patchManager.client.EnvoiDemandePatchCible();
            return;
        }
        fichier = fichier.Replace(".cfx", string.Empty);
        fichierCourantPatch = fichier;
        patchManager.DetruireAllProjecteur(true);
        readXmlPatch(fichier);
        objetManager.DeSelectionner(true);
        nomPatch = fichier;
        ConfigManager.modifierName(fichierCourantScene, fichierCourantPatch, false);
        actionNext = ActionSuivante._None;
        patchManager.client.EnvoiDemandePatchCible();
        if (camAnimator.panelCamera.activeSelf)
        {
            camAnimator.cacherCameraAnimator();
        }
        
    }

    public void modifierParametre()
    {
        foreach (Projecteur proj in patchManager.listeProjecteur)
        {
            proj.modifierParametre();
        }
    }

    public void sauvegarderPatch(string fichier)
    {
        objetManager.DeSelectionner(true);
        if (patchManager.listeProjecteur.Count > 0)
        {
            nomPatch = fichier;
            fichier = fichier.Replace(".cfx", string.Empty);
            fichierCourantPatch = fichier;
            writeXmlPatch(fichier);
            nomPatch = fichier;
        }
        actionNext = ActionSuivante._None;
    }

    public void sauvegarderPatch()
    {
        objetManager.DeSelectionner(true);
        if (fichierCourantPatch.Length > 0)
        {
            if (patchManager.listeProjecteur.Count > 0)
            {
                writeXmlPatch(fichierCourantPatch);
            }
        }
        else
        {
            ouvrirSauvegardePatch();
        }
    }

    void writeXmlPlanFeu(XmlWriter writer)
    {
        writer.WriteStartElement("PlanFeu");
        foreach (MyLayer ml in managerLayer.listeLayer)
        {
            writer.WriteStartElement("layer");
            writer.WriteAttributeString("name",ml.name);
            writer.WriteAttributeString("Visible",ml.visible.ToString());
            writer.WriteAttributeString("Filaire",ml.filaire.ToString());

            string strcol = ml.couleur.r + "|" + ml.couleur.g + "|" + ml.couleur.b + "|" + ml.couleur.a;
			writer.WriteAttributeString("couleur",strcol);
			writer.WriteEndElement();
		}

		foreach (Cotation cot in managerOutils.listeCotation)
		{
			writer.WriteStartElement("Cotation");
			RectTransform tr = cot.myCotation.GetComponent<RectTransform>();
			string str = tr.anchoredPosition3D.x + "|" + tr.anchoredPosition3D.y + "|" + tr.anchoredPosition3D.z;
			string strRot = tr.rotation.eulerAngles.x + "|" + tr.rotation.eulerAngles.y + "|" + tr.rotation.eulerAngles.z;

            writer.WriteAttributeString("position", str);
			writer.WriteAttributeString("rotation", strRot);

            writer.WriteAttributeString("size", cot.panelCot.sizeDelta.x.ToString("0") );
			writer.WriteAttributeString("indexColor", cot.indexColor.ToString());
			writer.WriteEndElement();
		}

		foreach (Commentaire com in managerOutils.listeCommentaire)
		{
			writer.WriteStartElement("Commentaire");
			RectTransform tr = com.myCommentaire.GetComponent<RectTransform>();
			Vector3 v = tr.anchoredPosition3D;
			string str = v.x + "|" + v.y + "|" + v.z;
			Vector3 r = tr.rotation.eulerAngles;
			string strRot = r.x + "|" + r.y + "|" + r.z;

			writer.WriteAttributeString("position",str);
			writer.WriteAttributeString("rotation",strRot);

			writer.WriteAttributeString("police",com.inputTexte.textComponent.fontSize.ToString());
			writer.WriteAttributeString("size", com.RectTexte.sizeDelta.x.ToString() + "|" + com.RectTexte.sizeDelta.y.ToString());
			writer.WriteAttributeString("indexColor", com.indexColor.ToString());

			writer.WriteAttributeString("texte",com.inputTexte.text);
			writer.WriteEndElement();
		}

		writer.WriteStartElement("Infos");
		writer.WriteAttributeString("logo",managerLayer.imageLogo.texture.name);
		writer.WriteAttributeString("titre", managerLayer.titre.text);
		writer.WriteAttributeString("commentaire", managerLayer.message.text);
		writer.WriteEndElement();

		writer.WriteEndElement();
    }

	void getChildrenPlanFeu(XmlNode node)
	{
		switch (node.LocalName)
		{
			case "layer":
				string nameLayer = node.Attributes["name"].InnerText;
				bool visible = bool.Parse(node.Attributes["Visible"].InnerText);
				bool filaire = bool.Parse(node.Attributes["Filaire"].InnerText);
				string[] tabCoul = node.Attributes["couleur"].InnerText.Split('|');
				Color coul = new Color(float.Parse(tabCoul[0]), float.Parse(tabCoul[1]), float.Parse(tabCoul[2]), float.Parse(tabCoul[3]));
				managerLayer.AjouterNouveauLayer(nameLayer, visible, filaire, coul);
				break;
			case "Cotation":
				string[] tabPos = node.Attributes["position"].InnerText.Split('|');
				Vector3 position = new Vector3(float.Parse(tabPos[0]), float.Parse(tabPos[1]), float.Parse(tabPos[2]));
				string[] tabRot = node.Attributes["rotation"].InnerText.Split('|');
				Vector3 rot = new Vector3(float.Parse(tabRot[0]), float.Parse(tabRot[1]), float.Parse(tabRot[2]));
				int taille = int.Parse(node.Attributes["size"].InnerText);
				int indexColor = int.Parse(node.Attributes["indexColor"].InnerText);
				managerOutils.ajouterCotation(position,rot,indexColor,taille);
				break;
			case "Commentaire":
				string[] tab1 = node.Attributes["position"].InnerText.Split('|');
				Vector3 pos = new Vector3(float.Parse(tab1[0]),float.Parse(tab1[1]),float.Parse(tab1[2]));
				string[] tab2 = node.Attributes["rotation"].InnerText.Split('|');
				Vector3 r = new Vector3(float.Parse(tab2[0]),float.Parse(tab2[1]),float.Parse(tab2[2]));
				int police = int.Parse(node.Attributes["police"].InnerText);
				string[] tab3 = node.Attributes["size"].InnerText.Split('|');
				Vector2 siz = new Vector2(float.Parse(tab3[0]),float.Parse(tab3[1]));
				int indx = int.Parse(node.Attributes["indexColor"].InnerText);
				string t = node.Attributes["texte"].InnerText;
				
				managerOutils.ajouterCommentaire(pos,r,siz,police,indx,t);
				break;
			case "Infos":
				string name = string.Empty;
				if (node.Attributes["logo"] != null)
				{
					name = node.Attributes["logo"].InnerText;
				}
				string nomTitre = node.Attributes["titre"].InnerText;
				string message = node.Attributes["commentaire"].InnerText;

				managerLayer.nomImageLogo = name;
				managerLayer.titre.text = nomTitre;
				managerLayer.message.text = message;
				break;
		}
	}

    void writeXmlScene(string nomFichier)
    {
        XmlWriterSettings xmlConfig = new XmlWriterSettings();
        xmlConfig.Indent = true;
        xmlConfig.IndentChars = "\t";
        string wrappername = Path.Combine(string.Empty, nomFichier + ".csd");
        using (XmlWriter writer = XmlWriter.Create(wrappername, xmlConfig))
        {
            writer.WriteStartDocument();
            writer.WriteStartElement("global");
            writer.WriteAttributeString("version",version);
            writer.WriteAttributeString("qualite",qualite.ToString());

            writer.WriteAttributeString("ambientEdit",ambientEdit.r.ToString());
            writer.WriteAttributeString("ambientSim", ambientSim.r.ToString());
            writer.WriteAttributeString("fogIntensity", TextureManager.coefGlobalIntensity.ToString());

            writer.WriteAttributeString("WashIntensity", TextureManager.coefGlobalIntensityWash.ToString());
            writer.WriteAttributeString("SpotIntensity", TextureManager.coefGlobalIntensitySpot.ToString());
            writer.WriteAttributeString("LedIntensity", TextureManager.coefGlobalIntensityLed.ToString());
            writer.WriteAttributeString("LaserIntensity", TextureManager.coefGlobalIntensityLaser.ToString());

			writer.WriteAttributeString("WashLong", TextureManager.coefGlobalLongWash.ToString());
			writer.WriteAttributeString("SpotLong", TextureManager.coefGlobalLongSpot.ToString());
			writer.WriteAttributeString("LedLong", TextureManager.coefGlobalLongLed.ToString());
			writer.WriteAttributeString("LaserLong", TextureManager.coefGlobalLongLaser.ToString());

			writer.WriteAttributeString("uniteeMetrique", uniteeMetre.ToString());

            writer.WriteStartElement("environement");


            writer.WriteStartElement("typeEnv");
            if (interieur)
            {
                writer.WriteValue("interieur");
            }
            else
            {
                writer.WriteValue("exterieur");
            }
            writer.WriteEndElement();

            writer.WriteStartElement("scaleEnv");
            string env = sceneReg.dimension.x + "|" + sceneReg.dimension.y + "|" + sceneReg.dimension.z;
            writer.WriteValue(env);
            writer.WriteEndElement();

            writer.WriteStartElement("matSolTexture");
            if (sceneReg.sol.mainTexture != null)
            {
                string nomTexture = sceneReg.sol.GetTexture("_MainTex").name;
                writer.WriteValue(nomTexture);
            }
            else
            {
                writer.WriteValue(string.Empty);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("matSolUV");
            writer.WriteValue(sceneReg.sol.GetTextureScale("_MainTex").x + "|" + sceneReg.sol.GetTextureScale("_MainTex").y);
            writer.WriteEndElement();
            writer.WriteStartElement("matSolColor");
            writer.WriteValue(sceneReg.sol.color.r + "|" + sceneReg.sol.color.g + "|" + sceneReg.sol.color.b + "|" + sceneReg.sol.color.a);
            writer.WriteEndElement();

            writer.WriteStartElement("matPlafondTexture");
            if (sceneReg.plafond.mainTexture != null)
            {
                writer.WriteValue(sceneReg.plafond.mainTexture.name);
            }
            else
            {
                writer.WriteValue(string.Empty);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("matPlafondUV");
            writer.WriteValue(sceneReg.plafond.GetTextureScale("_MainTex").x + "|" + sceneReg.plafond.GetTextureScale("_MainTex").y);
            writer.WriteEndElement();
            writer.WriteStartElement("matPlafondColor");
            writer.WriteValue(sceneReg.plafond.color.r + "|" + sceneReg.plafond.color.g + "|" + sceneReg.plafond.color.b + "|" + sceneReg.plafond.color.a);
            writer.WriteEndElement();

            writer.WriteStartElement("matGaucheTexture");
            if (sceneReg.murGauche.mainTexture != null)
            {
                writer.WriteValue(sceneReg.murGauche.mainTexture.name);
            }
            else
            {
                writer.WriteValue(string.Empty);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("matGaucheUV");
            writer.WriteValue(sceneReg.murGauche.GetTextureScale("_MainTex").x + "|" + sceneReg.murGauche.GetTextureScale("_MainTex").y);
            writer.WriteEndElement();
            writer.WriteStartElement("matGaucheColor");
            writer.WriteValue(sceneReg.murGauche.color.r + "|" + sceneReg.murGauche.color.g + "|" + sceneReg.murGauche.color.b + "|" + sceneReg.murGauche.color.a);
            writer.WriteEndElement();

            writer.WriteStartElement("matDroitTexture");
            if (sceneReg.murDroit.mainTexture != null)
            {
                writer.WriteValue(sceneReg.murDroit.mainTexture.name);
            }
            else
            {
                writer.WriteValue(string.Empty);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("matDroitUV");
            writer.WriteValue(sceneReg.murDroit.GetTextureScale("_MainTex").x + "|" + sceneReg.murDroit.GetTextureScale("_MainTex").y);
            writer.WriteEndElement();
            writer.WriteStartElement("matDroitColor");
            writer.WriteValue(sceneReg.murDroit.color.r + "|" + sceneReg.murDroit.color.g + "|" + sceneReg.murDroit.color.b + "|" + sceneReg.murDroit.color.a);
            writer.WriteEndElement();

            writer.WriteStartElement("matFondTexture");
            if (sceneReg.fond.mainTexture != null)
            {
                writer.WriteValue(sceneReg.fond.mainTexture.name);
            }
            else
            {
                writer.WriteValue(string.Empty);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("matFondUV");
            writer.WriteValue(sceneReg.fond.GetTextureScale("_MainTex").x + "|" + sceneReg.fond.GetTextureScale("_MainTex").y);
            writer.WriteEndElement();
            writer.WriteStartElement("matFondColor");
            writer.WriteValue(sceneReg.fond.color.r + "|" + sceneReg.fond.color.g + "|" + sceneReg.fond.color.b + "|" + sceneReg.fond.color.a);
            writer.WriteEndElement();

            writer.WriteStartElement("matFaceTexture");
            if (sceneReg.face.mainTexture != null)
            {
                writer.WriteValue(sceneReg.face.mainTexture.name);
            }
            else
            {
                writer.WriteValue(string.Empty);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("matFaceUV");
            writer.WriteValue(sceneReg.face.GetTextureScale("_MainTex").x + "|" + sceneReg.face.GetTextureScale("_MainTex").y);
            writer.WriteEndElement();
            writer.WriteStartElement("matFaceColor");
            writer.WriteValue(sceneReg.face.color.r + "|" + sceneReg.face.color.g + "|" + sceneReg.face.color.b + "|" + sceneReg.face.color.a);
            writer.WriteEndElement();

            writer.WriteEndElement();



            writer.WriteStartElement("camera");
            writer.WriteAttributeString("type",Camera.main.orthographic.ToString());
            Vector3 pos = Camera.main.gameObject.transform.position;
            string strPosCam = pos.x + "|" + pos.y + "|" + pos.z;
            Quaternion rot = Camera.main.gameObject.transform.rotation;

            string strRotCam = rot.x + "|" + rot.y + "|" + rot.z + "|" + rot.w;
            writer.WriteAttributeString("position",strPosCam);
            writer.WriteAttributeString("rotation",strRotCam);
            writer.WriteAttributeString("size",Camera.main.orthographicSize.ToString());
            writer.WriteEndElement();

		//--------------------------------------------------------------------
		//ZONE PLAN DE FEU
		writeXmlPlanFeu(writer);
		//=================================================================


		writer.WriteStartElement("scene");
            foreach (GameObject gao in objetManager.listeObjets)
            {
                if (gao.tag == "OBJET")
                {
                   
                    writer.WriteStartElement("objets");
                    GizmoSelect giz = gao.GetComponent<GizmoSelect>();
                    giz.path = giz.path.Replace("#PATH", Application.dataPath + "/../");

                    writer.WriteStartElement("modele");
                    string nomobjetPath = DossierCourant + ajoutChemin + "/../System/Objects3d/";
                    nomobjetPath = Path.GetFullPath(nomobjetPath);
                    if (!File.Exists(giz.path + giz.nomObjet))
                    {
                        if (!giz.path.Contains(nomobjetPath) && !giz.path.Equals("Resources"))
                        {
                            Debug.Log("1 je copie : " + nomobjetPath + giz.path + giz.nomObjet);
                            copierMedia(nomobjetPath + giz.path + giz.nomObjet, giz.nomObjet);
                            foreach (string fichier in giz.nametexture)
                            {
                                if (File.Exists(nomobjetPath + giz.path + fichier))
                                {
                                    copierMedia(nomobjetPath + giz.path + fichier, fichier);
                                }
                            }
                        }
                    }
                    else
                    {
                        copierMedia(giz.path + giz.nomObjet, giz.nomObjet);
                        string cheminTex = string.Empty;
                        if (giz.nametexture != null)
                        {
                            foreach (string s in giz.nametexture)
                            {
                                cheminTex = s.Replace("file:///", string.Empty);
                                cheminTex = Path.GetFullPath(cheminTex);
                                if (File.Exists(cheminTex))
                                {
                                    copierMedia(cheminTex, Path.GetFileName(cheminTex));
                                }

                            }
                        }

                        string racine = Path.GetFullPath(Application.dataPath + "/../");
                        giz.path = cheminSauvegarde.Replace(racine, "#PATH") +"/";
                    }

                    TrussAuto  ta = gao.GetComponent<TrussAuto>();

                    if (ta != null)
                    {
                        string strAttach = string.Empty;
                        string strAttacher = string.Empty;
                        for (int i = 0; i < ta.ListeAttach.Count; i++)
                        {
                            for (int j = 0; j < ta.ListeAttach[i].ListeOrientation.Count; j++)
                            {
                                if (ta.ListeAttach[i].ListeOrientation[j].gameObject.activeSelf)
                                {
                                    strAttach += i.ToString() + "|";
                                    strAttach += j.ToString() + "|";
                                }
                                else
                                {
                                    if (ta.ListeAttach[i].ListeOrientation[j].attacher != null)
                                    {
                                        strAttacher += i + ",";
                                        strAttacher += j + ",";
                                        strAttacher += ta.getPath(ta.ListeAttach[i].ListeOrientation[j].attacher) + "|";
                                    }
                                }
                            }
                        }
                        writer.WriteAttributeString("attach", strAttach);
                        writer.WriteAttributeString("attacher", strAttacher);

                        if (ta.target != null)
                        {
                            writer.WriteAttributeString("target", ta.getPath());
                        }
                 
                    }
                    writer.WriteAttributeString("Path", giz.path);
                    writer.WriteAttributeString("nameobj", giz.nomObjet);
                    writer.WriteAttributeString("relatifPath", giz.cheminRelatif);
                    writer.WriteEndElement();
                    writer.WriteStartElement("nom");
                    writer.WriteValue(gao.name);
                    writer.WriteEndElement();
                    writer.WriteStartElement("mylayer");
                    writer.WriteValue(giz.getMyLayer());
                    writer.WriteEndElement();
                    writer.WriteStartElement("position");
                    string str0 = gao.transform.localPosition.x + "|" + gao.transform.localPosition.y + "|" + gao.transform.localPosition.z;
                    writer.WriteValue(str0);
                    writer.WriteEndElement();
                    string str1 =  gao.transform.localRotation.eulerAngles.x + "|" + gao.transform.localRotation.eulerAngles.y + "|" + gao.transform.localRotation.eulerAngles.z;
                    writer.WriteStartElement("rotation");
                    writer.WriteValue(str1);
                    writer.WriteEndElement();
                    string str2 = gao.transform.localScale.x + "|" + gao.transform.localScale.y + "|" + gao.transform.localScale.z;
                    writer.WriteStartElement("scale");
                    writer.WriteValue(str2);
                    writer.WriteEndElement();

                    writer.WriteStartElement("affecterParLight");
                    writer.WriteValue(giz.AffecterParLight);
                    writer.WriteEndElement();

                    writer.WriteStartElement("colliderPosition");
                    BoxCollider coll = gao.GetComponent<BoxCollider>();
                    string str3 = coll.center.x + "|" + coll.center.y + "|" + coll.center.z;
                    writer.WriteValue(str3);
                    writer.WriteEndElement();
                    writer.WriteStartElement("colliderSize");
                    string str4 = coll.size.x + "|" + coll.size.y + "|" + coll.size.z;
                    writer.WriteValue(str4);
                    writer.WriteEndElement();
                    writer.WriteStartElement("sizeDepart");
                    string str5 = giz.dimDepart.x + "|" + giz.dimDepart.y + "|" + giz.dimDepart.z;
                    writer.WriteValue(str5);
                    writer.WriteEndElement();
                    writer.WriteStartElement("sizeActuel");
                    string str6 = giz.dimActuel.x + "|" + giz.dimActuel.y + "|" + giz.dimActuel.z;
                    writer.WriteValue(str6);
                    writer.WriteEndElement();

                    writer.WriteStartElement("selectionnable");
                    writer.WriteValue(giz.Selectionnable);
                    writer.WriteEndElement();

                    writer.WriteStartElement("groupe");
                    writer.WriteAttributeString("nom","-1");
                    writer.WriteAttributeString("identif", "-1");
                    writer.WriteEndElement();
                    writer.WriteStartElement("CastShadow");
                    writer.WriteValue(giz.CastShadow);
                    writer.WriteEndElement();

                    //save les materiaux
                    foreach (Renderer rend in giz.arrayRenderer)
                    {
                        int indice = 0;
                        foreach (Material mat in rend.materials)
                        {
                            writer.WriteStartElement("Material");
                            writer.WriteStartElement("Gameobjet");
                            writer.WriteValue(rend.gameObject.name);
                            writer.WriteEndElement();
                            writer.WriteStartElement("indiceMat");
                            writer.WriteValue(indice);
                            writer.WriteEndElement();
                            indice++;
                            if (mat.mainTexture != null)
                            {
                                writer.WriteStartElement("Texture");
                                writer.WriteValue(mat.mainTexture.name);
                                writer.WriteEndElement();
                                writer.WriteStartElement("UV");
                                writer.WriteValue(mat.mainTextureScale.x + "|" + mat.mainTextureScale.y);
                                writer.WriteEndElement();
                            }
                            writer.WriteStartElement("color");
                            writer.WriteValue(mat.color.r + "|" + mat.color.g + "|" + mat.color.b + "|" + mat.color.a);
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                    }

                    writer.WriteEndElement();
                }

                if (gao.tag == "GROUPE")
                {
                    GroupeManager gm = gao.GetComponent<GroupeManager>();
                    if (gm != null)
                    {
                        foreach (GizmoSelect gs in gm.listeFils)
                        {
                            if (gs != null)
                            {
                                if (gs.gameObject.tag == "OBJET")
                                {

                                    writer.WriteStartElement("objets");
                                    writer.WriteStartElement("modele");
                                    TrussAuto ta = gs.GetComponent<TrussAuto>();
                                    if (ta != null)
                                    {
                                        string strAttach = string.Empty;
                                        string strAttacher = string.Empty;
                                        for (int i = 0; i < ta.ListeAttach.Count; i++)
                                        {
                                            for (int j = 0; j < ta.ListeAttach[i].ListeOrientation.Count; j++)
                                            {
                                                if (ta.ListeAttach[i].ListeOrientation[j].gameObject.activeSelf)
                                                {
                                                    strAttach += i.ToString() + "|";
                                                    strAttach += j.ToString() + "|";
                                                }
                                                else
                                                {
                                                    if (ta.ListeAttach[i].ListeOrientation[j].attacher != null)
                                                    {
                                                        strAttacher += i + ",";
                                                        strAttacher += j + ",";
                                                        strAttacher += ta.getPath(ta.ListeAttach[i].ListeOrientation[j].attacher) + "|";
                                                    }
                                                }
                                            }
                                        }

                                        writer.WriteAttributeString("attach", strAttach);
                                        writer.WriteAttributeString("attacher", strAttacher);
                                        if (ta.target != null)
                                        {
                                            writer.WriteAttributeString("target", ta.getPath());
                                        }

                                    }

                                    writer.WriteAttributeString("Path", gs.path);
                                    writer.WriteAttributeString("nameobj", gs.nomObjet);
                                    writer.WriteAttributeString("relatifPath", gs.cheminRelatif);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("nom");
                                    writer.WriteValue(gs.gameObject.name);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("mylayer");
                                    writer.WriteValue(gs.getMyLayer());
                                    writer.WriteEndElement();

                                    //groupe
                                    writer.WriteStartElement("groupe");
                                    writer.WriteAttributeString("nom", gao.name);
                                    writer.WriteAttributeString("identif", gm.id.ToString());
                                    string strPos = gao.transform.position.x + "|" + gao.transform.position.y + "|" + gao.transform.position.z;
                                    writer.WriteAttributeString("Position", strPos);
                                    string strRot = gao.transform.rotation.eulerAngles.x + "|" + gao.transform.rotation.eulerAngles.y + "|" + gao.transform.rotation.eulerAngles.z;
                                    writer.WriteAttributeString("Rotation", strRot);
                                    writer.WriteEndElement();

                                    //position
                                    writer.WriteStartElement("position");
                                    string str0 = gs.gameObject.transform.localPosition.x + "|" + gs.gameObject.transform.localPosition.y + "|" + gs.gameObject.transform.localPosition.z;
                                    writer.WriteValue(str0);
                                    writer.WriteEndElement();
                                    string str1 =  gs.gameObject.transform.localRotation.eulerAngles.x + "|" + gs.gameObject.transform.localRotation.eulerAngles.y + "|" + gs.gameObject.transform.localRotation.eulerAngles.z;
                                    writer.WriteStartElement("rotation");
                                    writer.WriteValue(str1);
                                    writer.WriteEndElement();
                                    string str2 = gs.gameObject.transform.localScale.x + "|" + gs.gameObject.transform.localScale.y + "|" + gs.gameObject.transform.localScale.z;
                                    writer.WriteStartElement("scale");
                                    writer.WriteValue(str2);
                                    writer.WriteEndElement();

                                    writer.WriteStartElement("affecterParLight");
                                    writer.WriteValue(gs.AffecterParLight);
                                    writer.WriteEndElement();

                                    writer.WriteStartElement("colliderPosition");
                                    BoxCollider coll = gs.gameObject.GetComponent<BoxCollider>();
                                    string str3 = coll.center.x + "|" + coll.center.y + "|" + coll.center.z;
                                    writer.WriteValue(str3);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("colliderSize");
                                    string str4 = coll.size.x + "|" + coll.size.y + "|" + coll.size.z;
                                    writer.WriteValue(str4);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("sizeDepart");
                                    string str5 = gs.dimDepart.x + "|" + gs.dimDepart.y + "|" + gs.dimDepart.z;
                                    writer.WriteValue(str5);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("sizeActuel");
                                    string str6 = gs.dimActuel.x + "|" + gs.dimActuel.y + "|" + gs.dimActuel.z;
                                    writer.WriteValue(str6);
                                    writer.WriteEndElement();

                                    writer.WriteStartElement("selectionnable");
                                    writer.WriteValue(gs.Selectionnable);
                                    writer.WriteEndElement();

                                    writer.WriteStartElement("CastShadow");
                                    writer.WriteValue(gs.CastShadow);
                                    writer.WriteEndElement();

                                    Renderer[] tabRend = gs.gameObject.GetComponentsInChildren<Renderer>();
                                    foreach (Renderer r in tabRend)
                                    {
                                        int indice = 0;
                                        foreach (Material mat in r.materials)
                                        {
                                            writer.WriteStartElement("Material");
                                            writer.WriteStartElement("Gameobjet");
                                            writer.WriteValue(r.gameObject.name);
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("indiceMat");
                                            writer.WriteValue(indice);
                                            writer.WriteEndElement();
                                            indice++;
                                            if (mat.mainTexture != null)
                                            {
                                                writer.WriteStartElement("Texture");
                                                writer.WriteValue(mat.mainTexture.name);
                                                writer.WriteEndElement();
                                                writer.WriteStartElement("UV");
                                                writer.WriteValue(mat.mainTextureScale.x + "|" + mat.mainTextureScale.y);
                                                writer.WriteEndElement();
                                            }
                                            writer.WriteStartElement("color");
                                            writer.WriteValue(mat.color.r + "|" + mat.color.g + "|" + mat.color.b + "|" + mat.color.a);
                                            writer.WriteEndElement();
                                            writer.WriteEndElement();

                                        }
                                    }
                                    writer.WriteEndElement();
                                }
                            }
                        }
                    }
                }
            }
            writer.WriteStartElement("Camera");

            writer.WriteAttributeString("loop",camAnimator.loop.ToString());
			foreach (TransfoCam key in camAnimator.listeKey)
			{
				writer.WriteStartElement("key");
				//position key
				writer.WriteStartElement("position");
				string str0 = key.position.x + "|" + key.position.y + "|" + key.position.z;
				writer.WriteValue(str0);
				writer.WriteEndElement();
				//rotation key
				string str1 = key.rotation.x + "|" + key.rotation.y + "|" + key.rotation.z + "|" + key.rotation.w;

				writer.WriteStartElement("rotation");
				writer.WriteValue(str1);
				writer.WriteEndElement();

				//transition
				writer.WriteStartElement("transition");
				writer.WriteValue(key.TempsTransition);
				writer.WriteEndElement();
				writer.WriteStartElement("attente");
				writer.WriteValue(key.TempsAttente);
				writer.WriteEndElement();

                writer.WriteEndElement();
            }


            writer.WriteEndElement(); 
            writer.WriteEndElement();
            writer.WriteStartElement("Patch");
            writePatchDansScene(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            ConfigManager.sauverScene();
        }
    }

    void writePatchDansScene(XmlWriter writer)
    {
        writer.WriteStartElement("scene");
        foreach (GameObject gao in objetManager.listeObjets)
        {
            if (gao.tag == "LIGHT")
            {
                Projecteur proj = gao.GetComponent<Projecteur>();
                GizmoSelect giz = gao.GetComponent<GizmoSelect>();
                writer.WriteStartElement("light");

                writer.WriteStartElement("Id");
                writer.WriteValue(proj.identif);
                writer.WriteEndElement();
                writer.WriteStartElement("adresseDmx");
                writer.WriteValue(proj.adresseDmxDepart);
                writer.WriteEndElement();
                writer.WriteStartElement("nomProj");
                writer.WriteValue(proj.nomProj);
                writer.WriteEndElement();
                writer.WriteStartElement("indiceModele");
                writer.WriteValue(proj.indicePrefab);
                writer.WriteEndElement();

                writer.WriteStartElement("modele");
                writer.WriteAttributeString("Path", giz.path);
                writer.WriteAttributeString("nameobj", giz.nomObjet);
                if (giz.path.Equals("Surface"))
                {
                    Debug.Log("sauvegarderSurfaceObjet" + giz.nomObjet);
                }
                writer.WriteEndElement();
                writer.WriteStartElement("mylayer");
                writer.WriteValue(giz.getMyLayer());
                writer.WriteEndElement();
                writer.WriteStartElement("beamVisible");
                writer.WriteValue(giz.BeamVisible);
                writer.WriteEndElement();
                writer.WriteStartElement("nom");
                writer.WriteValue(gao.name);
                writer.WriteEndElement();
                writer.WriteStartElement("intensite");
                writer.WriteValue(proj.prof3D.puissanceLampe);
                writer.WriteEndElement();
                writer.WriteStartElement("resizable");
                writer.WriteValue(giz.lockSize);
                writer.WriteEndElement();
                writer.WriteStartElement("OpenBeam");
                writer.WriteValue(proj.prof3D.BeamOpening);
                writer.WriteEndElement();
                writer.WriteStartElement("TimePan");
                writer.WriteValue(proj.prof3D.TimePan);
                writer.WriteEndElement();
                writer.WriteStartElement("TimeTilt");
                writer.WriteValue(proj.prof3D.TimeTilt);
                writer.WriteEndElement();
                writer.WriteStartElement("ampliPan");
                writer.WriteValue(proj.prof3D.GetAmpliPan());
                writer.WriteEndElement();
                writer.WriteStartElement("ampliTilt");
                writer.WriteValue(proj.prof3D.GetAmpliTilt());
                writer.WriteEndElement();
                writer.WriteStartElement("shadow");
                writer.WriteValue(proj.ShadowOn);
                writer.WriteEndElement();
                //----------------------------------
                Dimmer d = proj.GetComponent<Dimmer>();
                if (d != null)
                {
                    writer.WriteStartElement("couleurLight");
                    string strIntens = d.couleur.r + "|" + d.couleur.g + "|" + d.couleur.b;
                    writer.WriteValue(strIntens);
                    writer.WriteEndElement();
                }
                //----------------------------------

                writer.WriteStartElement("nomprofile");
                string s = proj.prof3D.nomProfile;
                if (s == "***")
                {
                    if (proj.profile != null)
                    {
                        s = proj.profile.nomProfile;
                    }
                }
                writer.WriteValue(s);
                writer.WriteEndElement();

                //---------------------------------------------position

                writer.WriteStartElement("position");
                string strpos = gao.transform.localPosition.x + "|" + gao.transform.localPosition.y + "|" + gao.transform.localPosition.z;
                writer.WriteValue(strpos);
                writer.WriteEndElement();
                //rotation
                string strrot = gao.transform.rotation.eulerAngles.x + "|" + gao.transform.rotation.eulerAngles.y + "|" + gao.transform.rotation.eulerAngles.z;
                writer.WriteStartElement("rotation");
                writer.WriteValue(strrot);
                writer.WriteEndElement();
                //scale
                string strscale = gao.transform.localScale.x + "|" + gao.transform.localScale.y + "|" + gao.transform.localScale.z;
                writer.WriteStartElement("scale");
                writer.WriteValue(strscale);
                writer.WriteEndElement();

                writer.WriteStartElement("colliderPosition");
                BoxCollider coll = gao.GetComponent<BoxCollider>();
                string str1 = coll.center.x + "|" + coll.center.y + "|" + coll.center.z;
                writer.WriteValue(str1);
                writer.WriteEndElement();
                writer.WriteStartElement("colliderSize");
                string str2 = coll.size.x + "|" + coll.size.y + "|" + coll.size.z;
                writer.WriteValue(str2);
                writer.WriteEndElement();
                writer.WriteStartElement("sizeDepart");
                string str3 = giz.dimDepart.x + "|" + giz.dimDepart.y + "|" + giz.dimDepart.z;
                writer.WriteValue(str3);
                writer.WriteEndElement();
                writer.WriteStartElement("sizeActuel");
                string str4 = giz.dimActuel.x + "|" + giz.dimActuel.y + "|" + giz.dimActuel.z;
                writer.WriteValue(str4);
                writer.WriteEndElement();
                if (proj.idMatrix != -1)
                {
                    writer.WriteStartElement("idMatrix");
                    writer.WriteValue(proj.idMatrix);
                    writer.WriteEndElement();
                    int ind = objetManager.getMatrixInfoIndex(proj.idMatrix);
                    writer.WriteStartElement("sizeMat");
                    string str5 = objetManager.MatriceManager[ind].nbX + "|" + objetManager.MatriceManager[ind].nbY;
                    writer.WriteValue(str5);
                    writer.WriteEndElement();
                    writer.WriteStartElement("indexMatrice");
                    string str6 = proj.matricePosX + "|" + proj.matricePosY;
                    writer.WriteValue(str6); 
                    writer.WriteEndElement();
                    writer.WriteStartElement("ecartXYMatrice");
                    string str7 = objetManager.MatriceManager[ind].interDistX + "|" + objetManager.MatriceManager[ind].interDistY;

                    writer.WriteValue(str7);
                    writer.WriteEndElement();
                }
                //----------------------------------
                int indice = 0;
                foreach (RotationXobjet rot in proj.listeSousObjet)
                {
                    writer.WriteStartElement("sousObjet");
                    writer.WriteAttributeString("Indice", indice.ToString());
                    string strrot1 = rot.transform.localRotation.eulerAngles.x + "|" + rot.transform.localRotation.eulerAngles.y + "|" + rot.transform.localRotation.eulerAngles.z;
                    writer.WriteAttributeString("Angle", strrot1);
                    writer.WriteEndElement();
                    indice++;
                }
                MultiBeam mb = gao.GetComponent<MultiBeam>();
                if (mb != null)
                {
                    writer.WriteStartElement("nbBeam");
                    writer.WriteValue(mb.NbBeam);
                    writer.WriteEndElement();
                }
                MultibeamLyre mbl = gao.GetComponent<MultibeamLyre>();
                if (mbl)
                {
                    writer.WriteStartElement("MultiBeamLyre");
                    writer.WriteAttributeString("nbX", mbl.nbColonne.ToString());
                    writer.WriteAttributeString("nbY", mbl.nbLigne.ToString());
                    writer.WriteAttributeString("size", mbl.size.ToString());
                    writer.WriteAttributeString("typproj", mbl.type.ToString());
                    writer.WriteEndElement();
                }
                //----------------------------------
                //save les materiaux
                foreach (Renderer rend in giz.arrayRenderer)
                {
                    int ind = 0;
                    foreach (Material mat in rend.materials)
                    {
                        writer.WriteStartElement("Material");
                        writer.WriteStartElement("Gameobjet");
                        writer.WriteValue(rend.gameObject.name);
                        writer.WriteEndElement();
                        writer.WriteStartElement("indiceMat");
                        writer.WriteValue(ind);
                        writer.WriteEndElement();
                        ind++;
                        if (mat.mainTexture != null)
                        {
                            writer.WriteStartElement("Texture");
                            writer.WriteValue(mat.mainTexture.name);
                            writer.WriteEndElement();
                            writer.WriteStartElement("UV");
                            writer.WriteValue(mat.mainTextureScale.x + "|" + mat.mainTextureScale.y);
                            writer.WriteEndElement();
                        }
                        writer.WriteStartElement("color");
                        writer.WriteValue(mat.color.r + "|" + mat.color.g + "|" + mat.color.b + "|" + mat.color.a);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
            }

            if (gao.tag == "GROUPE")
            {
                GroupeManager gm = gao.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect gs in gm.listeFils)
                    {
                        if (gs != null)
                        {
                            if (gs.gameObject.tag == "LIGHT")
                            {
                                Projecteur proj = gs.gameObject.GetComponent<Projecteur>();
                                writer.WriteStartElement("light");
                                writer.WriteStartElement("Id");
                                writer.WriteValue(proj.identif);
                                writer.WriteEndElement();
                                writer.WriteStartElement("adresseDmx");
                                writer.WriteValue(proj.adresseDmxDepart);
                                writer.WriteEndElement();
                                writer.WriteStartElement("nomProj");
                                writer.WriteValue(proj.nomProj);
                                writer.WriteEndElement();
                                writer.WriteStartElement("indiceModele");
                                writer.WriteValue(proj.indicePrefab);
                                writer.WriteEndElement();

                                writer.WriteStartElement("modele");
                                writer.WriteAttributeString("Path", gs.path);
                                writer.WriteAttributeString("nameobj", gs.nomObjet);
                                if (gs.path.Equals("Surface"))
                                {
                                    Debug.Log("sauvegarderSurfaceObjet" + gs.nomObjet);
                                }
                                writer.WriteEndElement();
                                writer.WriteStartElement("mylayer");
                                writer.WriteValue(gs.getMyLayer());
                                writer.WriteEndElement();
                                writer.WriteStartElement("beamVisible");
                                writer.WriteValue(gs.BeamVisible);
                                writer.WriteEndElement();
                                writer.WriteStartElement("nom");
                                writer.WriteValue(gs.nomObjet);
                                writer.WriteEndElement();
                                writer.WriteStartElement("intensite");
                                writer.WriteValue(proj.prof3D.puissanceLampe);
                                writer.WriteEndElement();
                                writer.WriteStartElement("resizable");
                                writer.WriteValue(gs.lockSize);
                                writer.WriteEndElement();

                                writer.WriteStartElement("OpenBeam");
                                writer.WriteValue(proj.prof3D.BeamOpening);
                                writer.WriteEndElement();

                                writer.WriteStartElement("TimePan");
                                writer.WriteValue(proj.prof3D.TimePan);
                                writer.WriteEndElement();
                                writer.WriteStartElement("TimeTilt");
                                writer.WriteValue(proj.prof3D.TimeTilt);
                                writer.WriteEndElement();
                                writer.WriteStartElement("ampliPan");
                                writer.WriteValue(proj.prof3D.GetAmpliPan());
                                writer.WriteEndElement();
                                writer.WriteStartElement("ampliTilt");
                                writer.WriteValue(proj.prof3D.GetAmpliTilt());
                                writer.WriteEndElement();

                                writer.WriteStartElement("shadow");
                                writer.WriteValue(proj.ShadowOn);
                                writer.WriteEndElement();
                                //----------------------------------
                                Dimmer d = proj.GetComponent<Dimmer>();
                                if (d != null)
                                {
                                    writer.WriteStartElement("couleurLight");
                                    string strIntens = d.couleur.r + "|" + d.couleur.g + "|" + d.couleur.b;
                                    writer.WriteValue(strIntens);
                                    writer.WriteEndElement();
                                }
                                //----------------------------------

                                string s = proj.prof3D.nomProfile;
                                if (s == "***")
                                {
                                    s = proj.profile.nomProfile;
                                }
                                writer.WriteStartElement("nomprofile");
                                writer.WriteValue(s);
                                writer.WriteEndElement();

                                //groupe
                                writer.WriteStartElement("groupe");
                                writer.WriteAttributeString("nom", gao.name);
                                writer.WriteAttributeString("identif", gm.id.ToString());
                                string strPos = gao.transform.position.x + "|" + gao.transform.position.y + "|" + gao.transform.position.z;
                                writer.WriteAttributeString("Position", strPos);
                                string strRot = gao.transform.rotation.eulerAngles.x + "|" + gao.transform.rotation.eulerAngles.y + "|" + gao.transform.rotation.eulerAngles.z;
                                writer.WriteAttributeString("Rotation", strRot);
                                writer.WriteEndElement();

                                //position
                                writer.WriteStartElement("position");
                                string str0 = gs.gameObject.transform.localPosition.x + "|" + gs.gameObject.transform.localPosition.y + "|" + gs.gameObject.transform.localPosition.z;
                                writer.WriteValue(str0);
                                writer.WriteEndElement();
                                string str1 = gs.gameObject.transform.localRotation.eulerAngles.x + "|" + gs.gameObject.transform.localRotation.eulerAngles.y + "|" + gs.gameObject.transform.localRotation.eulerAngles.z;
                                writer.WriteStartElement("rotation");
                                writer.WriteValue(str1);
                                writer.WriteEndElement();
                                string str2 = gs.gameObject.transform.localScale.x + "|" + gs.gameObject.transform.localScale.y + "|" + gs.gameObject.transform.localScale.z;
                                writer.WriteStartElement("scale");
                                writer.WriteValue(str2);
                                writer.WriteEndElement();

                                writer.WriteStartElement("colliderPosition");
                                BoxCollider coll = gs.gameObject.GetComponent<BoxCollider>();
                                string str3 = coll.center.x + "|" + coll.center.y + "|" + coll.center.z;
                                writer.WriteValue(str3);
                                writer.WriteEndElement();
                                writer.WriteStartElement("colliderSize");
                                string str4 = coll.size.x + "|" + coll.size.y + "|" + coll.size.z;
                                writer.WriteValue(str4);
                                writer.WriteEndElement();
                                writer.WriteStartElement("sizeDepart");
                                string str5 = gs.dimDepart.x + "|" + gs.dimDepart.y + "|" + gs.dimDepart.z;
                                writer.WriteValue(str5);
                                writer.WriteEndElement();
                                writer.WriteStartElement("sizeActuel");
                                string str6 = gs.dimActuel.x + "|" + gs.dimActuel.y + "|" + gs.dimActuel.z;
                                writer.WriteValue(str6);
                                writer.WriteEndElement();

                                MultibeamLyre mbl = gs.GetComponent<MultibeamLyre>();
                                if (mbl)
                                {
                                    writer.WriteStartElement("MultiBeamLyre");
                                    writer.WriteAttributeString("nbX", mbl.nbColonne.ToString());
                                    writer.WriteAttributeString("nbY", mbl.nbLigne.ToString());
                                    writer.WriteAttributeString("size", mbl.size.ToString());
                                    writer.WriteAttributeString("typproj", mbl.type.ToString());
                                    writer.WriteEndElement();
                                }

                                if (proj.idMatrix != -1)
                                {
                                    writer.WriteStartElement("idMatrix");
                                    writer.WriteValue(proj.idMatrix);
                                    writer.WriteEndElement();
                                    int ind = objetManager.getMatrixInfoIndex(proj.idMatrix);
                                    writer.WriteStartElement("sizeMat");
                                    string str7 = objetManager.MatriceManager[ind].nbX + "|" + objetManager.MatriceManager[ind].nbY;
                                    writer.WriteValue(str7);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("indexMatrice");
                                    string str8 = proj.matricePosX + "|" + proj.matricePosY;
                                    writer.WriteValue(str8);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("ecartXYMatrice");
                                    string str9 = objetManager.MatriceManager[ind].interDistX + "|" + objetManager.MatriceManager[ind].interDistY;
                                    writer.WriteValue(str9);
                                    writer.WriteEndElement();
                                }
                                //----------------------------------
                                int indice = 0;
                                foreach (RotationXobjet rot in proj.listeSousObjet)
                                {
                                    writer.WriteStartElement("sousObjet");
                                    writer.WriteAttributeString("Indice", indice.ToString());
                                    string strrot = rot.transform.localRotation.eulerAngles.x + "|" + rot.transform.localRotation.eulerAngles.y + "|" + rot.transform.localRotation.eulerAngles.z;
                                    writer.WriteAttributeString("Angle", strrot);
                                    writer.WriteEndElement();
                                    indice++;
                                }
                                MultiBeam mb = gs.GetComponent<MultiBeam>();
                                if (mb != null)
                                {
                                    writer.WriteStartElement("nbBeam");
                                    writer.WriteValue(mb.NbBeam);
                                    writer.WriteEndElement();
                                }
                                //----------------------------------
                                //save les materiaux
                                foreach (Renderer r in gs.arrayRenderer)
                                {
                                    int ind = 0;
                                    foreach (Material mat in r.materials)
                                    {
                                        writer.WriteStartElement("Material");
                                        writer.WriteStartElement("Gameobjet");
                                        writer.WriteValue(r.gameObject.name);
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("indiceMat");
                                        writer.WriteValue(ind);
                                        writer.WriteEndElement();
                                        ind++;
                                        
                                        if (mat.mainTexture != null)
                                        {
                                            writer.WriteStartElement("Texture");
                                            writer.WriteValue(mat.mainTexture.name);
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("UV");
                                            writer.WriteValue(mat.mainTextureScale.x + "|" + mat.mainTextureScale.y);
                                            writer.WriteEndElement();
                                        }
                                        writer.WriteStartElement("color");
                                        writer.WriteValue(mat.color.r + "|" + mat.color.g + "|" + mat.color.b + "|" + mat.color.a);
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();
                                    }
                                }
                                writer.WriteEndElement();
                            }
                        }
                    }
                }
            }
        }

        writer.WriteEndElement();
    }

    void writeXmlPatch(string nomFichier)
    {
        XmlWriterSettings xmlConfig = new XmlWriterSettings();
        xmlConfig.Indent = true;
        xmlConfig.IndentChars = "\t";
        string wrappername = Path.Combine(string.Empty, nomFichier + ".cfx");
        Debug.Log("wrappername : " + wrappername);
        using (XmlWriter writer = XmlWriter.Create(wrappername, xmlConfig))
        {
            writer.WriteStartElement("scene");
            writer.WriteStartElement("global");
            writer.WriteAttributeString("version",version);
            writer.WriteEndElement();
            foreach (GameObject gao in objetManager.listeObjets)
            {
                if (gao.tag == "LIGHT")
                {
                    Projecteur proj = gao.GetComponent<Projecteur>();
                    GizmoSelect giz = gao.GetComponent<GizmoSelect>();
                    writer.WriteStartElement("light");

                    writer.WriteStartElement("Id");
                    writer.WriteValue(proj.identif);
                    writer.WriteEndElement();
                    writer.WriteStartElement("adresseDmx");
                    writer.WriteValue(proj.adresseDmxDepart);
                    writer.WriteEndElement();
                    writer.WriteStartElement("nomProj");
                    writer.WriteValue(proj.nomProj);
                    writer.WriteEndElement();
                    writer.WriteStartElement("indiceModele");
                    writer.WriteValue(proj.indicePrefab);
                    writer.WriteEndElement();

                    writer.WriteStartElement("modele");
                    writer.WriteAttributeString("Path", giz.path);
                    writer.WriteAttributeString("nameobj", giz.nomObjet);
                    if (giz.path.Equals("Surface"))
                    {
                        Debug.Log("sauvegarderSurfaceObjet" + giz.nomObjet);
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("mylayer");
                    writer.WriteValue(giz.getMyLayer());
                    writer.WriteEndElement();
                    writer.WriteStartElement("beamVisible");
                    writer.WriteValue(giz.BeamVisible);
                    writer.WriteEndElement();
                    writer.WriteStartElement("nom");
                    writer.WriteValue(gao.name);
                    writer.WriteEndElement();
                    writer.WriteStartElement("intensite");
                    writer.WriteValue(proj.prof3D.puissanceLampe);
                    writer.WriteEndElement();
                    writer.WriteStartElement("resizable");
                    writer.WriteValue(giz.lockSize);
                    writer.WriteEndElement();
                    writer.WriteStartElement("OpenBeam");
                    writer.WriteValue(proj.prof3D.BeamOpening);
                    writer.WriteEndElement();
                    writer.WriteStartElement("TimePan");
                    writer.WriteValue(proj.prof3D.TimePan);
                    writer.WriteEndElement();
                    writer.WriteStartElement("TimeTilt");
                    writer.WriteValue(proj.prof3D.TimeTilt);
                    writer.WriteEndElement();
                    writer.WriteStartElement("ampliPan");
                    writer.WriteValue(proj.prof3D.GetAmpliPan());
                    writer.WriteEndElement();
                    writer.WriteStartElement("ampliTilt");
                    writer.WriteValue(proj.prof3D.GetAmpliTilt());
                    writer.WriteEndElement();

                    writer.WriteStartElement("nomprofile");
                    string s = proj.prof3D.nomProfile;
                    if (s == "***")
                    {
                        s = proj.profile.nomProfile;
                    }
                    writer.WriteValue(s);
                    writer.WriteEndElement();
                    writer.WriteStartElement("shadow");
                    writer.WriteValue(proj.ShadowOn);
                    writer.WriteEndElement();
                    //----------------------------------
                    Dimmer d = proj.GetComponent<Dimmer>();
                    if (d != null)
                    {
                        writer.WriteStartElement("couleurLight");
                        string strIntens = d.couleur.r + "|" + d.couleur.g + "|" + d.couleur.b;
                        writer.WriteValue(strIntens);
                        writer.WriteEndElement();
                    }
                    //----------------------------------
                    writer.WriteStartElement("position");
                    string strpos = gao.transform.position.x + "|" + gao.transform.position.y + "|" + gao.transform.position.z;
                    writer.WriteValue(strpos);
                    writer.WriteEndElement();
                    //rotation
                    string strrot = gao.transform.rotation.eulerAngles.x + "|" + gao.transform.rotation.eulerAngles.y + "|" + gao.transform.rotation.eulerAngles.z;
                    writer.WriteStartElement("rotation");
                    writer.WriteValue(strrot);
                    writer.WriteEndElement();
                    //scale
                    string strscale = gao.transform.localScale.x + "|" + gao.transform.localScale.y + "|" + gao.transform.localScale.z;
                    writer.WriteStartElement("scale");
                    writer.WriteValue(strscale);
                    writer.WriteEndElement();

                    writer.WriteStartElement("colliderPosition");
                    BoxCollider coll = gao.GetComponent<BoxCollider>();
                    string str1 = coll.center.x + "|" + coll.center.y + "|" + coll.center.z;
                    writer.WriteValue(str1);
                    writer.WriteEndElement();
                    writer.WriteStartElement("colliderSize");
                    string str2 = coll.size.x + "|" + coll.size.y + "|" + coll.size.z;
                    writer.WriteValue(str2);
                    writer.WriteEndElement();
                    writer.WriteStartElement("sizeDepart");
                    string str3 = giz.dimDepart.x + "|" + giz.dimDepart.y + "|" + giz.dimDepart.z;
                    writer.WriteValue(str3);
                    writer.WriteEndElement();
                    writer.WriteStartElement("sizeActuel");
                    string str4 = giz.dimActuel.x + "|" + giz.dimActuel.y + "|" + giz.dimActuel.z;
                    writer.WriteValue(str4);
                    writer.WriteEndElement();
                    //----------------------------------
                    if (proj.idMatrix != -1)
                    {
                        writer.WriteStartElement("idMatrix");
                        writer.WriteValue(proj.idMatrix);
                        writer.WriteEndElement();
                        int ind = objetManager.getMatrixInfoIndex(proj.idMatrix);
                        writer.WriteStartElement("sizeMat");
                        string str5 = objetManager.MatriceManager[ind].nbX + "|" + objetManager.MatriceManager[ind].nbY;
                        writer.WriteValue(str5);
                        writer.WriteEndElement();
                        writer.WriteStartElement("indexMatrice");
                        string str6 = proj.matricePosX + "|" + proj.matricePosY;
                        writer.WriteValue(str6);
                        writer.WriteEndElement();
                        writer.WriteStartElement("ecartXYMatrice");
                        string str7 = objetManager.MatriceManager[ind].interDistX + "|" + objetManager.MatriceManager[ind].interDistY;
                        writer.WriteValue(str7);
                        writer.WriteEndElement();
                    }
                    //----------------------------------
                    int indice = 0;
                    foreach (RotationXobjet rot in proj.listeSousObjet)
                    {
                        writer.WriteStartElement("sousObjet");
                        writer.WriteAttributeString("Indice", indice.ToString());
                        string strrot1 = rot.transform.localRotation.eulerAngles.x + "|" + rot.transform.localRotation.eulerAngles.y + "|" + rot.transform.localRotation.eulerAngles.z;
                        
                        writer.WriteAttributeString("Angle", strrot1);
                        writer.WriteEndElement();
                        indice++;
                    }
                    MultiBeam mb = gao.GetComponent<MultiBeam>();
                    if (mb != null)
                    {
                        writer.WriteStartElement("nbBeam");
                        writer.WriteValue(mb.NbBeam);
                        writer.WriteEndElement();
                    }
                    MultibeamLyre mbl = gao.GetComponent<MultibeamLyre>();
                    if (mbl)
                    {
                        writer.WriteStartElement("MultiBeamLyre");
                        writer.WriteAttributeString("nbX", mbl.nbColonne.ToString());
                        writer.WriteAttributeString("nbY", mbl.nbLigne.ToString());
                        writer.WriteAttributeString("size", mbl.size.ToString());
                        writer.WriteAttributeString("typproj", mbl.type.ToString());
                        writer.WriteEndElement();
                    }
                    //----------------------------------
                    //save les materiaux
                    foreach (Renderer rend in giz.arrayRenderer)
                    {
                        int ind = 0;
                        foreach (Material mat in rend.materials)
                        {
                            writer.WriteStartElement("Material");
                            writer.WriteStartElement("Gameobjet");
                            writer.WriteValue(rend.gameObject.name);
                            writer.WriteEndElement();
                            writer.WriteStartElement("indiceMat");
                            writer.WriteValue(ind);
                            writer.WriteEndElement();
                            ind++;
                            if (mat.mainTexture != null)
                            {
                                writer.WriteStartElement("Texture");
                                writer.WriteValue(mat.mainTexture.name);
                                writer.WriteEndElement();
                                writer.WriteStartElement("UV");
                                writer.WriteValue(mat.mainTextureScale.x + "|" + mat.mainTextureScale.y);
                                writer.WriteEndElement();
                            }
                            writer.WriteStartElement("color");
                            writer.WriteValue(mat.color.r + "|" + mat.color.g + "|" + mat.color.b + "|" + mat.color.a);
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                    }


                    writer.WriteEndElement();
                }

                if (gao.tag == "GROUPE")
                {
                    GroupeManager gm = gao.GetComponent<GroupeManager>();
                    if (gm != null)
                    {
                        foreach (GizmoSelect gs in gm.listeFils)
                        {
                            if (gs != null && gs.gameObject.tag == "LIGHT")
                            {
                                Projecteur proj = gs.gameObject.GetComponent<Projecteur>();
                                writer.WriteStartElement("light");
                                writer.WriteStartElement("Id");
                                writer.WriteValue(proj.identif);
                                writer.WriteEndElement();
                                writer.WriteStartElement("adresseDmx");
                                writer.WriteValue(proj.adresseDmxDepart);
                                writer.WriteEndElement();
                                writer.WriteStartElement("nomProj");
                                writer.WriteValue(proj.nomProj);
                                writer.WriteEndElement();
                                writer.WriteStartElement("indiceModele");
                                writer.WriteValue(proj.indicePrefab);
                                writer.WriteEndElement();

                                writer.WriteStartElement("modele");
                                writer.WriteAttributeString("Path", gs.path);
                                writer.WriteAttributeString("nameobj", gs.nomObjet);
                                if (gs.path.Equals("Surface"))
                                {
                                    Debug.Log("sauvegarderSurfaceObjet" + gs.nomObjet);
                                }
                                writer.WriteEndElement();
                                writer.WriteStartElement("mylayer");
                                writer.WriteValue(gs.getMyLayer());
                                writer.WriteEndElement();
                                writer.WriteStartElement("beamVisible");
                                writer.WriteValue(gs.BeamVisible);
                                writer.WriteEndElement();
                                writer.WriteStartElement("nom");
                                writer.WriteValue(gs.nomObjet);
                                writer.WriteEndElement();
                                writer.WriteStartElement("intensite");
                                writer.WriteValue(proj.prof3D.puissanceLampe);
                                writer.WriteEndElement();
                                writer.WriteStartElement("resizable");
                                writer.WriteValue(gs.lockSize);
                                writer.WriteEndElement();
                                writer.WriteStartElement("OpenBeam");
                                writer.WriteValue(proj.prof3D.BeamOpening);
                                writer.WriteEndElement();
                                writer.WriteStartElement("TimePan");
                                writer.WriteValue(proj.prof3D.TimePan);
                                writer.WriteEndElement();
                                writer.WriteStartElement("TimeTilt");
                                writer.WriteValue(proj.prof3D.TimeTilt);
                                writer.WriteEndElement();
                                writer.WriteStartElement("ampliPan");
                                writer.WriteValue(proj.prof3D.GetAmpliPan());
                                writer.WriteEndElement();
                                writer.WriteStartElement("ampliTilt");
                                writer.WriteValue(proj.prof3D.GetAmpliTilt());
                                writer.WriteEndElement();
                                writer.WriteStartElement("shadow");
                                writer.WriteValue(proj.ShadowOn);
                                writer.WriteEndElement();

                                //----------------------------------
                                Dimmer d = proj.GetComponent<Dimmer>();
                                if (d != null)
                                {
                                    writer.WriteStartElement("couleurLight");
                                    string strIntens = d.couleur.r + "|" + d.couleur.g + "|" + d.couleur.b;
                                    writer.WriteValue(strIntens);
                                    writer.WriteEndElement();
                                }
                                //----------------------------------

                                writer.WriteStartElement("nomprofile");
                                string s = proj.prof3D.nomProfile;
                                if (s == "***")
                                {
                                    s = proj.profile.nomProfile;
                                }
                                writer.WriteValue(s);
                                writer.WriteEndElement();

                                //position
                                writer.WriteStartElement("position");
                                string str0 = gs.gameObject.transform.position.x + "|" + gs.gameObject.transform.position.y + "|" + gs.gameObject.transform.position.z;
                                writer.WriteValue(str0);
                                writer.WriteEndElement();
                                string str1 = gs.gameObject.transform.rotation.eulerAngles.x + "|" + gs.gameObject.transform.rotation.eulerAngles.y + "|" + gs.gameObject.transform.rotation.eulerAngles.z;
                                writer.WriteStartElement("rotation");
                                writer.WriteValue(str1);
                                writer.WriteEndElement();
                                string str2 = gs.gameObject.transform.localScale.x + "|" + gs.gameObject.transform.localScale.y + "|" + gs.gameObject.transform.localScale.z;
                                writer.WriteStartElement("scale");
                                writer.WriteValue(str2);
                                writer.WriteEndElement();

                                writer.WriteStartElement("colliderPosition");
                                BoxCollider coll = gs.gameObject.GetComponent<BoxCollider>();
                                string str3 = coll.center.x + "|" + coll.center.y + "|" + coll.center.z;
                                writer.WriteValue(str3);
                                writer.WriteEndElement();
                                writer.WriteStartElement("colliderSize");
                                string str4 = coll.size.x + "|" + coll.size.y + "|" + coll.size.z;
                                writer.WriteValue(str4);
                                writer.WriteEndElement();
                                writer.WriteStartElement("sizeDepart");
                                string str5 = gs.dimDepart.x + "|" + gs.dimDepart.y + "|" + gs.dimDepart.z;
                                writer.WriteValue(str5);
                                writer.WriteEndElement();
                                writer.WriteStartElement("sizeActuel");
                                string str6 = gs.dimActuel.x + "|" + gs.dimActuel.y + "|" + gs.dimActuel.z;
                                writer.WriteValue(str6);
                                writer.WriteEndElement();

                                //groupe
                                writer.WriteStartElement("groupe");
                                writer.WriteAttributeString("nom", gao.name);
                                writer.WriteAttributeString("identif", gm.id.ToString());
                                string strPos = gao.transform.position.x + "|" + gao.transform.position.y + "|" + gao.transform.position.z;
                                writer.WriteAttributeString("Position", strPos);
                                writer.WriteEndElement();

                                if (proj.idMatrix != -1)
                                {
                                    writer.WriteStartElement("idMatrix");
                                    writer.WriteValue(proj.idMatrix);
                                    writer.WriteEndElement();
                                    int ind = objetManager.getMatrixInfoIndex(proj.idMatrix);
                                    writer.WriteStartElement("sizeMat");
                                    string str7 = objetManager.MatriceManager[ind].nbX + "|" + objetManager.MatriceManager[ind].nbY;
                                    writer.WriteValue(str7);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("indexMatrice");
                                    string str8 = proj.matricePosX + "|" + proj.matricePosY;
                                    writer.WriteValue(str8);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("ecartXYMatrice");
                                    string str9 = objetManager.MatriceManager[ind].interDistX + "|" + objetManager.MatriceManager[ind].interDistY;
                                    writer.WriteValue(str9);
                                    writer.WriteEndElement();
                                }
                                //----------------------------------
                                int indice = 0;
                                foreach (RotationXobjet rot in proj.listeSousObjet)
                                {
                                    writer.WriteStartElement("sousObjet");
                                    writer.WriteAttributeString("Indice", indice.ToString());
                                    string strrot = rot.transform.localRotation.eulerAngles.x + "|" + rot.transform.localRotation.eulerAngles.y + "|" + rot.transform.localRotation.eulerAngles.z;
                                    writer.WriteAttributeString("Angle", strrot);
                                    writer.WriteEndElement();
                                    indice++;
                                }
                                MultiBeam mb = gs.GetComponent<MultiBeam>();
                                if (mb != null)
                                {
                                    writer.WriteStartElement("nbBeam");
                                    writer.WriteValue(mb.NbBeam);
                                    writer.WriteEndElement();
                                }
                                MultibeamLyre mbl = gs.GetComponent<MultibeamLyre>();
                                if (mbl)
                                {
                                    writer.WriteStartElement("MultiBeamLyre");
                                    writer.WriteAttributeString("nbX", mbl.nbColonne.ToString());
                                    writer.WriteAttributeString("nbY", mbl.nbLigne.ToString());
                                    writer.WriteAttributeString("size", mbl.size.ToString());
                                    writer.WriteAttributeString("typproj", mbl.type.ToString());
                                    writer.WriteEndElement();
                                }
                                //----------------------------------
                                //save les materiaux
                                foreach (Renderer rend in gs.arrayRenderer)
                                {
                                    int ind = 0;
                                    foreach (Material mat in rend.materials)
                                    {
                                        writer.WriteStartElement("Material");
                                        writer.WriteStartElement("Gameobjet");
                                        writer.WriteValue(rend.gameObject.name);
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("indiceMat");
                                        writer.WriteValue(ind);
                                        writer.WriteEndElement();
                                        ind++;
                                        if (mat.mainTexture != null)
                                        {
                                            writer.WriteStartElement("Texture");
                                            writer.WriteValue(mat.mainTexture.name);
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("UV");
                                            writer.WriteValue(mat.mainTextureScale.x + "|" + mat.mainTextureScale.y);
                                            writer.WriteEndElement();
                                        }
                                        writer.WriteStartElement("color");
                                        writer.WriteValue(mat.color.r + "|" + mat.color.g + "|" + mat.color.b + "|" + mat.color.a);
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();

                                    }
                                }
                                writer.WriteEndElement();
                            }
                        }
                    }
                }
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            ConfigManager.sauverPatch();
        }
    }

    public void readXmlScene(string nomFichier)
    {
        if (!nomFichier.Contains(".csd"))
        {
            nomFichier += ".csd";
        }
        string wrappername = Path.Combine(string.Empty, nomFichier);

        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        SceneWithPatch = false;
        doc.Load(wrappername);
        foreach (XmlNode node in doc.ChildNodes)
        {
            GetChildrenScene(node);
        }
        patchManager.orientationGroupe();

        //après le chargement je réattache tous mes auto truss
        objetManager.initTruss();
    }

    public void chargementScene(string nomFichier)
    {
        camAnimator.reinit();
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        fichierCourantScene = nomFichier;
        fichierCourantScene = fichierCourantScene.Replace(".csd", string.Empty);
        nomScene = fichierCourantScene;
        if (!nomFichier.EndsWith(".csd"))
        {
            nomFichier += ".csd";
        }
        SceneWithPatch = false;
        if (File.Exists(nomFichier))
        {
            lastNameSave = nomFichier;
            doc.Load("file://" + nomFichier);
            foreach (XmlNode node in doc.ChildNodes)
            {
                GetChildrenScene(node);
            }
        }
        else
        {
            interieur = true;
            NouvelleScene();
        }
        nomFichier = nomFichier.Replace(".csd", string.Empty);
        if (!SceneWithPatch && File.Exists(nomFichier + ".cfx"))
        {
            XmlDocument doc2 = new XmlDocument();
            doc2.XmlResolver = null;
            doc2.Load("file://" + nomFichier + ".cfx");
            foreach (XmlNode node in doc2.ChildNodes)
            {
                GetChildrenPatch(node);
            }
        }
        //après le chargement je réattache tous mes auto truss
        objetManager.initTruss();
        patchManager.initialise();
        patchManager.orientationGroupe();
        StartCoroutine("updateMaterialObjet");
        mode.ModifierAmbient();
        ConfigManager.dejaSauvegarderScene = true;
        ConfigManager.modifierName(fichierCourantScene, fichierCourantPatch, SceneWithPatch);
        Invoke("ReglageUpdateInfos", 0.4f);
        config.sauverBientot(0.5f);

       
    }

    void ReglageUpdateInfos()
    {
        sceneReg.UpdateInfos();
    }

    void readXmlPatch(string nomFichier)
    {
        string wrappername = Path.Combine(string.Empty, nomFichier + ".cfx");
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(wrappername);
        foreach (XmlNode node in doc.ChildNodes)
        {
            GetChildrenPatch(node);
        }
    }

    void GetChildrenPatch(XmlNode node)
    {
        switch (node.LocalName)
        {
            case "modele":
                int indiceExiste = ExisteDeja();
                //chargement du modele dans le coin
                if (indiceExiste == -1)
                {
                    string path = node.Attributes["Path"].InnerText;
                    string nameobj = node.Attributes["nameobj"].InnerText;
                    if (path.Equals("Resources"))
                    {
                        GaoForCharger = Instantiate(patchManager.getPrefabViaXml(nameobj));
                    }
                    if (path.Equals("dataPath"))
                    {
                        panelImporter.chargerOBJ(nameobj, true);
                        GaoForCharger = Instantiate(panelImporter.theGameObject);
                        Debug.LogWarning("chargement patch dans dataPath : " + nameobj);
                    }
                    if (path.Equals("Surface"))
                    {
                        GaoForCharger = new GameObject(nameobj);
                        TubeRenderer tr = GaoForCharger.AddComponent<TubeRenderer>();
                        GaoForCharger.AddComponent<GizmoSelect>();
                        GaoForCharger.AddComponent<BoxCollider>();
                        tr.chargerSurfaceObjet(nameobj);

                    }

                    Projecteur pro = GaoForCharger.GetComponent<Projecteur>();
                    pro.adresseDmxDepart = adresseDmx;
                    pro.identif = ident;
                    if (ident < 0)
                    {
                        pro.isClone = true;
                    }
                    pro.nomProj = nomPrj;
                    if (ModeManager.bShowBeam)
                    {
                        pro.ActiverProjector();
                    }
                    pro.indicePrefab = indicePrefab;
                    patchManager.listeProjecteur.Add(pro);
                    objetManager.AjouterProjecteur(GaoForCharger, false, true);
                    GaoForCharger.transform.parent = objetManager.racineObjets.transform;
                    GizmoSelect giz = GaoForCharger.GetComponent<GizmoSelect>();
                    if(giz)
                    {
                        giz.path = path;
                        giz.renommerGao(nomPrj);
                    }
                    panelImporter.detruire();
                }
                else
                {
                    GaoForCharger = patchManager.listeProjecteur[indiceExiste].gameObject;
                }
                break;
            case "nom":
                break;
            case "Id":
                int.TryParse(node.InnerText, out ident);
                break;
            case "mylayer":
                string nomLayer = node.InnerText;

                MyLayer ml = managerLayer.Find(nomLayer);
                if (ml != null)
                {
                    managerLayer.ModifierChoixLayer(ml.index,GaoForCharger.GetComponent<GizmoSelect>());
                }

                break;
            case "nomProj":
                nomPrj = node.InnerText;
                break;
            case "adresseDmx":

                int.TryParse(node.InnerText, out adresseDmx);
                break;
            case "indiceModele":
                int.TryParse(node.InnerText, out indicePrefab);
                break;
            case "groupe":
                {
                    string nameGrp = node.Attributes["nom"].InnerText;
                    int id = -1;
                    int.TryParse(node.Attributes["identif"].InnerText,out id);
                    Vector3 posGroup = Vector3.zero;
                    if (node.Attributes["Position"] != null)
                    {
                        string[] tab = node.Attributes["Position"].InnerText.Split('|');
                        posGroup = new Vector3(float.Parse(tab[0]), float.Parse(tab[1]), float.Parse(tab[2]));
                    }
                    Vector3 rotGroup = Vector3.zero;
                    if (node.Attributes["Rotation"] != null)
                    {
                        string[] tab1 = node.Attributes["Rotation"].InnerText.Split('|');
                        rotGroup = new Vector3(float.Parse(tab1[0]), float.Parse(tab1[1]), float.Parse(tab1[2]));
                    }
                    if (nameGrp != "-1")
                    {
                        objetManager.MettreDansGroupe(nameGrp, GaoForCharger,id,posGroup,rotGroup);
                    }
                }
                break;
            case "position":
                string[] tabpos = node.InnerText.Split('|');
                Vector3 pos = new Vector3(float.Parse(tabpos[0]), float.Parse(tabpos[1]), float.Parse(tabpos[2]));
                GaoForCharger.transform.localPosition = pos;
                break;
            case "rotation":
                string[] tabrot = node.InnerText.Split('|');
                Vector3 rot = new Vector3(float.Parse(tabrot[0]), float.Parse(tabrot[1]), float.Parse(tabrot[2]));
                Quaternion rt = Quaternion.Euler(rot);
                GaoForCharger.transform.localRotation = rt;
                break;
            case "scale":
                string[] tabscale = node.InnerText.Split('|');
                Vector3 scale = new Vector3(float.Parse(tabscale[0]), float.Parse(tabscale[1]), float.Parse(tabscale[2]));
                GaoForCharger.transform.localScale = scale;
                break;
            case "colliderPosition":
                string[] tabcol1 = node.InnerText.Split('|');
                Vector3 col1 = new Vector3(float.Parse(tabcol1[0]), float.Parse(tabcol1[1]), float.Parse(tabcol1[2]));
                GaoForCharger.GetComponent<BoxCollider>().center = col1;
                break;
            case "colliderSize":
                string[] tabcol2 = node.InnerText.Split('|');
                Vector3 col2 = new Vector3(float.Parse(tabcol2[0]), float.Parse(tabcol2[1]), float.Parse(tabcol2[2]));
                GaoForCharger.GetComponent<BoxCollider>().size = col2;
                break;
            case "sizeDepart":
                string[] tabcol3 = node.InnerText.Split('|');
                Vector3 col3 = new Vector3(float.Parse(tabcol3[0]), float.Parse(tabcol3[1]), float.Parse(tabcol3[2]));
                GaoForCharger.GetComponent<GizmoSelect>().dimDepart = col3;
                break;
            case "sizeActuel":
                string[] tabcol4 = node.InnerText.Split('|');
                Vector3 col4 = new Vector3(float.Parse(tabcol4[0]), float.Parse(tabcol4[1]), float.Parse(tabcol4[2]));
                GaoForCharger.GetComponent<GizmoSelect>().dimActuel = col4;
                break;
            case "resizable":
                bool lockSize = bool.Parse(node.InnerText);
                GaoForCharger.GetComponent<GizmoSelect>().lockSize = lockSize ;
                break;
            case "beamVisible":
                bool beamOn = bool.Parse(node.InnerText);
                GaoForCharger.GetComponent<GizmoSelect>().BeamVisible = beamOn;
                break;
            case "intensite":
                int nbInt;
                int.TryParse(node.InnerText, out nbInt);
                Projecteur projo = GaoForCharger.GetComponent<Projecteur>();
                projo.prof3D.puissanceLampe = nbInt;
                projo.prof3D.ParamValide = true;
                break;
            case "OpenBeam":
                int nbOpen;
                int.TryParse(node.InnerText, out nbOpen);
                Projecteur proOpen = GaoForCharger.GetComponent<Projecteur>();
                
                proOpen.prof3D.BeamOpening = nbOpen;
                proOpen.prof3D.index = patchManager.listeProjecteur.Count - 1;
                break;
            case "shadow":
                bool bshadow = bool.Parse(node.InnerText);
                Projecteur projshad = GaoForCharger.GetComponent<Projecteur>();
                projshad.prof3D.shadow = bshadow;
                break;
            case "TimeTilt":
                int nbTilt;
                int.TryParse(node.InnerText, out nbTilt);
                Projecteur projoTilt = GaoForCharger.GetComponent<Projecteur>();
                projoTilt.prof3D.TimeTilt = nbTilt;
                break;
            case "TimePan":
                int nbPan;
                int.TryParse(node.InnerText, out nbPan);
                Projecteur projoPan = GaoForCharger.GetComponent<Projecteur>();
                projoPan.prof3D.TimePan = nbPan;
                break;
            case "ampliTilt":
                int nbAmpliTilt;
                int.TryParse(node.InnerText, out nbAmpliTilt);
                Projecteur projoAmpliT = GaoForCharger.GetComponent<Projecteur>();
                projoAmpliT.prof3D.SetAmpliTilt(nbAmpliTilt);
                break;
            case "ampliPan":
                int nbAmpliPan;
                int.TryParse(node.InnerText, out nbAmpliPan);
                Projecteur projoAmpliP = GaoForCharger.GetComponent<Projecteur>();
                projoAmpliP.prof3D.SetAmpliPan(nbAmpliPan);
                break;
            case "couleurLight":
                Projecteur proC = GaoForCharger.GetComponent<Projecteur>();
                string[] tabcoul = node.InnerText.Split('|');
                Color coulColor = new Color(float.Parse(tabcoul[0]), float.Parse(tabcoul[1]), float.Parse(tabcoul[2]), 1.0f);
                proC.prof3D.gelatine = coulColor;
                break;
            case "nomprofile":
                Projecteur proN = GaoForCharger.GetComponent<Projecteur>();
                
                proN.prof3D.nomProfile = node.InnerText;
                break;
            case "idMatrix":
                int idMat;
                int.TryParse(node.InnerText, out idMat);
                Projecteur projMat = GaoForCharger.GetComponent<Projecteur>();
                projMat.idMatrix = idMat;
                break;
            case "sizeMat":
                string[] tabIndMat = node.InnerText.Split('|');
                Projecteur projmatrice = GaoForCharger.GetComponent<Projecteur>();
                if (projmatrice.idMatrix != -1)
                {
                    int nX = int.Parse(tabIndMat[0]);
                    int nY = int.Parse(tabIndMat[1]);
                    int indexInfo = objetManager.getMatrixInfoIndex(projmatrice.idMatrix);
                    if (indexInfo != -1)
                    {
                        objetManager.MatriceManager[indexInfo].nbX = nX;
                        objetManager.MatriceManager[indexInfo].nbY = nY;
                    }
                    else
                    {
                        objetManager.MatriceManager.Add(new MatrixInfo(projmatrice.idMatrix, nX,nY));
                    }
                }
                break;
            case "indexMatrice":
                string[] tabIndexMatrix = node.InnerText.Split('|');
                Projecteur projindmat = GaoForCharger.GetComponent<Projecteur>();
                int indX = int.Parse(tabIndexMatrix[0]);
                int indY = int.Parse(tabIndexMatrix[1]);
                int ind = objetManager.getMatrixInfoIndex(projindmat.idMatrix);
                if (ind != -1 && ind < objetManager.MatriceManager.Count &&
                    indX < objetManager.MatriceManager[ind].positionProj.GetLength(0) &&
                    indY < objetManager.MatriceManager[ind].positionProj.GetLength(1))
                {
                    objetManager.MatriceManager[ind].positionProj[indX, indY] = projindmat;
                    projindmat.matricePosX = indX;
                    projindmat.matricePosY = indY;
                }
                break;
            case "ecartXYMatrice":
                string[] tabEcartMat = node.InnerText.Split('|');
                Projecteur projEcart = GaoForCharger.GetComponent<Projecteur>();
                float ecartX = float.Parse(tabEcartMat[0]);
                float ecartY = float.Parse(tabEcartMat[1]);
                int indExtra = objetManager.getMatrixInfoIndex(projEcart.idMatrix);
                if(indExtra != -1)
                {
                    objetManager.MatriceManager[indExtra].interDistX = ecartX;
                    objetManager.MatriceManager[indExtra].interDistY = ecartY;
                }
                break;
            case "sousObjet":
                int indiceSous = int.Parse(node.Attributes["Indice"].InnerText);
                string[] tabangle = node.Attributes["Angle"].InnerText.Split('|');
                float angle = float.Parse(tabangle[0]);
                Vector3 angleq = new Vector3(angle, float.Parse(tabangle[1]), float.Parse(tabangle[2]));
                Quaternion qt = Quaternion.Euler(angleq);
                Projecteur proSousObjet = GaoForCharger.GetComponent<Projecteur>();
                proSousObjet.listeSousObjet[indiceSous].transform.localRotation = qt;
                proSousObjet.listeSousObjet[indiceSous].angle = angle;
                break;
            case "nbBeam":
                int nbB;
                int.TryParse(node.InnerText, out nbB);
                if (nbB > 1)
                {
                    MultiBeam mb = GaoForCharger.GetComponent<MultiBeam>();
                    if (mb != null)
                    {
                        mb.init(nbB);
                    }
                }
                break;
            case "MultiBeamLyre":
                int nbX = int.Parse(node.Attributes["nbX"].InnerText);
                int nbY = int.Parse(node.Attributes["nbY"].InnerText);
                string size = node.Attributes["size"].InnerText;
                string type = node.Attributes["typproj"].InnerText;
                MultibeamLyre mbl = GaoForCharger.GetComponent<MultibeamLyre>();
                if (mbl != null)
                {
                    int indsize = 0;
                    if (size == "_Petit")
                    {
                        indsize = 0;
                    }
                    else if (size == "_Moyen")
                    {
                        indsize = 1;
                    }
                    else if (size == "_Grand")
                    {
                        indsize = 2;
                    }
                    else
                    {
                        indsize = 1;
                    }
                    if (type == "_Matrix")
                    {
                        mbl.type = MultibeamLyre.TypeProj._Matrix;
                    }
                    else if (type == "_Barre")
                    {
                        mbl.type = MultibeamLyre.TypeProj._Barre;
                    }
                    else
                    {
                        mbl.type = MultibeamLyre.TypeProj._Other;
                    }
                    mbl.Init(nbX, nbY, indsize);
                }
                break;
            case "Gameobjet":
                tmpMat = new stockageMaterial();
                tmpMat.nameTexture = string.Empty;
                tmpMat.parent = GaoForCharger;
                tmpMat.target = node.InnerText;
                break;
            case "indiceMat":
                tmpMat.indiceMat = int.Parse(node.InnerText);
                break;
            case "Texture":
                tmpMat.nameTexture = node.InnerText;
                break;
            case "UV":
                if (node.InnerText != string.Empty)
                {
                    string[] tab = node.InnerText.Split('|');
                    tmpMat.uvTexture = new Vector2(float.Parse(tab[0]), float.Parse(tab[1]));
                }
                break;
            case "color":
                string[] tabC = node.InnerText.Split('|');
                tmpMat.coul = new Color(float.Parse(tabC[0]), float.Parse(tabC[1]), float.Parse(tabC[2]), float.Parse(tabC[3]));
                listTmpMat.Add(tmpMat);
                break;
            default:
                foreach (XmlNode node2 in node.ChildNodes)
                {
                    GetChildrenPatch(node2);
                }
                break;
        }
    }

    void GetChildrenScene(XmlNode node)
    {
        switch (node.LocalName)
        {

            case "global":
                string amb = node.Attributes["ambientEdit"].InnerText;
                float f;
                bool bfloat = float.TryParse(amb, out f);
                if (!bfloat)
                {
                    Debug.Log("ce n'est pas un float : " + amb);
                }
                ambientEdit = new Color(f, f, f);

                amb = node.Attributes["ambientSim"].InnerText;
                f = 0.3f;
                bfloat = float.TryParse(amb, out f);
                if (!bfloat)
                {
                    Debug.Log("ce n'est pas un float : " + amb);
                }
                ambientSim = new Color(f, f, f);

                if (node.Attributes["fogIntensity"] != null)
                {
                    amb = node.Attributes["fogIntensity"].InnerText;
                    f = 0.2f;
                    bfloat = float.TryParse(amb, out f);
                    if (!bfloat)
                    {
                        Debug.Log("ce n'est pas un float : " + amb);
                    }
                    patchManager.InitIntensiteGlobal(f);
                }
                float iWash = 1.0f;
                float iSpot = 1.0f;
                float iLed = 1.0f;
                float iLaser = 1.0f;

                float longWash = 20.0f;
                float longSpot = 20.0f;
                float longLaz = 30.0f;
                float longLed = 0.0f;
                if (node.Attributes["WashIntensity"] != null)
                {
                    amb = node.Attributes["WashIntensity"].InnerText;
                    bfloat = float.TryParse(amb, out iWash);
                    if (!bfloat)
                    {
                        Debug.Log("ce n'est pas un float : " + iWash);
                    }
                }

                if (node.Attributes["SpotIntensity"] != null)
                {
                    amb = node.Attributes["SpotIntensity"].InnerText;
                    bfloat = float.TryParse(amb, out iSpot);
                    if (!bfloat)
                    {
                        Debug.Log("ce n'est pas un float : " + iSpot);
                    }
                }

                if (node.Attributes["LedIntensity"] != null)
                {
                    amb = node.Attributes["LedIntensity"].InnerText;
                    bfloat = float.TryParse(amb, out iLed);
                    if (!bfloat)
                    {
                        Debug.Log("ce n'est pas un float : " + iLed);
                    }
                }

                if (node.Attributes["LaserIntensity"] != null)
                {
                    amb = node.Attributes["LaserIntensity"].InnerText;
                    bfloat = float.TryParse(amb, out iLaser);
                    if (!bfloat)
                    {
                        Debug.Log("ce n'est pas un float : " + iLaser);
                    }
                }

                patchManager.InitIntensiteGlobal(iWash, iSpot, iLed, iLaser);

                if (node.Attributes["WashLong"] != null)
                {
                    amb = node.Attributes["WashLong"].InnerText;
                    bfloat = float.TryParse(amb, out longWash);
                    if (!bfloat)
                    {
                        Debug.Log("ce n'est pas un float : " + longWash);
                    }
                }

                if (node.Attributes["SpotLong"] != null)
                {
                    amb = node.Attributes["SpotLong"].InnerText;
                    bfloat = float.TryParse(amb, out longSpot);
                    if (!bfloat)
                    {
                        Debug.Log("ce n'est pas un float : " + longSpot);
                    }
                }

                if (node.Attributes["LedLong"] != null)
                {
                    amb = node.Attributes["LedLong"].InnerText;
                    bfloat = float.TryParse(amb, out longLed);
                    if (!bfloat)
                    {
                        Debug.Log("ce n'est pas un float : " + longLed);
                    }
                }

                if (node.Attributes["LaserLong"] != null)
                {
                    amb = node.Attributes["LaserLong"].InnerText;
                    bfloat = float.TryParse(amb, out longLaz);
                    if (!bfloat)
                    {
                        Debug.Log("ce n'est pas un float : " + longLaz);
                    }
                }
                patchManager.InitLongGlobal(longWash,longSpot,longLed,longLaz);


                if (node.Attributes["uniteeMetrique"] != null)
                {
                    string b = node.Attributes["uniteeMetrique"].InnerText;
                    if (b == "True")
                    {
                        SceneUnitee(true);
                    }
                    else
                    {
                        SceneUnitee(false);
                    }
                }
                
                foreach (XmlNode node2 in node.ChildNodes)
                {
                    GetChildrenScene(node2);
                }
                break;
            case "typeEnv":
                if (node.InnerText != string.Empty)
                {
                    if (node.InnerText == "exterieur")
                    {
                        interieur = false;
                        sceneReg.reinitEnv(false);
                        foreach (GameObject gao in listeAutreFace)
                        {
                            gao.SetActive(interieur);
                        }

                    }
                    if (node.InnerText == "interieur")
                    {
                        interieur = true;
                        sceneReg.reinitEnv(true);
                        foreach (GameObject gao in listeAutreFace)
                        {
                            gao.SetActive(interieur);
                        }
                    }
                    sky.enabled = !interieur;
                }
                break;
            case "scaleEnv":
                string[] tabEnv = node.InnerText.Split('|');
                Vector3 dim = new Vector3(float.Parse(tabEnv[0]), float.Parse(tabEnv[1]), float.Parse(tabEnv[2]));
                sceneReg.changeDim2(dim);
                break;
            case "matSolTexture":
                if (node.InnerText != string.Empty)
                {
                    StartCoroutine(chargerDyn(node.InnerText, 0));
                }
                break;
            case "matSolUV":
                string[] tabUV = node.InnerText.Split('|');
                Vector2 UVNorm = new Vector2(float.Parse(tabUV[0]), float.Parse(tabUV[1]));
                sceneReg.sol.mainTextureScale = UVNorm;
                break;
            case "matSolColor":
                string[] tabCol = node.InnerText.Split('|');
                Color col = new Color(float.Parse(tabCol[0]), float.Parse(tabCol[1]), float.Parse(tabCol[2]), float.Parse(tabCol[3]));
                sceneReg.ModifierCouleur(sceneReg.sol, col);
                break;
            case "matPlafondTexture":
                if (node.InnerText != string.Empty)
                {
                    StartCoroutine(chargerDyn(node.InnerText, 1));
                }
                break;
            case "matPlafondUV":
                string[] tabUV1 = node.InnerText.Split('|');
                Vector2 UVNorm1 = new Vector2(float.Parse(tabUV1[0]), float.Parse(tabUV1[1]));
                sceneReg.plafond.mainTextureScale = UVNorm1;
                break;
            case "matPlafondColor":
                string[] tabCol1 = node.InnerText.Split('|');
                Color col1 = new Color(float.Parse(tabCol1[0]), float.Parse(tabCol1[1]), float.Parse(tabCol1[2]), float.Parse(tabCol1[3]));
                sceneReg.ModifierCouleur(sceneReg.plafond, col1);
                break;
            case "matGaucheTexture":
                if (node.InnerText != string.Empty)
                {
                    StartCoroutine(chargerDyn(node.InnerText, 2));
                }
                break;
            case "matGaucheUV":
                string[] tabUV2 = node.InnerText.Split('|');
                Vector2 UVNorm2 = new Vector2(float.Parse(tabUV2[0]), float.Parse(tabUV2[1]));
                sceneReg.murGauche.mainTextureScale = UVNorm2;
                break;
            case "matGaucheColor":
                string[] tabCol2 = node.InnerText.Split('|');
                Color col2 = new Color(float.Parse(tabCol2[0]), float.Parse(tabCol2[1]), float.Parse(tabCol2[2]), float.Parse(tabCol2[3]));
                sceneReg.ModifierCouleur(sceneReg.murGauche, col2);
                break;
            case "matDroitTexture":
                if (node.InnerText != string.Empty)
                {
                    StartCoroutine(chargerDyn(node.InnerText, 3));
                }
                break;
            case "matDroitUV":
                string[] tabUV3 = node.InnerText.Split('|');
                Vector2 UVNorm3 = new Vector2(float.Parse(tabUV3[0]), float.Parse(tabUV3[1]));
                sceneReg.murDroit.mainTextureScale = UVNorm3;
                break;
            case "matDroitColor":
                string[] tabCol3 = node.InnerText.Split('|');
                Color col3 = new Color(float.Parse(tabCol3[0]), float.Parse(tabCol3[1]), float.Parse(tabCol3[2]), float.Parse(tabCol3[3]));
                sceneReg.ModifierCouleur(sceneReg.murDroit, col3);
                break;
            case "matFondTexture":
                if (node.InnerText != string.Empty)
                {
                    StartCoroutine(chargerDyn(node.InnerText, 4));
                }
                break;
            case "matFondUV":
                string[] tabUV4 = node.InnerText.Split('|');
                Vector2 UVNorm4 = new Vector2(float.Parse(tabUV4[0]), float.Parse(tabUV4[1]));
                sceneReg.fond.mainTextureScale = UVNorm4;
                break;
            case "matFondColor":
                string[] tabCol4 = node.InnerText.Split('|');
                Color col4 = new Color(float.Parse(tabCol4[0]), float.Parse(tabCol4[1]), float.Parse(tabCol4[2]), float.Parse(tabCol4[3]));
                sceneReg.ModifierCouleur(sceneReg.fond, col4);
                break;
            case "matFaceTexture":
                if (node.InnerText != string.Empty)
                {
                    StartCoroutine(chargerDyn(node.InnerText, 5));
                }
                break;
            case "matFaceUV":
                string[] tabUV5 = node.InnerText.Split('|');
                Vector2 UVNorm5 = new Vector2(float.Parse(tabUV5[0]), float.Parse(tabUV5[1]));
                sceneReg.face.mainTextureScale = UVNorm5;
                break;
            case "matFaceColor":
                string[] tabCol5 = node.InnerText.Split('|');
                Color col5 = new Color(float.Parse(tabCol5[0]), float.Parse(tabCol5[1]), float.Parse(tabCol5[2]), float.Parse(tabCol5[3]));
                sceneReg.ModifierCouleur(sceneReg.face, col5);
                break;
            case "camera":

                string type = node.Attributes["type"].InnerText;
				if (type == "True")
				{
                    Camera.main.orthographic = true;
                    camForFilaire.orthographic = true;
                }
                else
                {
                    Camera.main.orthographic = false;
                    camForFilaire.orthographic = false;
                }

                string strPos = node.Attributes["position"].InnerText;
                string[] k = strPos.Split('|');
                Vector3 vPos = new Vector3(float.Parse(k[0]), float.Parse(k[1]), float.Parse(k[2]));
                string strRot = node.Attributes["rotation"].InnerText;
                string[] kRot = strRot.Split('|');
                Quaternion qRot = new Quaternion(float.Parse(kRot[0]), float.Parse(kRot[1]), float.Parse(kRot[2]), float.Parse(kRot[3]));
                Camera.main.gameObject.transform.position = vPos;
                Camera.main.gameObject.transform.rotation = qRot;
                if (node.Attributes["size"] != null)
                {
                    string strSize = node.Attributes["size"].InnerText;
                    if (type == "True")
                    {
                        Camera.main.orthographicSize = float.Parse(strSize);
                        camForFilaire.orthographicSize = Camera.main.orthographicSize;
                    }
                }
                break;
            case "modele":
                string path = node.Attributes["Path"].InnerText;
                string nameobj = node.Attributes["nameobj"].InnerText;
                string racine = Application.dataPath  + "/../";

                path = path.Replace("#PATH", racine);

                string dossier = string.Empty;

                string relatifPath = string.Empty;
                if (node.Attributes["relatifPath"] != null)
                {
                    relatifPath = node.Attributes["relatifPath"].InnerText;
                }

                if (!path.Equals("Resources"))
                {
                    dossier = path ;
                }
                string attach = string.Empty;
                string target = string.Empty;
                string attacher = string.Empty;
                if (node.Attributes["attach"] != null)
                {
                    attach = node.Attributes["attach"].InnerText;
                }
                if (node.Attributes["attacher"] != null)
                {
                    attacher = node.Attributes["attacher"].InnerText;
                }
                if (node.Attributes["target"] != null)
                {
                    target = node.Attributes["target"].InnerText;
                }
                
                if (relatifPath.Equals(string.Empty))
                {
                    panelImporter.chargementGeneric(dossier  + nameobj, false);
                }
                else
                {
                    string chemin = relatifPath;

                    if (Application.platform == RuntimePlatform.OSXPlayer)
                    {
                        chemin = Application.dataPath + "/../.." +  relatifPath.Substring(1);
                    }
                    Debug.Log(" chemin complet : " + dossier + chemin);
                    panelImporter.chargementGeneric(dossier +  chemin, false);
                }
                GaoForCharger = Instantiate(panelImporter.theGameObject);

                panelImporter.initTexture(GaoForCharger);


                
                objetManager.ImporterNewObjet(GaoForCharger,false,true);
                
                objetManager.ajoutTruss(GaoForCharger, attach, target, attacher);
                GizmoSelect giz = GaoForCharger.GetComponent<GizmoSelect>();
				if(giz)
				{
                    giz.path = path;
                    giz.nomObjet = nameobj;
                    giz.cheminRelatif = relatifPath;
				}
                panelImporter.detruire();
                break;
            case "nom":
                GaoForCharger.GetComponent<GizmoSelect>().renommerGao(node.InnerText);
                break;
            case "mylayer":
                string nomLayer = node.InnerText;

                MyLayer ml = managerLayer.Find(nomLayer);
                if (ml != null)
                {
                    managerLayer.ModifierChoixLayer(ml.index, GaoForCharger.GetComponent<GizmoSelect>());
                }
                break;
            case "groupe":
                {
                    string nameGrp = node.Attributes["nom"].InnerText;
                    int id = -1;
                    int.TryParse(node.Attributes["identif"].InnerText,out id);
                    Vector3 posGroup = Vector3.zero;
                    if (node.Attributes["Position"] != null)
                    {
                        string[] tab = node.Attributes["Position"].InnerText.Split('|');
                        posGroup = new Vector3(float.Parse(tab[0]), float.Parse(tab[1]), float.Parse(tab[2]));
                    }
                    Vector3 rotGroup = Vector3.zero;
                    if (node.Attributes["Rotation"] != null)
                    {
                        string[] tab1 = node.Attributes["Rotation"].InnerText.Split('|');
                        rotGroup = new Vector3(float.Parse(tab1[0]), float.Parse(tab1[1]), float.Parse(tab1[2]));
                    }
                    if (nameGrp != "-1")
                    {
                        objetManager.MettreDansGroupe(nameGrp, GaoForCharger,id,posGroup,rotGroup);
                    }
                }
                break;
            case "position":
                string[] tabpos = node.InnerText.Split('|');
                Vector3 pos = new Vector3(float.Parse(tabpos[0]), float.Parse(tabpos[1]), float.Parse(tabpos[2]));
                GaoForCharger.transform.localPosition = pos;
                break;
            case "rotation":
                string[] tabrot = node.InnerText.Split('|');
                Vector3 rot = new Vector3(float.Parse(tabrot[0]), float.Parse(tabrot[1]), float.Parse(tabrot[2]));
                Quaternion rt = Quaternion.Euler(rot);
                GaoForCharger.transform.localRotation = rt;
                break;
            case "affecterParLight":
                bool bAffecter = false;
                if(node.InnerText.Equals("true"))
                {
                    bAffecter = true;
                }
                GaoForCharger.GetComponent<GizmoSelect>().changeLayer(bAffecter);
                break;
            case "scale":
                string[] tabscale = node.InnerText.Split('|');
                Vector3 scale = new Vector3(float.Parse(tabscale[0]), float.Parse(tabscale[1]), float.Parse(tabscale[2]));
                GaoForCharger.transform.localScale = scale;
                break;
            case "colliderPosition":
                string[] tabcol1 = node.InnerText.Split('|');
                Vector3 vcol1 = new Vector3(float.Parse(tabcol1[0]), float.Parse(tabcol1[1]), float.Parse(tabcol1[2]));
                BoxCollider bc3 = GaoForCharger.GetComponent<BoxCollider>();
                if(bc3 == null)
                {
                    bc3 = GaoForCharger.AddComponent<BoxCollider>();
                }
                bc3.center = vcol1;
                break;
            case "colliderSize":
                string[] tabcol2 = node.InnerText.Split('|');
                Vector3 vcol2 = new Vector3(float.Parse(tabcol2[0]), float.Parse(tabcol2[1]), float.Parse(tabcol2[2]));
                GaoForCharger.GetComponent<BoxCollider>().size = vcol2;
                break;
            case "sizeDepart":
                string[] tabcol3 = node.InnerText.Split('|');
                Vector3 vcol3 = new Vector3(float.Parse(tabcol3[0]), float.Parse(tabcol3[1]), float.Parse(tabcol3[2]));
                GaoForCharger.GetComponent<GizmoSelect>().dimDepart = vcol3;
                break;
            case "sizeActuel":
                string[] tabcol4 = node.InnerText.Split('|');
                Vector3 vcol4 = new Vector3(float.Parse(tabcol4[0]), float.Parse(tabcol4[1]), float.Parse(tabcol4[2]));
                GaoForCharger.GetComponent<GizmoSelect>().dimActuel = vcol4;
                break;
            case "CastShadow":
                bool bcst = false;
                if (node.InnerText.Equals("true"))
                {
                    bcst = true;
                }
                objetManager.ChangerCastShadow(GaoForCharger, bcst);
                break;
            case "selectionnable":
                bool bsel = false;
                if (node.InnerText.Equals("true"))
                {
                    bsel = true;
                }
                GaoForCharger.GetComponent<GizmoSelect>().changeSelection(bsel);
                break;
            case "Gameobjet":
                tmpMat = new stockageMaterial();
                tmpMat.nameTexture = string.Empty;
                tmpMat.parent = GaoForCharger;
                tmpMat.target = node.InnerText;
                break;
            case "indiceMat":
                tmpMat.indiceMat = int.Parse(node.InnerText);
                break;
            case "Texture":
                string ext = Path.GetExtension(node.InnerText);
                if(windowTexture.extensionVideo(ext))
                {
                    windowTexture.chargerVideo(GaoForCharger, node.InnerText); 
                }
                else
                {
                    tmpMat.nameTexture = node.InnerText;
                }
                break;
            case "UV":
                if (node.InnerText != string.Empty)
                {
                    string[] tab = node.InnerText.Split('|');
                    tmpMat.uvTexture = new Vector2(float.Parse(tab[0]), float.Parse(tab[1]));
                }
                break;
            case "color":
                string[] tabC = node.InnerText.Split('|');
                tmpMat.coul = new Color(float.Parse(tabC[0]), float.Parse(tabC[1]), float.Parse(tabC[2]), float.Parse(tabC[3]));
                listTmpMat.Add(tmpMat);
                break;
            case "Camera":
                string loop = node.Attributes["loop"].InnerText;
                camAnimator.loop = bool.Parse(loop);
				foreach (XmlNode node2 in node.ChildNodes)
                {
                    if(node2.LocalName.Equals("key"))
                    {
                        
						camAnimator.chargerKey();

					    chargemementCameraKey(node2);
					}

				}
                break;
            case "Patch":
                SceneWithPatch = true;
                GetChildrenPatch(node);
                break;

		        case "PlanFeu":

		            managerLayer.nettoyer(true);
		            foreach (XmlNode node2 in node.ChildNodes)
		            {
		                getChildrenPlanFeu(node2);
		            }
		            managerOutils.VerifierSiVisible(true);
                
		        break;
            default:
                foreach (XmlNode node2 in node.ChildNodes)
                {
                    GetChildrenScene(node2);
                }
                break;
        }
    }

    public void chargemementCameraKey(XmlNode node)
    {
        switch (node.LocalName)
        {

			case "position":
				string[] tab = node.InnerText.Split('|');
				Vector3 pos = new Vector3(float.Parse(tab[0]), float.Parse(tab[1]), float.Parse(tab[2]));
			    camAnimator.listeKey[camAnimator.listeKey.Count-1].position = pos;
				break;
			case "rotation":
				string[] tab3 = node.InnerText.Split('|');
				Quaternion rot = new Quaternion(float.Parse(tab3[0]), float.Parse(tab3[1]), float.Parse(tab3[2]), float.Parse(tab3[3]));
                camAnimator.listeKey[camAnimator.listeKey.Count - 1].rotation = rot;
				break;

			case "transition":
				float t = XmlConvert.ToSingle(node.InnerText);
                camAnimator.listeKey[camAnimator.listeKey.Count - 1].TempsTransition = t;
				break;
			case "attente":
				float a = XmlConvert.ToSingle(node.InnerText);
                camAnimator.listeKey[camAnimator.listeKey.Count - 1].TempsAttente = a;
				break;
            case "key":
	            foreach (XmlNode node2 in node.ChildNodes)
	            {
		            chargemementCameraKey(node2);
	            }
                break;
		    default:
		        break;
		}
	}

    private IEnumerator chargerDyn(string path,int indice)
    {
        Texture2D tex = null;
        string ext = Path.GetExtension(path);
        bool bVideo = windowTexture.extensionVideo(ext);
        if(bVideo){
        }
        else
        {
           tex = windowTexture.getTexture(path);
            yield return null;
            if (tex == null)
            {
                indice = 6;// default parameters
            }
        }
            switch (indice)
        {
            case 0:
                if (!bVideo)
                {
                    sceneReg.sol.mainTexture = tex;
                    sceneReg.sol.mainTexture.name = path;
                }
                else
                {
                    windowTexture.chargerVideo(indice, path);
                }
                break;
            case 1:
                if (!bVideo)
                {
                    sceneReg.plafond.mainTexture = tex;
                    sceneReg.plafond.mainTexture.name = path;
                }
                else
                {
                    windowTexture.chargerVideo(indice, path);
                }
                break;
            case 2:
                if (!bVideo)
                {
                    sceneReg.murGauche.mainTexture = tex;
                    sceneReg.murGauche.mainTexture.name = path;
                }
                else
                {
                    windowTexture.chargerVideo(indice, path);
                }
                break;
            case 3:
                if (!bVideo)
                {
                    sceneReg.murDroit.mainTexture = tex;
                    sceneReg.murDroit.mainTexture.name = path;
                }
                else
                {
                    windowTexture.chargerVideo(indice, path);
                }
                break;
            case 4:
                if (!bVideo)
                {
                    sceneReg.fond.mainTexture = tex;
                    sceneReg.fond.mainTexture.name = path;
                }
                else
                {
                    windowTexture.chargerVideo(indice, path);
                }
                break;
            case 5:
                if (!bVideo)
                {
                    sceneReg.face.mainTexture = tex;
                    sceneReg.face.mainTexture.name = path;
                }
                else
                {
                    windowTexture.chargerVideo(indice, path);
                }
                break;
        }
        yield return null;
    }

    private IEnumerator chargerDyn(string path, Material mat)
    {
        WWW www = new WWW(path);
        yield return www;
        mat.mainTexture = www.texture;
        mat.mainTexture.name = path;
        yield return null;
    }

    int ExisteDeja()
    {
        for (int i = 0; i < patchManager.listeProjecteur.Count; i++)
        {
            if (ident > 0 && patchManager.listeProjecteur[i].identif == ident && patchManager.listeProjecteur[i].adresseDmxDepart == adresseDmx && patchManager.listeProjecteur[i].nomProj == nomPrj)
            {
                return i;
            }
        }
        return -1;
    }

    public void SceneInterieur(bool b)
    {
        if (panelNewScene.activeSelf)
        {
            interieur = b;
        }
    }

    public void SceneUnitee(bool b)
    {
        uniteeMetre = b;
        if(b)
        {
            ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Metrique;
        }
        else
        {
            ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Pieds;
        }
    }

	public void creationMedia(string s)
	{
        cheminSauvegarde = s;
	}

    public void copierMedia(string s, string nom)
    {

        if (!Directory.Exists(cheminSauvegarde))
        {
            Directory.CreateDirectory(cheminSauvegarde);
        }
        s = s.Replace("file:///",string.Empty);
        if (!File.Exists(cheminSauvegarde +"/"+ nom))
        {
            if(Path.GetExtension(s) == ".obj")
            {
                string mtl = s.Replace(".obj", ".mtl");
                string nommtl = nom.Replace(".obj", ".mtl");
                if(File.Exists(mtl))
                {
                    File.Copy(mtl,cheminSauvegarde+"/"+nommtl,false);
                }
            }
            File.Copy(s, cheminSauvegarde+"/"+nom);
        }

    }
}

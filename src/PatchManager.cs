using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System;
using System.Linq;
using UnityEngine.UI;

public class PatchManager : MonoBehaviour {

    public List<Fixture> listeFixture;
    public List<Projecteur> listeProjecteur;
    public List<Transfo> listeTransfo;

    /// <summary>
    /// The order of this array is fixed by the indexes in getPrefabViaPatch, and fixtType must also
    /// fall inside its length.
    /// </summary>
    public GameObject[] tabPrefab;

    public static GameObject prefabForPrisme;

    //la configuration complete
    public int nbAppareils;

    //les differents profile
    private Profile profile;
    private Preset preset;
    private Channel channel;
    private Fixture fixture;

    //objet managger
    public ObjectManager objManager;

    //dmx managger
    public SocketClient client;

    public ProfileManager managerProfile;
    private GameObject gaoProjecteur;

    /// <summary>
    /// The reader is shared state. MiseAJour creates it, and lireXmlPreset, readChannelBeam and
    /// every GetParam overload read or advance the same position, so those helpers only work while
    /// MiseAJour's loop is running.
    /// </summary>
    private XmlReader reader;
    /// <summary>
    /// Consumed once by FixedUpdate.
    /// </summary>
    public bool necessiteUpdatePatch;

    public GameObject windowPatch;

    public RectTransform WorkInProgress;
    public ModeManager modeManager;

    /// <summary>
    /// Holds the XML text of the patch itself, not a path: MiseAJour reads it through a
    /// StringReader. An empty string means a patch with no fixtures.
    /// </summary>
    public string fichierName;

    /// <summary>
    /// Wheel counters, reset for each projector built; AjouterComponent uses them to number gobo
    /// and gobo-rotation wheels from 1.
    /// </summary>
    public int numRoue = 0;
    public int numRoueRot = 0;
	public GameObject panelChoixSave;

    public GameObject fenetreDemo;

    /// <summary>
    /// Summed nbCanaux of the projectors built since the last reset, compared with the demo limit.
    /// </summary>
    public int nbCanauxUsed;

    public int nbCones = 10;

    /// <summary>
    /// Snapshot of matrix spacing taken by nettoyageMatrix, read by MiseAJour and GenererMatrix,
    /// and cleared by GenererMatrix.
    /// </summary>
    public List<tmpEcartMat> listeEcart;
    public WindowScene windowScene;

    /// <summary>
    /// First matrix that GenererMatrix places.
    /// </summary>
    private int indiceNewMat =0;
    public bool newMat = false;

    /// <summary>
    /// Channel index of the last gobo wheel created; -1 makes the first gobo preset create one.
    /// </summary>
    private int lastIndexChannel = -1;

    private int lastIndexChannelRotation = -1;

    /// <summary>
    /// True while a delayed patch is pending or running; FixedUpdate takes no request meanwhile.
    /// </summary>
    private bool patchEnCours = false;

    public Slider sliderPourcent;
    public Slider fogIntensity;

    public List<Sprite> listeImageProjecteur;

    public LayerManager layerManager;

    /// <summary>
    /// Matrix id of the current LPLibrary, carried to the LPMatrix and LPFixture elements after it.
    /// </summary>
    private int LPMatrixId = -1;

    /// <summary>
    /// Slider fraction at the last call; starting at 1 means every projector is taken as visible.
    /// </summary>
    private float lastCoef = 1f;

	// Use this for initialization
	void Start () {
        // Lists are recreated at Start, so anything set in the inspector is dropped.
        listeFixture = new List<Fixture>();
        listeProjecteur = new List<Projecteur>();
        listeTransfo = new List<Transfo>();
        listeEcart = new List<tmpEcartMat>();
	}
	
	void FixedUpdate () {
        // A request is taken only when no patch is running. Clearing the flag first lets a request
        // made during the patch be seen once it ends.
        if (necessiteUpdatePatch && !patchEnCours)
        {
            necessiteUpdatePatch = false;
            // Manual mode only opens the patch window; automatic mode patches after the delay in
            // WaitForPatcher.
            if (!ConfigManager.patchAuto)
            {
                AfficherPanelPatch();
            }
            else
            {
                // Started by name, so the string must match the coroutine's name.
                StartCoroutine("WaitForPatcher");
            }
           
        }
        // DMX is applied every fixed step once the client flags the patch as valid.
        if (client.PatchOK)
        {
            AffecterDmx();
        }
    }

    void LateUpdate()
    {
        // Shortcuts are ignored in window mode.
        if (!ModeManager.isWindow)
        {
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            {

                //Selection du groupe actif lorsque la touche Ctrl est enfoncee
                if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
                {
                    selectionner(1);
                }

                if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
                {
                    selectionner(2);
                }

                if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
                {
                    selectionner(3);
                }

                if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
                {
                    selectionner(4);
                }

                if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5))
                {
                    selectionner(5);
                }

                if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6))
                {
                    selectionner(6);
                }

                if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7))
                {
                    selectionner(7);
                }

                if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8))
                {
                    selectionner(8);
                }

                if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9))
                {
                    selectionner(9);
                }

                if (Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Keypad0))
                {
                    selectionner(10);
                }
            }
        }
    }

    private tmpEcartMat getTmpEcartMat(int idMat)
    {
        foreach(tmpEcartMat t in listeEcart)
        {
            if(t.id == idMat)
            {
                return t;
            }

        }
        return null;
    }

    /// <summary>
    /// Rebuilds the legend from scratch: one entry per loaded profile with its projector count,
    /// even when that count is 0.
    /// </summary>
    public void genererLegendePlanFeu()
    {
        layerManager.supprimerAllLegende();
        foreach(Profile p in managerProfile.listeProfile)
        {
            int nbProj = getNbProjecteurWithProfile(p.nomProfile);
            layerManager.ajouterTypeLegende(p.nomProfile, getImageProjecteur(p.typeObjet3D),nbProj);
        }
    }

    /// <summary>
    /// Compared by name; every projector in the list must have a profile here.
    /// </summary>
    private int getNbProjecteurWithProfile(string nom)
    {
        int compteur = 0;
        for(int i=0; i < listeProjecteur.Count; i++)
        {
            if(listeProjecteur[i].profile.nomProfile == nom)
            {
                compteur++;
            }

        }
        return compteur;
    }
   
    /// <summary>
    /// Groups are runs of consecutive projectors sharing the same Profile object, counted from 1 in
    /// list order (universe, then address). Profiles A, A, B, A give groups 1, 1, 2, 3, so one
    /// profile split by another counts twice.
    /// </summary>
    public void selectionner(int indice)
    {
        // Deselecting first leaves only this group selected.
        objManager.DeSelectionner(true);
        // multiSelect stays on during the loop so each Select2 adds to the selection, and it goes
        // off afterwards.
        objManager.gizmoControl.multiSelect = true;
        int compteur = 0;
        Profile p2 = null;
        foreach(Projecteur p in listeProjecteur)
        {
            if(p2 != p.profile)
            {
                compteur++;
                p2 = p.profile;
            }
            if (compteur == indice)
            {
                p.selectG.Select2();
            }
            
        }
        objManager.gizmoControl.multiSelect = false;
    }

    /// <summary>
    /// Matches by profile name, not by Profile object. A null profile selects nothing and leaves
    /// the current selection.
    /// </summary>
    public void selectionner(Profile pp)
    {
        if(pp == null)
        {
            return;
        }
        objManager.DeSelectionner(true);
        objManager.gizmoControl.multiSelect = true;
        foreach (Projecteur p in listeProjecteur)
        {
            if (pp.nomProfile == p.profile.nomProfile)
            {
                p.selectG.Select2();
            }

        }
        objManager.gizmoControl.multiSelect = false;
    }

    public void ChangerModeRendu(bool etat)
    {
        foreach (Projecteur p in listeProjecteur)
        {
            p.modifierRendu(etat);
        }
    }

    public void modifierGenererShadow(bool b)
    {
        foreach (Projecteur p in listeProjecteur)
        {
            p.ShadowOn = b;
            modifierShadow(b);
        }
    }

    public void modifierShadow(bool shadow)
    {
        foreach (Projecteur p in listeProjecteur)
        {
            p.modifierShadow(shadow);
        }
    }

    public void DesactiverAllProjector()
    {
        foreach (Projecteur p in listeProjecteur)
        {
            p.DesactiverProjector();
        }
    }
    public void ActiverAllProjector()
    {
        foreach (Projecteur p in listeProjecteur)
        {
            p.ActiverProjector();
        }
    }

    public void ModifierQualiteVolumetric(int coef)
    {
        foreach (Projecteur p in listeProjecteur)
        {
            p.ModifierQualiteVolumetric(coef);
        }
    }

    public void ChangerAdresseDMX(bool showAdresseDMX)
    {
        foreach (Projecteur p in listeProjecteur)
        {
            p.showAdresse(showAdresseDMX);
        }
    }

    /// <summary>
    /// Waits 0.25 s, sets every slot of the client buffer to 0, then waits again.
    /// </summary>
    public IEnumerator reinitDMX()
    {

        yield return new WaitForSeconds(0.25f);

        for (int i = 0; i < client.bufferTotal.Length; i++)
        {
            client.bufferTotal[i] = 0;
        }
        yield return new WaitForSeconds(0.25f);

        yield return null;
    }

    public void ReinitNiveauDMX()
    {
        float delai = 0.4f;
        // The macOS player waits 0.8 s instead of 0.4 s before the reset.
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            delai = 0.8f;
        }
        StartCoroutine("ReinitNiveauDMX2", delai);
    }

    public IEnumerator ReinitNiveauDMX2(float delai)
    {

        yield return new WaitForSeconds(delai);

        foreach (Projecteur pp in listeProjecteur)
        {
            foreach (ChannelData chData in pp.listeChannel)
            {
                // Every channel's remembered level goes to -1, outside the 0–255 range of a DMX
                // slot.
                chData.lastValeurDmx = -1;
            }
        }
        yield return new WaitForSeconds(0.4f);

        yield return null;
    }

    public void AffecterDmx()
    {
        // Projectors without a profile get no DMX.
        foreach (Projecteur pp in listeProjecteur)
        {
            if (pp.profile != null)
            {
                // A fixture covers nbCanaux slots from its start address inside its universe, and
                // each universe holds 512 slots. Universe 1, address 10 and 3 channels give 522,
                // 523 and 524.
                for (int k = pp.adresseDmxDepart + pp.profile.nbCanaux, j = pp.adresseDmxDepart; j < k; j++)
                {
                    int adresseFinal = (pp.univers * 512 + j);
                    // Slots beyond client.nbCanaux are skipped, so a fixture reaching past the
                    // buffer gets only the channels that fit.
                    if (adresseFinal < client.nbCanaux)
                    {
                        pp.AffecterDmx(adresseFinal, client.bufferTotal[adresseFinal]);
                    }
                    
                }
            }
        }
    }

    public void CacherPanelPatch()
    {
        windowPatch.SetActive(false);
    }

    public void AfficherPanelPatch()
    {
        windowPatch.SetActive(true);
    }

    /// <summary>
    /// Runs the patch at once, without the delay of WaitForPatcher.
    /// </summary>
    public void Patcher()
    { 
        PatcherCo();
    }
    public void NouveauPatch()
    {
        SceneManager script = gameObject.GetComponent<SceneManager>();
        // The pending action is recorded before a possible save prompt.
        script.initActionSuivante((int)SceneManager.ActionSuivante._NouveauPatch);
        // The save prompt appears only for an unsaved, non-empty patch; the prompt then calls
        // NewPatch by name on this object.
        if(!ConfigManager.dejaSauvegarderPatch && listeProjecteur.Count >0)
        {
            afficherChoixSauvegarde(gameObject,"NewPatch");
        }
        else
        {
            NewPatch();
        }
    }

    public void NewPatch()
    {
        objManager.windowTree.Clearlight();
        // listeTransfo is emptied first; DetruireAllProjecteur then adds one entry per removed
        // projector.
        listeTransfo.Clear();
        // Clones are removed too.
        DetruireAllProjecteur();
        client.EnvoiDemandePatchCible();


        nbCanauxUsed = 0;
        SceneManager script = base.GetComponent<SceneManager>();
        if (script != null)
        {
            script.nomPatch = string.Empty;
            ConfigManager.modifierName(script.nomScene,script.nomPatch);
        }
        script.actionNext= SceneManager.ActionSuivante._None;
    }

    /// <summary>
    /// The confirmation window calls the method named by name on gao, so name must match a method
    /// on that object.
    /// </summary>
    public void afficherChoixSauvegarde(GameObject gao, string name)
	{
		TypeConfirmation t = panelChoixSave.GetComponent<TypeConfirmation>();
		if (t != null) {
			t.init(TypeConfirmation.TypeFenetre.SAUVEGARDE);
			t.cible = gao;
			t.nomFonction = name;
		}
		panelChoixSave.SetActive (true);
	}

    /// <summary>
    /// Appends a snapshot (id, spacing, size) of each matrix; listeEcart is emptied only by
    /// GenererMatrix.
    /// </summary>
    public void nettoyageMatrix()
    {
        for (int im = 0; im < objManager.MatriceManager.Count; im++)
        {
            listeEcart.Add(new tmpEcartMat(objManager.MatriceManager[im].id, objManager.MatriceManager[im].interDistX, objManager.MatriceManager[im].interDistY,
                                           objManager.MatriceManager[im].nbX, objManager.MatriceManager[im].nbY));
        }
        objManager.MatriceManager.Clear();
    }

    public IEnumerator WaitForPatcher()
    {
        // Set before the 1.5 s wait so FixedUpdate starts no second patch meanwhile; PatcherCo
        // clears it.
        patchEnCours = true;
        yield return new WaitForSeconds(1.5f);
        PatcherCo();
        yield return null;
    }

    /// <summary>
    /// Equal names match. Otherwise only a strictly longer str1 can match, when it still contains
    /// str2 after ".cp1" is removed from both. "Wash.cp1.xml" and "Wash.xml" match; swapped, they
    /// do not.
    /// </summary>
    bool CompareProfile(string str1, string str2)
    {
        if (str1.Equals(str2))
        {
            return true;
        }
        else if (str1.Length > str2.Length)
        {
            str1 = str1.Replace(".cp1", string.Empty);
            str2 = str2.Replace(".cp1", string.Empty);
            if (str1.Contains(str2))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns true when the fixture's LPUpdated was non-zero.
    /// </summary>
    bool CompareProfile2(Fixture f)
    {
        if (f.updated == 0)
        {
            return false;
        }
        return true;
    }

    private void PatcherCo()
    {
        // listeTransfo is emptied here and refilled by DetruireAllProjecteur with the state of the
        // projectors being removed. getTransfo then reads it in the loop below to put a fixture
        // back where its previous projector stood.
        listeTransfo.Clear();
        // The spacing of every current matrix is copied into listeEcart before MatriceManager is
        // emptied, so the LPMatrix elements read by MiseAJour can recover it by id.
        nettoyageMatrix();
        // With no XML, the existing projectors and their clones are removed, but only when the
        // last patch read had fixtures (nbAppareils above 0).
        if (fichierName.Length == 0)
        {
            if (nbAppareils > 0)
            {
                DetruireAllProjecteur(true);
                ConfigManager.modifierPatch();
            }
            CacherPanelPatch();
            patchEnCours = false;
            return;
        }
        objManager.windowTree.Clearlight();
        // MiseAJour has to run before DetruireAllProjecteur. ExisteDeja matches each existing
        // projector against listeFixture, which MiseAJour fills, so the state saved for the old
        // projectors depends on the new fixture list already being read.
        MiseAJour();
        
        // false keeps the clones; after the loop they are checked again against the original at
        // their address.
        DetruireAllProjecteur(false);

        //la position de base des projecteurs
        string nameP = string.Empty;
        string namePOld = string.Empty;
        Quaternion q = Quaternion.identity;
        Vector3 mDepart = new Vector3(-2.5f, 0.8f, -2f);
        Vector3 pos = mDepart;
        Profile3D p3d = null;
        List<Vector3> listeAlpha = new List<Vector3>();
        int[] tabParam = null;
        List<Color> listeCol = new List<Color>();
        nbCanauxUsed = 0;
        string nameProj = string.Empty;
        indiceNewMat = 0;
        newMat = false;
        int indiceGroupe = -1;
        string nomGroupe =string.Empty;
        Vector3 positionGrp = Vector3.zero;
        Vector3 rotGrp = Vector3.zero;
        Vector3 dimActuelle = new Vector3(-1, -1, -1);
        int compteur = 0;
        bool sizeLimit=false;
        int idFixture = 0;
        int preIndexMat = -1;
        for (int i = 0; i < listeFixture.Count; i++)
        {
            // With SocketClient.limited at 0 or below, only the first Limit.nbProj fixtures are
            // placed and the rest just raise sizeLimit. With 1 or more there is no cap.
            if (SocketClient.limited >= 1 || (SocketClient.limited <= 0 && (i < SocketClient.Limit.nbProj )))
            {
                string name = "projector";
                idFixture = listeFixture[i].id;

                // getTransfo gives an empty Transfo whose profil is null when no previous
                // projector had this id, which sends the fixture down the default-grid branch.
                Transfo t = getTransfo(idFixture);

                if (i >= listeTransfo.Count)
                {
                    indiceGroupe = -1;
                }
                p3d = null;
                nameProj = string.Empty;
                bool transfoConserve = false;

                int indexMat = objManager.getMatrixInfoIndex(listeFixture[i].idMatrice);

                if (t.profil != null)
                {
                    // The previous state is reused when the fixture has LPUpdated set or its
                    // profile name still matches the stored one under CompareProfile. Position,
                    // rotation, size, layer, group, sub-object angles and colours then all come
                    // from the Transfo.
                    if (CompareProfile2(listeFixture[i]) || CompareProfile(listeFixture[i].nomProfile, t.nomProfile))
                    {
                        transfoConserve = true;
                        name = t.layerName;
                        pos = t.position;
                        dimActuelle = t.dimActuel;
                        q = t.rotation;
                        p3d = new Profile3D();
                        p3d.copy(t.profil);
                        if (t.indiceGroupe != -1)
                        {
                            indiceGroupe = t.indiceGroupe;
                            nomGroupe = t.nomGrp;
                            positionGrp = t.positionGrp;
                            rotGrp = t.rotationGrp;
                        }

                        listeAlpha.Clear();
                        listeCol.Clear();
                        // Exactly six parameters are copied, so t.parametre must hold at least six
                        // values.
                        tabParam = new int[6];
                        for (int j = 0; j < 6; j++)
                        {
                            tabParam[j] = t.parametre[j];
                        }
                        if (t.listeAlpha != null && t.listeAlpha.Count > 0)
                        {
                            for (int j = 0; j < t.listeAlpha.Count; j++)
                            {
                                listeAlpha.Add(t.listeAlpha[j]);
                            }

                        }

                        if (t.listeCouleur != null)
                        {
                            foreach (Color c in t.listeCouleur)
                            {
                                listeCol.Add(c);
                            }
                        }
                    }
                    else
                    {
                        // nameP is the fixture name up to its first '.', used only to notice a
                        // change of fixture type. The name must contain a '.', since Substring
                        // with length -1 throws.
                        nameP = listeFixture[i].name.Substring(0, listeFixture[i].name.IndexOf("."));
                        q = Quaternion.identity;
                        dimActuelle = new Vector3(-1, -1, -1);
                        listeAlpha.Clear();
                        listeCol.Clear();
                    }
                }
                else
                {

                    nameP = listeFixture[i].name.Substring(0, listeFixture[i].name.IndexOf("."));
                    q = Quaternion.identity;
                    dimActuelle = new Vector3(-1, -1, -1);
                    listeAlpha.Clear();
                    listeCol.Clear();

                }

                if (!transfoConserve)
                {
                    // A new fixture type starts a new layer of the default grid: x and z go back
                    // to the start point and y rises by 0.8. With the start (-2.5, 0.8, -2), the
                    // second type starts at y 1.6.
                    if (idFixture > 0 && nameP != namePOld)
                    {
                        pos.x = mDepart.x;
                        pos.y += 0.8f;
                        pos.z = mDepart.z;
                        compteur = 0;
                    }


                    // At most ten fixtures go in a row; the eleventh moves z forward and x back to
                    // the start.
                    if (compteur >= 10)
                    {
                        float coefMoins = 1;
                        if (indexMat >= 0)
                        {
                            // Matrix fixtures use a shorter row step: coef is a tenth of the cell
                            // count and the step is 0.8 / coef. A 4 × 5 matrix gives coef 2 and a
                            // step of 0.4; a 20 × 10 matrix gives coef 20 and a step of 0.04.
                            int nbTotalMat = objManager.MatriceManager[indexMat].nbX * objManager.MatriceManager[indexMat].nbY;
                            float coef = nbTotalMat * 0.1f;
                            coefMoins = 1 / coef;
                            // Each new matrix starts again at the base height, so successive
                            // matrices are laid out from the same y.
                            if (indexMat != preIndexMat)
                            {
                                pos.y = mDepart.y;
                                preIndexMat = indexMat;
                            }
                        }

                        pos.z += (0.8f)*coefMoins;
                        pos.x = mDepart.x;

                        compteur = 0;

                    }
                    compteur++;
                }


                // n is the index the new projector will take. AjouterProjecteur can return without
                // adding anything (no profile, no prefab, fixtType out of range), and the count
                // check then skips the rest of this fixture.
                int n = listeProjecteur.Count;
                AjouterProjecteur(listeFixture[i], pos, q, listeAlpha, tabParam, listeCol,dimActuelle, p3d, nameProj, name);
                if (listeProjecteur.Count == n) continue;

                //affectation des paramtres de la matrice
                if(indexMat>=0)
                {
                    newMat = false;
                    // A fixture whose index is at or past the number of saved states marks its
                    // matrix as new and sets indiceNewMat to 0, so GenererMatrix lays out every
                    // matrix again.
                    if (i >= listeTransfo.Count)
                    {
                        indiceNewMat = 0;
                        newMat = true;
                    }
                    // LPPosX and LPPosY index positionProj directly, so they must lie within the
                    // matrix size given by the LPMatrix element.
                    objManager.MatriceManager[indexMat].positionProj[listeFixture[i].indiceXmat, listeFixture[i].indiceYmat] = listeProjecteur[n];
                    listeProjecteur[n].idMatrix = listeFixture[i].idMatrice;
                    listeProjecteur[n].matricePosX = listeFixture[i].indiceXmat;
                    listeProjecteur[n].matricePosY = listeFixture[i].indiceYmat;
                    objManager.MatriceManager[indexMat].id = listeFixture[i].idMatrice;
                    objManager.MatriceManager[indexMat].nouveau = newMat;
                    
                }

                //on met ce projecteur dans le groupe courant
                if (indiceGroupe != -1)
                {
                    // The group index is cleared after use, so a following fixture joins a group
                    // only through its own Transfo.
                    objManager.MettreDansGroupe(nomGroupe, listeProjecteur[n].gameObject, indiceGroupe, positionGrp, rotGrp);
                    indiceGroupe = -1;
                }

                MultibeamLyre ml = listeProjecteur[n].GetComponent<MultibeamLyre>();

                // The multi-beam part is set up here because the fixture overload of
                // AjouterProjecteur does not call Init itself.
                if (ml && listeProjecteur[n].profile != null)
                {
                    ml.Init(listeProjecteur[n].profile.nbLightX, listeProjecteur[n].profile.nbLightY, listeProjecteur[n].profile.dim);
                }

                // calcul pour la position du prochain cone dans le patch
                pos.x += listeProjecteur[n].GetComponent<BoxCollider>().size.x * 1.2f * listeProjecteur[n].transform.localScale.x;
                

                // Remembered so the next fixture can tell whether its type changed.
                namePOld = nameP;
            }else if(SocketClient.limited <=0)
            {
                sizeLimit = true;
            }
        }
        listeAlpha.Clear();
        listeCol.Clear();

        // Sorting by universe, then start address, fixes the order that selectionner(int) and
        // AfficherCacherProjecteurs rely on.
        MettreDansOrdre();

        // The demo window also opens when the summed channel count exceeds the limit, although
        // every placed fixture stays in the scene.
        if(SocketClient.limited <=0 && nbCanauxUsed > SocketClient.Limit.nbCanaux)
        {
            if(fenetreDemo)
                fenetreDemo.SetActive(true);
        }
        
        if(sizeLimit)
        {
            if(fenetreDemo)
                fenetreDemo.SetActive(true);
        }
        
        // GenererMatrix is what clears listeEcart. When there is no matrix, the snapshot entries
        // stay and later snapshots are appended after them.
        if (objManager.MatriceManager.Count > 0)
        {
            GenererMatrix();
        }
        
        // Fixtures are consumed here; the next patch fills the list again through MiseAJour.
        listeFixture.Clear();
        // Group rotations are reapplied from mRotationGrp, which ExisteDeja saved while the old
        // projectors were being removed.
        orientationGroupe();

        if (windowScene != null && windowScene.gameObject.activeSelf)
        {
           
		windowScene.updateListe();
        }
        
        //gestion des clones
        foreach(Projecteur pr in listeProjecteur)
        {
            // A clone with no channel components yet takes the profile of the original at its
            // start address and gets its channels and effects built from it.
            if(pr.isClone)
            {
                Projecteur pp = getProjecteur(pr.adresseDmxDepart);
                if(pp != null && pr.listeChannel.Count == 0)
                {
                    pr.profile = pp.profile;

                    if (pr.prof3D == null)
                    {
                        Debug.Log(" pr prof3d est null");
                    }

                    InitProjecteur(pr, pp.prof3D);
                }
            }
        }
        
        // This runs after the clones have been completed, so clones whose original disappeared or
        // changed type are removed only at this point.
        SupprimerCloneObsolete();
        // PatchOK turns true 0.2 s later through the coroutine, so FixedUpdate starts pushing DMX
        // only after that delay.
        StartCoroutine("patienterValiderPatch");
        CacherPanelPatch();
        genererLegendePlanFeu();
        // Cleared last, so FixedUpdate cannot start another patch while this one is still
        // building.
        patchEnCours = false;
    }

    public void orientationGroupe()
    {
        GroupeManager[] grp = objManager.racineObjets.GetComponentsInChildren<GroupeManager>();
        foreach(GroupeManager g in grp)
        {
            if(g != null)
            {
                g.transform.rotation = Quaternion.Euler(g.mRotationGrp);
            }
        }
    }

    /// <summary>
    /// Places matrices from indiceNewMat on; PatcherCo leaves it at 0, so every matrix is placed.
    /// </summary>
    public void GenererMatrix()
    {
        float x = 0;
        float y=0;
        float hauteur = 0;
        for (int im = indiceNewMat; im < objManager.MatriceManager.Count; im++)
        {
            float interDistanceX = objManager.MatriceManager[im].interDistX;
            float interDistanceY = objManager.MatriceManager[im].interDistY;


            //on ajuste les ecart au besoin ..
            if (listeEcart.Count > im)
            {
                // A saved spacing applies only when the entry at the same index has the same id
                // and size. This relies on listeEcart being in the same order as MatriceManager; a
                // resized matrix keeps the spacing read from the patch.
                if (listeEcart[im].id == objManager.MatriceManager[im].id &&
                    listeEcart[im].nbX == objManager.MatriceManager[im].nbX &&
                    objManager.MatriceManager[im].nbY == listeEcart[im].nbY)
                {
                    interDistanceX = listeEcart[im].xx;
                    interDistanceY = listeEcart[im].yy;
                }
            }

            // Spacing is used as a magnitude, so a negative value is flipped.
            if (interDistanceX < 0)
            {
                interDistanceX = -interDistanceX;
            }

            if (interDistanceY < 0)
            {
                interDistanceY = - interDistanceY;
            }

            // Cell counts here come from the size of positionProj.
            int nbX = objManager.MatriceManager[im].positionProj.GetLength(0);
            int nbY = objManager.MatriceManager[im].positionProj.GetLength(1);

            int nbTotalMat = objManager.MatriceManager[im].nbX * objManager.MatriceManager[im].nbY;

            // When fewer saved states exist than cells, matrices go side by side: y is the matrix
            // depth, hauteur its id, and x grows by 1.2 times its width, so 4 columns at 0.5 move
            // the next matrix by 2.4. Otherwise x, y and hauteur keep their previous values, 0 for
            // the first.
            if (listeTransfo.Count < nbTotalMat)
            {
                y = nbY * interDistanceY;
                hauteur = objManager.MatriceManager[im].id;
            }
            objManager.positionnerMatrixSpecific(interDistanceX, interDistanceY, im, x,y,hauteur,true);
            if (listeTransfo.Count < nbTotalMat)
            {
                x += nbX * interDistanceX * 1.2f;
            }
        }

        // Cleared so the next nettoyageMatrix starts from an empty snapshot.
        listeEcart.Clear();
    }

    /// <summary>
    /// Matches indiceProj, which ExisteDeja fills with the projector's identif. With no match a new
    /// Transfo is returned, and callers test its profil for null.
    /// </summary>
    public Transfo getTransfo(int id)
    {
        foreach (Transfo t in listeTransfo)
        {
            if (t.indiceProj == id)
            {
                return t;
            }
        }
        return new Transfo();
    }

    void MettreDansOrdre()
    {
        // OrderBy is stable, so projectors with the same universe and address keep their insertion
        // order. The field now holds a new list.
        listeProjecteur = listeProjecteur.OrderBy(e => e.univers).ThenBy(e=>e.adresseDmxDepart).ToList();
    }

    public IEnumerator patienterValiderPatch()
    {
        yield return new WaitForSeconds(0.2f);
        client.PatchOK = true;
        yield return null;
    }

    /// <summary>
    /// A missing attribute gives null and false.
    /// </summary>
    bool GetParam(string name, out string valeur)
    {
        valeur = reader.GetAttribute(name);
        if (valeur == null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// A missing attribute gives 0 and false; a present value that is not an integer makes
    /// int.Parse throw.
    /// </summary>
    bool GetParam(string name, out int valeur)
    {
        string s = reader.GetAttribute(name);
        if (s == null)
        {
            valeur = 0;
            return false;
        }
        else
        {
            valeur = int.Parse(s);
            return true;
        }
    }

    /// <summary>
    /// Stored as an integer: any non-zero value is true and 0 is false. Text such as "true" makes
    /// int.Parse throw.
    /// </summary>
    bool GetParam(string name, out bool valeur)
    {
        string s = reader.GetAttribute(name);
        if (s == null)
        {
            valeur = false;
            return false;
        }
        else
        {
            int i = int.Parse(s);
            if (i == 0)
            {
                valeur = false;
            }
            else
            {
                valeur = true;
            }
            return true;
        }
    }

    /// <summary>
    /// Values outside 0..255 make byte.Parse throw.
    /// </summary>
    bool GetParam(string name, out byte valeur)
    {
        string s = reader.GetAttribute(name);
        if (s == null)
        {
            valeur = 0;
            return false;
        }
        else
        {
            valeur = byte.Parse(s);
            return true;
        }
    }

    /// <summary>
    /// A missing colour defaults to white.
    /// </summary>
    bool GetParam(string name, out Color valeur)
    {
        string s = reader.GetAttribute(name);
        if (s == null)
        {
            valeur = Color.white;
            return false;
        }
        else
        {
            valeur = this.colorFromValue(int.Parse(s));
            return true;
        }
    }

    /// <summary>
    /// Packed integer colour. With BitConverter on a little-endian machine, the lowest byte is red,
    /// the next green and the third blue; the top byte is ignored and alpha is always 1. So 255
    /// gives red (1, 0, 0) and 65280 gives green.
    /// </summary>
    Color colorFromValue(int valeur)
    {
        byte[] bytes = BitConverter.GetBytes(valeur);

        return new Color(bytes[0] / 255f, bytes[1] / 255f,bytes[2]/255f, 1f);
    }

    /// <summary>
    /// Builds one preset spanning the whole channel when the XML declares none. Writes the shared
    /// preset field and reads this.profile, the profile currently being read.
    /// </summary>
    void CreationPresetDefault(ref Channel canal)
    {
        switch (canal.type)
        {
            case lpChannelType.LP_CH_PAN:
                int panMax = 255;
                // Either half of a 16-bit pair spans 0..65535. The preset goes only on the MSB
                // half or on a plain 8-bit channel, so the LSB half gets none: plain 0..255, MSB
                // 0..65535, LSB nothing.
                if (canal.bLSB || canal.bMSB)
                {
                    panMax = 65535;
                }
                if (canal.bMSB || (!canal.bLSB && !canal.bMSB))
                {
                    // Pan and tilt take time and amplitude from the profile, so LPProperties must
                    // have been read before the channel.
                    preset = new Preset(0, panMax, lpPresetType.LP_PR_PAN, 0, profile.TimePan, profile.AmpliPan);
                    canal.AjouterPreset(preset);
                }
                break;
            case lpChannelType.LP_CH_TILT:
                int tiltMax = 255;
                if (canal.bLSB || canal.bMSB)
                {
                    tiltMax = 65535;
                }
                if (canal.bMSB || (!canal.bLSB && !canal.bMSB))
                {
                    preset = new Preset(0, tiltMax, lpPresetType.LP_PR_TILT, 0, profile.TimeTilt, profile.AmpliTilt);
                    canal.AjouterPreset(preset);
                }
                break;
            case lpChannelType.LP_CH_DIMMER:
                int dimmerMax = 255;
                if (canal.bLSB || canal.bMSB)
                {
                    dimmerMax = 65535;
                }
                if (canal.bMSB || (!canal.bLSB && !canal.bMSB))
                {
                    preset = new Preset(0, dimmerMax, lpPresetType.LP_PR_DIMMER, 0, 100);
                    preset.couleur1 = Color.white;
                    canal.AjouterPreset(preset);
                }
                break;
            case lpChannelType.LP_CH_COLOR_DIMMER:
                int colDimMax = 255;
                if (canal.bLSB || canal.bMSB)
                {
                    colDimMax = 65535;
                }
                if (canal.bMSB || (!canal.bLSB && !canal.bMSB))
                {
                    preset = new Preset(0, colDimMax, lpPresetType.LP_PR_COLORDIMMER, 0, 1);
                    preset.couleur1 = canal.colorMax;
                    canal.AjouterPreset(preset);
                }
                break;
            case lpChannelType.LP_CH_SPEED:

                // targetChannel indexes the profile's channels and is range-checked. A speed
                // channel driving a pan channel gets ParamMin and ParamMax swapped; every other
                // one keeps them as read.
                if (canal.targetChannel >= 0 && canal.targetChannel < profile.listeChannel.Count && profile.listeChannel[canal.targetChannel].type == lpChannelType.LP_CH_PAN)
                {
                    preset = new Preset(0, 255, lpPresetType.LP_PR_SPEED, 100, 0);
                    preset.target = canal.targetChannel;
                    preset.ParamMax = canal.ParamMin;
                    preset.ParamMin = canal.ParamMax;
                    canal.AjouterPreset(preset);
                }
                else
                {
                    preset = new Preset(0, 255, lpPresetType.LP_PR_SPEED, 100, 0);
                    preset.target = canal.targetChannel;
                    preset.ParamMax = canal.ParamMax;
                    preset.ParamMin = canal.ParamMin;
                    canal.AjouterPreset(preset);
                }

                break;
            case lpChannelType.LP_CH_FOCUS:
                int focusMax = 255;
                if (canal.bLSB || canal.bMSB)
                {
                    focusMax = 65535;
                }
                if (canal.bMSB || (!canal.bLSB && !canal.bMSB))
                {
                    preset = new Preset(0, focusMax, lpPresetType.LP_PR_FOCUS, 0, 1);
                    canal.AjouterPreset(preset);
                }
                break;
            case lpChannelType.LP_CH_FROST:
                int frostMax = 255;
                if (canal.bLSB || canal.bMSB)
                {
                    frostMax = 65535;
                }
                if (canal.bMSB || (!canal.bLSB && !canal.bMSB))
                {
                    preset = new Preset(0, frostMax, lpPresetType.LP_PR_FROST, 0, 100);
                    canal.AjouterPreset(preset);
                }
                break;
            // Colour components get an 8-bit range whatever their MSB or LSB flag.
            case lpChannelType.LP_CH_RED:
                preset = new Preset(0, 255, lpPresetType.LP_PR_RED, 0, 100);
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_GREEN:
                preset = new Preset(0, 255, lpPresetType.LP_PR_GREEN, 0, 100);
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_BLUE:
                preset = new Preset(0, 255, lpPresetType.LP_PR_BLUE, 0, 100);
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_CYAN:
                preset = new Preset(0, 255, lpPresetType.LP_PR_CYAN, 0, 100);
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_MAGENTA:
                preset = new Preset(0, 255, lpPresetType.LP_PR_MAGENTA, 0, 100);
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_YELLOW:
                preset = new Preset(0, 255, lpPresetType.LP_PR_YELLOW, 0, 100);
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_WHITE:
                preset = new Preset(0, 255, lpPresetType.LP_PR_WHITE, 0, 100);
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_AMBER:
                preset = new Preset(0, 255, lpPresetType.LP_PR_AMBER, 0, 100);
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_HUE:
                preset = new Preset(0, 255, lpPresetType.LP_PR_HUE, 0, 100);
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_SATURATION:
                preset = new Preset(0, 255, lpPresetType.LP_PR_SATURATION, 0, 100);
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_VALUE:
                preset = new Preset(0, 255, lpPresetType.LP_PR_VALUE, 0, 100);
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_ZOOM:
                int zoomMax = 255;
                if (canal.bLSB || canal.bMSB)
                {
                    zoomMax = 65535;
                }
                if (canal.bMSB || (!canal.bLSB && !canal.bMSB))
                {
                    preset = new Preset(0, zoomMax, lpPresetType.LP_PR_ZOOM, 10, 25);
                    canal.AjouterPreset(preset);
                }
                break;
            case lpChannelType.LP_CH_IRIS:
                int irisMax = 255;
                if (canal.bLSB || canal.bMSB)
                {
                    irisMax = 65535;
                }
                if (canal.bMSB || (!canal.bLSB && !canal.bMSB))
                {
                    preset = new Preset(0, irisMax, lpPresetType.LP_PR_IRIS, 0, 100);
                    canal.AjouterPreset(preset);
                }
                break;
            case lpChannelType.LP_CH_SHUTTER:
                // The shutter is split in two: 0..10 open, 11..255 strobe.
                preset = new Preset(0, 10, lpPresetType.LP_PR_SHUTTER_OPEN);
                canal.AjouterPreset(preset);
                preset = new Preset(11, 255, lpPresetType.LP_PR_SHUTTER_STROB, 0, 100);
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_PRISM:
                // The prism channel uses the same split: 0..10 open, 11..255 prism.
                preset = new Preset(0, 10, lpPresetType.LP_PR_SHUTTER_OPEN);
                canal.AjouterPreset(preset);
                preset = new Preset(11, 255, lpPresetType.LP_PR_PRISM, 0, 100, 0);
                preset.nFunction = 0;
                preset.nTypePrisme = 2;
                preset.effectRot = 0;
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_PRISM_ROT:
                int prismRotMax = 255;
                if (canal.bLSB || canal.bMSB)
                {
                    prismRotMax = 65535;
                }
                if (canal.bMSB || (!canal.bLSB && !canal.bMSB))
                {
                    preset = new Preset(0, prismRotMax, lpPresetType.LP_PR_PRISM_ROT, 0, 10, 0);
                    preset.target = canal.targetChannel;
                    canal.AjouterPreset(preset);
                }
                break;
            case lpChannelType.LP_CH_PRISM_INDEX:
                int prismIndMax = 255;
                if (canal.bLSB || canal.bMSB)
                {
                    prismIndMax = 65535;
                }
                if (canal.bMSB || (!canal.bLSB && !canal.bMSB))
                {
                    preset = new Preset(0, prismIndMax, lpPresetType.LP_PR_PRISM_INDEX, 0, 360, 0);
                    preset.target = canal.targetChannel;
                    canal.AjouterPreset(preset);
                }
                break;
            case lpChannelType.LP_CH_GOBO_SHAKE:
                preset = new Preset(0, 255, lpPresetType.LP_PR_GOBO_SHAKE, 0, 5, 0);
                preset.target = canal.targetChannel;
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_GOBO_ROT:
                preset = new Preset(0, 255, lpPresetType.LP_PR_GOBO_ROT, 0, 10, 0);
                preset.target = canal.targetChannel;
                canal.AjouterPreset(preset);
                break;
            case lpChannelType.LP_CH_GOBO_INDEX:
                preset = new Preset(0, 255, lpPresetType.LP_PR_GOBO_INDEX, 0, 360, 0);
                preset.target = canal.targetChannel;
                canal.AjouterPreset(preset);
                break;
            default:
                break;
        }
    }

    void lireXmlPreset(ref Channel canal)
    {
        // The counter starts at 0 for each channel; presets are appended through AjouterPreset.
        canal.nbPreset = 0;
        bool sortie = false;
        // Reads from the current position until the end of LPPresets or of the enclosing
        // LPChannel, leaving the reader on that end tag for the caller's loop.
        while (sortie == false)
        {
            this.reader.Read();
            switch (this.reader.NodeType)
            {
                case XmlNodeType.Element:
                    switch (this.reader.Name)
                    {
                        case "LPPresets":
                            {
                                int nombrePresets;
                                this.GetParam("LPNbPreset", out nombrePresets);
                                // A missing LPNbPreset also reads as 0. The channel then gets one
                                // default preset and reading stops at once.
                                if (nombrePresets == 0)
                                {
                                    //aucune preset dans l'xml... on en créé une pseudo aléatoire
                                    this.CreationPresetDefault(ref canal);
                                    sortie = true;
                                }
                                break;
                            }
                        case "LPPreset":
                            {
                                string libelle;
                                this.GetParam("LPPresetName", out libelle);
                                string icone;
                                this.GetParam("LPPresetIcon", out icone);
                                int indiceDmxStart = 0;
                                this.GetParam("LPPresetDmxStart", out indiceDmxStart);
                                int indiceDmxEnd = 0;
                                this.GetParam("LPPresetDmxEnd", out indiceDmxEnd);
                                int indiceDmxDefaut = 0;
                                this.GetParam("LPPresetDmxDefault", out indiceDmxDefaut);
                                int presetDefault = 0;
                                this.GetParam("LPPresetDefaultPreset", out presetDefault);
                                lpPresetType presetType;
                                int val;
                                this.GetParam("LPPresetType", out val);
                                // The type comes straight from the integer; values without a case
                                // below fall to default and add nothing.
                                presetType = (lpPresetType)val;
                                switch (presetType)
                                {
                                    case lpPresetType.LP_PR_COLOR:
                                        int valCouleur;
                                        this.GetParam("LPPresetColor", out valCouleur);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_COLOR, colorFromValue(valCouleur));
                                        canal.AjouterPreset(preset);
                                        break;
                                    case lpPresetType.LP_PR_HALFCOLOR:
                                        int effectType;
                                        this.GetParam("LPPresetEffectType", out effectType);
                                        int valCouleurH1;
                                        this.GetParam("LPPresetColor", out valCouleurH1);
                                        int valCouleurH2;
                                        this.GetParam("LPPresetColor2", out valCouleurH2);
                                        // Above 2 the preset carries a third colour; otherwise it
                                        // carries two.
                                        if (effectType > 2)
                                        {
                                            int valCouleurH3;
                                            this.GetParam("LPPresetColor3", out valCouleurH3);
                                            preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_HALFCOLOR, this.colorFromValue(valCouleurH1), this.colorFromValue(valCouleurH2), this.colorFromValue(valCouleurH3));
                                        }
                                        else
                                        {
                                            if (effectType > 3)
                                            {
                                                int valCouleurH4;
                                                this.GetParam("LPPresetColor4", out valCouleurH4);
                                                preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_HALFCOLOR, this.colorFromValue(valCouleurH1), this.colorFromValue(valCouleurH2));
                                            }
                                            else
                                            {
                                                preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_HALFCOLOR, this.colorFromValue(valCouleurH1), this.colorFromValue(valCouleurH2));
                                            }
                                        }

                                        canal.AjouterPreset(preset);
                                        break;
                                    case lpPresetType.LP_PR_GOBO:

                                        int gobos_funktion = 0, rot_min = 0, rot_max = 0, effectType2 = 0, effectRot = 0;
                                        this.GetParam("LPPresetFunc", out gobos_funktion);
                                        // Rotation parameters are read only when LPPresetFunc is
                                        // positive and stay 0 otherwise.
                                        if (gobos_funktion > 0)
                                        {
                                            this.GetParam("LPPresetParamMin", out rot_min);
                                            this.GetParam("LPPresetParamMax", out rot_max);
                                            this.GetParam("LPPresetEffectType", out effectType2);
                                            this.GetParam("LPPresetEffectRot", out effectRot);
                                        }
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_GOBO, rot_min, rot_max, icone);
                                        preset.nFunction = gobos_funktion;
                                        preset.nType = effectType2;
                                        preset.effectRot = effectRot;
                                        canal.AjouterPreset(preset);
                                        break;
                                    case lpPresetType.LP_PR_PRISM:

                                        int prisms_funktion = 0, prism_min = 0, prism_max = 0, effectType3 = 0;
                                        // effectRotPrism stays -1 and the other values stay 0 when
                                        // LPPresetFunc is not positive. A missing
                                        // LPPresetPrismType reads as 0.
                                        int PrismType, effectRotPrism = -1;
                                        this.GetParam("LPPresetPrismType", out PrismType);
                                        this.GetParam("LPPresetFunc", out prisms_funktion);
                                        if (prisms_funktion > 0)
                                        {
                                            this.GetParam("LPPresetParamMin", out prism_min);
                                            this.GetParam("LPPresetParamMax", out prism_max);
                                            this.GetParam("LPPresetEffectType", out effectType3);
                                            this.GetParam("LPPresetEffectRot", out effectRotPrism);
                                        }
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_PRISM, prism_min, prism_max, effectType3);
                                        preset.nFunction = prisms_funktion;
                                        preset.nTypePrisme = PrismType;
                                        preset.effectRot = effectRotPrism;
                                        canal.AjouterPreset(preset);
                                        break;

                                    // Lamp presets read their attributes but add no preset.
                                    case lpPresetType.LP_PR_LAMP_ON:
                                    case lpPresetType.LP_PR_LAMP_OFF:
                                        int effectType4;
                                        this.GetParam("LPPresetEffectType", out effectType4);
                                        if (effectType4 == 1)
                                        {

                                            int valCouleur4;
                                            this.GetParam("LPPresetEffectType", out valCouleur4);

                                        }
                                        break;

                                    case lpPresetType.LP_PR_DIMMER:
                                        int intensity_min, intensity_max;
                                        this.GetParam("LPPresetParamMin", out intensity_min);
                                        this.GetParam("LPPresetParamMax", out intensity_max);
                                        // A dimmer on the MSB half declared over 0..255 is widened
                                        // to 0..65535 to cover the 16-bit value; any other range
                                        // is kept.
                                        if (canal.bMSB && indiceDmxStart == 0 && indiceDmxEnd == 255)
                                        {
                                            indiceDmxEnd = 65535;
                                        }
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_DIMMER, intensity_min, intensity_max);
                                        preset.couleur1 = Color.white;
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_IRIS:
                                        int iris_min, iris_max;
                                        this.GetParam("LPPresetParamMin", out iris_min);
                                        this.GetParam("LPPresetParamMax", out iris_max);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_IRIS, iris_min, iris_max);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_ZOOM:
                                        int zoom_min = 5;
                                        int zoom_max = 45;
                                        this.GetParam("LPPresetParamMin", out zoom_min);
                                        this.GetParam("LPPresetParamMax", out zoom_max);
                                        // A maximum above 180 degrees is replaced by 60.
                                        if (zoom_max > 180)
                                        {
                                            zoom_max = 60;
                                        }
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_ZOOM, zoom_min, zoom_max);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_FROST:
                                        int frost_min, frost_max;
                                        this.GetParam("LPPresetParamMin", out frost_min);
                                        this.GetParam("LPPresetParamMax", out frost_max);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_FROST, frost_min, frost_max);
                                        canal.AjouterPreset(preset);
                                        break;

                                    // Filter, smoke, fixed filter and roller presets are read but
                                    // not added.
                                    case lpPresetType.LP_PR_FILTER:
                                        int temp_filter, nfarben_filter;
                                        this.GetParam("LPPresetParamMin", out temp_filter);
                                        this.GetParam("LPPresetParamMax", out nfarben_filter);
                                        break;

                                    case lpPresetType.LP_PR_SMOKE:
                                        int temp_smoke, nfarben_smoke;
                                        this.GetParam("LPPresetParamMin", out temp_smoke);
                                        this.GetParam("LPPresetParamMax", out nfarben_smoke);
                                        break;

                                    case lpPresetType.LP_PR_FILTER_FIX:
                                        int tempfix_filter, nfarbenfix_filter;
                                        Color col;
                                        this.GetParam("LPPresetParamMin", out tempfix_filter);
                                        this.GetParam("LPPresetParamMax", out nfarbenfix_filter);
                                        this.GetParam("LPPresetColor", out col);
                                        break;


                                    //Rotacion
                                    case lpPresetType.LP_PR_COLOR_ROT:
                                        int rot_min2 = 0, rot_max2 = 0;
                                        int target3 = 0;
                                        int effects3 = 0;
                                        this.GetParam("LPPresetTarget", out target3);
                                        this.GetParam("LPPresetParamMin", out rot_min2);
                                        this.GetParam("LPPresetParamMax", out rot_max2);
                                        this.GetParam("LPPresetEffectType", out effects3);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_COLOR_ROT, rot_min2, rot_max2, 0, 0, effects3);
                                        preset.target = target3;
                                        canal.AjouterPreset(preset);
                                        break;
                                    case lpPresetType.LP_PR_GOBO_ROT:
                                        int rotGobo_min = 0, rotGobo_max = 0;
                                        int target = 0;
                                        int effects = 0;
                                        this.GetParam("LPPresetTarget", out target);
                                        this.GetParam("LPPresetParamMin", out rotGobo_min);
                                        this.GetParam("LPPresetParamMax", out rotGobo_max);
                                        this.GetParam("LPPresetEffectType", out effects);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_GOBO_ROT, rotGobo_min, rotGobo_max, effects);
                                        preset.target = target;
                                        canal.AjouterPreset(preset);
                                        break;
                                    case lpPresetType.LP_PR_GOBO_INDEX:
                                        int index_min = 0, index_max = 0;
                                        int target2 = 0;
                                        this.GetParam("LPPresetTarget", out target2);
                                        this.GetParam("LPPresetParamMin", out index_min);
                                        this.GetParam("LPPresetParamMax", out index_max);
                                        int effects2;
                                        this.GetParam("LPPresetEffectType", out effects2);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_GOBO_INDEX, index_min, index_max);
                                        preset.target = target2;
                                        canal.AjouterPreset(preset);
                                        break;
                                    case lpPresetType.LP_PR_GOBO_SHAKE:
                                        int shakeSpeed_min = 0, shakeSpeed_max = 0;
                                        this.GetParam("LPPresetParamMin", out shakeSpeed_min);
                                        this.GetParam("LPPresetParamMax", out shakeSpeed_max);
                                        int effects4;
                                        this.GetParam("LPPresetEffectType", out effects4);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_GOBO_SHAKE, shakeSpeed_min, shakeSpeed_max);
                                        canal.AjouterPreset(preset);
                                        break;
                                    case lpPresetType.LP_PR_GOBO_WHEEL_ROT:
                                        int rot_min4 = 0, rot_max4 = 0;
                                        int rot_speed = 0, rot_Funktion = 0, effects5 = 0, rot_pos = 0;
                                        this.GetParam("LPPresetTarget", out rot_pos);
                                        this.GetParam("LPPresetParamMin", out rot_min4);
                                        this.GetParam("LPPresetParamMax", out rot_max4);
                                        this.GetParam("LPPresetEffectType", out effects5);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_GOBO_WHEEL_ROT, rot_min4, rot_max4, rot_speed, rot_Funktion, effects5);
                                        preset.target = rot_pos;
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_SPEED:
                                        int speed_min = 0, speed_max = 0;
                                        int targetSpeed = 0;
                                        this.GetParam("LPPresetTarget", out targetSpeed);
                                        this.GetParam("LPPresetParamMin", out speed_min);
                                        this.GetParam("LPPresetParamMax", out speed_max);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_SPEED, speed_min, speed_max);
                                        preset.target = targetSpeed;
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_SPEED_TRACKING:
                                        break;

                                    case lpPresetType.LP_PR_SPEED_FIX:
                                        break;

                                    case lpPresetType.LP_PR_PRISM_ROT:
                                        int rot_min3 = 0, rot_max3 = 0, speed = 0, target_2d = 0, effects6 = 0;
                                        int targetPrism = 0;
                                        this.GetParam("LPPresetTarget", out targetPrism);
                                        this.GetParam("LPPresetParamMin", out rot_min3);
                                        this.GetParam("LPPresetParamMax", out rot_max3);
                                        this.GetParam("LPPresetEffectType", out effects6);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_PRISM_ROT, rot_min3, rot_max3, speed, target_2d, effects6);
                                        preset.target = targetPrism;
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_PRISM_INDEX:
                                        int thread_min = 0, thread_max = 0, pos_min = 0, pos_max = 0, effects7 = 0;
                                        int targetPrism2 = 0;
                                        this.GetParam("LPPresetTarget", out targetPrism2);
                                        this.GetParam("LPPresetParamMin", out thread_min);
                                        this.GetParam("LPPresetParamMax", out thread_max);
                                        this.GetParam("LPPresetEffectType", out effects7);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_PRISM_INDEX, thread_min, thread_max, pos_min, pos_max, effects7);
                                        preset.target = targetPrism2;
                                        canal.AjouterPreset(preset);
                                        break;
                                    case lpPresetType.LP_PR_DIMMER_PULSE:
                                        int pulse_min = 0, pulse_max = 0, speed4 = 0, target4 = 0, pulse_effects = 0;
                                        this.GetParam("LPPresetParamMin", out pulse_min);
                                        this.GetParam("LPPresetParamMax", out pulse_max);
                                        this.GetParam("LPPresetEffectType", out pulse_effects);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_DIMMER_PULSE, pulse_min, pulse_max, speed4, target4, pulse_effects);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_IRIS_PULSE:
                                        int iris_pulse_min = 0, iris_pulse_max = 0, iris_pulse_speed = 0, target_iris = 0, iris_pulse_effects = 0;
                                        this.GetParam("LPPresetParamMin", out iris_pulse_min);
                                        this.GetParam("LPPresetParamMax", out iris_pulse_max);
                                        this.GetParam("LPPresetEffectType", out iris_pulse_effects);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_IRIS_PULSE, iris_pulse_min, iris_pulse_max, iris_pulse_speed, target_iris, iris_pulse_effects);
                                        canal.AjouterPreset(preset);

                                        break;

                                    case lpPresetType.LP_PR_ZOOM_PULSE:
                                        int zoom_pulse_min = 0, zoom_pulse_max = 0, zoom_pulse_speed = 0, targetZoom = 0, zoom_pulse_effects = 0;
                                        this.GetParam("LPPresetParamMin", out zoom_pulse_min);
                                        this.GetParam("LPPresetParamMax", out zoom_pulse_max);
                                        this.GetParam("LPPresetEffectType", out zoom_pulse_effects);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_ZOOM_PULSE, zoom_pulse_min, zoom_pulse_max, zoom_pulse_speed, targetZoom, zoom_pulse_effects);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_FROST_PULSE:
                                        int frost_pulse_min = 0, frost_pulse_max = 0, frost_pulse_speed = 0, targetFrost = 0, frost_pulse_effects = 0;
                                        this.GetParam("LPPresetParamMin", out frost_pulse_min);
                                        this.GetParam("LPPresetParamMax", out frost_pulse_max);
                                        this.GetParam("LPPresetEffectType", out frost_pulse_effects);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_FROST_PULSE, frost_pulse_min, frost_pulse_max, frost_pulse_speed, targetFrost, frost_pulse_effects);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_SHUTTER_OPEN:
                                        // On a gobo wheel, an open-shutter preset becomes an open
                                        // gobo with a fixed icon.
                                        if (canal.type != lpChannelType.LP_CH_GOBO_WHEEL)
                                        {
                                            preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_SHUTTER_OPEN);
                                            canal.AjouterPreset(preset);
                                        }
                                        else
                                        {
                                            preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_GOBO, "System/Gobos/open.png");
                                            canal.AjouterPreset(preset);
                                        }
                                        break;

                                    case lpPresetType.LP_PR_SHUTTER_CLOSED:
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_SHUTTER_CLOSED);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_SHUTTER_STROB:
                                        int strob_min = 0, strob_max = 0;

                                        this.GetParam("LPPresetParamMin", out strob_min);
                                        this.GetParam("LPPresetParamMax", out strob_max);
                                        int strobEffects;
                                        this.GetParam("LPPresetEffectType", out strobEffects);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_SHUTTER_STROB, strob_min, strob_max);
                                        canal.AjouterPreset(preset);
                                        break;
                                    case lpPresetType.LP_PR_SHUTTER_FLASH:
                                        int flashSpeedMin = 0, flashSpeedMax = 0;
                                        this.GetParam("LPPresetParamMin", out flashSpeedMin);
                                        this.GetParam("LPPresetParamMax", out flashSpeedMax);
                                        int flashEffects;
                                        this.GetParam("LPPresetEffectType", out flashEffects);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_SHUTTER_FLASH, flashSpeedMin, flashSpeedMax);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_ROLLER_ROT:
                                        int roller_min = 0, roller_max = 0;
                                        this.GetParam("LPPresetParamMin", out roller_min);
                                        this.GetParam("LPPresetParamMax", out roller_max);
                                        int levelMin, levelMax, effects_roller, priority;
                                        this.GetParam("LPPresetLevelMin", out levelMin);
                                        this.GetParam("LPPresetLevelMax", out levelMax);
                                        this.GetParam("LPPresetEffectType", out effects_roller);
                                        this.GetParam("LPPresetPriority", out priority);
                                        break;

                                    case lpPresetType.LP_PR_PAN:
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_PAN);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_TILT:
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_TILT);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_PAN_INF:
                                        int effects_pan = 0, rot_min8 = 0, rot_max8 = 0;
                                        this.GetParam("LPPresetEffectType", out effects_pan);
                                        this.GetParam("LPPresetParamMin", out rot_min8);
                                        this.GetParam("LPPresetParamMax", out rot_max8);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_PAN_INF, rot_min8, rot_max8, effects_pan);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_TILT_INF:
                                        int effects8 = 0, rot_min9 = 0, rot_max9 = 0;
                                        this.GetParam("LPPresetEffectType", out effects8);
                                        this.GetParam("LPPresetParamMin", out rot_min9);
                                        this.GetParam("LPPresetParamMax", out rot_max9);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_TILT_INF, rot_min9, rot_max9, effects8);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_PATTERN:
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_PATTERN, icone);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_LASER:
                                        int effets_mode;
                                        this.GetParam("LPPresetEffectType", out effets_mode);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_LASER, 0, 0, effets_mode);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_X_ROLLING:
                                        int effects_rolling = 0, spin_min = 0, spin_max = 0;
                                        this.GetParam("LPPresetParamMin", out spin_min);
                                        this.GetParam("LPPresetParamMax", out spin_max);
                                        this.GetParam("LPPresetEffectType", out effects_rolling);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_X_ROLLING, spin_min, spin_max, effects_rolling);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_Y_ROLLING:
                                        int effects_rolling2 = 0, spin_min2 = 0, spin_max2 = 0;
                                        this.GetParam("LPPresetParamMin", out spin_min2);
                                        this.GetParam("LPPresetParamMax", out spin_max2);
                                        this.GetParam("LPPresetEffectType", out effects_rolling2);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_Y_ROLLING, spin_min2, spin_max2, effects_rolling2);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_Z_ROLLING:
                                        int effects_rolling3 = 0, spin_min3 = 0, spin_max3 = 0;
                                        this.GetParam("LPPresetParamMin", out spin_min3);
                                        this.GetParam("LPPresetParamMax", out spin_max3);
                                        this.GetParam("LPPresetEffectType", out effects_rolling3);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_Z_ROLLING, spin_min3, spin_max3, effects_rolling3);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_X_INDEX:
                                        int X_min = 0, X_max = 0, effectsX = 0;
                                        this.GetParam("LPPresetParamMin", out X_min);
                                        this.GetParam("LPPresetParamMax", out X_max);
                                        this.GetParam("LPPresetEffectType", out effectsX);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_X_INDEX, X_min, X_max, effectsX);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_Y_INDEX:
                                        int effectsY = 0, Y_min = 0, Y_max = 0;
                                        this.GetParam("LPPresetParamMin", out Y_min);
                                        this.GetParam("LPPresetParamMax", out Y_max);
                                        this.GetParam("LPPresetEffectType", out effectsY);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_Y_INDEX, Y_min, Y_max, effectsY);
                                        canal.AjouterPreset(preset);
                                        break;

                                    case lpPresetType.LP_PR_Z_INDEX:
                                        int Z_min = 0, Z_max = 0, effectsZ = 0;
                                        this.GetParam("LPPresetParamMin", out Z_min);
                                        this.GetParam("LPPresetParamMax", out Z_max);
                                        this.GetParam("LPPresetEffectType", out effectsZ);
                                        preset = new Preset(indiceDmxStart, indiceDmxEnd, lpPresetType.LP_PR_Z_INDEX, Z_min, Z_max, effectsZ);
                                        canal.AjouterPreset(preset);
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            }
                        // LPPreset2 elements are ignored.
                        case "LPPreset2":
                            break;
                        default:
                            break;
                    }
                    break;
                case XmlNodeType.EndElement:
                    if (this.reader.Name.Equals("LPPresets"))
                    {
                        sortie = true;
                    }
                    if (this.reader.Name.Equals("LPChannel"))
                    {
                        sortie = true;
                    }
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// Colour wheel, macro and control channels lose every preset whose type already appears on a
    /// channel of another kind; a dimmer preset on a macro channel goes when the profile has a
    /// dimmer channel. The profile object is changed, so later calls on it find nothing left to
    /// remove.
    /// </summary>
    public void NettoyerPresetDoublon(ref Profile p)
    {
        foreach (Channel ch in p.listeChannel)
        {
            if (ch.type == lpChannelType.LP_CH_COLOR_WHEEL || ch.type == lpChannelType.LP_CH_MACRO || ch.type == lpChannelType.LP_CH_CONTROL)
            {
                for (int i = 0; i < ch.listePreset.Count; i++)
                {
                    Preset pp = ch.listePreset[i];
                    if (PresetExisteDeja(pp, p))
                    {
                        // Stepping back after RemoveAt keeps the next preset from being skipped.
                        ch.listePreset.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Compares only the preset type, not ranges or colours.
    /// </summary>
    private bool PresetExisteDeja(Preset pres, Profile prof)
    {
        foreach (Channel ch in prof.listeChannel)
        {
            if (ch.type != lpChannelType.LP_CH_COLOR_WHEEL && ch.type != lpChannelType.LP_CH_MACRO && ch.type != lpChannelType.LP_CH_CONTROL)
            {
                foreach (Preset p in ch.listePreset)
                {
                    if (p.type == pres.type)
                        return true;

                }
            }
        }
        return false;
    }

    public void MiseAJour()
    {
        this.reader = XmlReader.Create(new StringReader(fichierName));
        while (this.reader.Read())
        {
            switch (this.reader.NodeType)
            {
                case XmlNodeType.EndElement:
                    switch (this.reader.Name)
                    {
                        case "Patch3D":
                            break;
                    }
                    break;
                case XmlNodeType.Element:
                    switch (this.reader.Name)
                    {
                        case "Patch3D":
                            break;
                        case "LPPatch":
                            // LPPatch must carry LPNumber, since int.Parse on a missing attribute
                            // throws.
                            this.nbAppareils = int.Parse(this.reader.GetAttribute("LPNumber"));
                            break;
                        case "LPFixtures":
                            break;
                        case "LPLibrary":
                            {
                                // Each LPLibrary starts a new profile. The properties, modes,
                                // channels, matrix and fixtures that follow all write into
                                // this.profile until the next LPLibrary.
                                LPMatrixId = -1;
                                GetParam("LPMatrixId", out LPMatrixId);
                                string nom;
                                this.GetParam("LPName", out nom);
                                this.profile = new Profile(nom);
                                this.profile.idMatrix = LPMatrixId;
                                // The profile is registered before its contents are read;
                                // everything below writes through this.profile.
                                this.managerProfile.AjouterProfile(this.profile);
                                break;
                            }
                        case "LPProfile":
                            break;
                        case "LPProperties":
                            this.GetParam("LPFixtPath", out this.profile.FilePath);
                            int type;
                            if (GetParam("LPFixtType", out type))
                            {
                                this.profile.fixtType = (Profile.lpFixtType)type;
                            }
                            if (GetParam("LPShapeType", out type))
                            {
                                this.profile.shapeType = (Profile.lpShapeType)type;
                            }
                            GetParam("LPPictureIndex", out this.profile.Picture);
                            GetParam("LPBeamOpening", out this.profile.BeamOpening);
                            // Beam opening is at least 1; a missing attribute reads as 0 and
                            // becomes 1.
                            if (this.profile.BeamOpening < 1)
                            {
                                this.profile.BeamOpening = 1;
                            }

                            GetParam("LPAmpliPan", out this.profile.AmpliPan);
                            GetParam("LPAmpliTilt", out this.profile.AmpliTilt);
                            GetParam("LPTimePan", out this.profile.TimePan);
                            GetParam("LPTimeTilt", out this.profile.TimeTilt);

                            GetParam("LP3DObject", out this.profile.typeObjet3D);

                            GetParam("LPIntensity", out this.profile.puissanceLampe);

                            int valeurCouleur = 0;
                            GetParam("LPBeamClr", out valeurCouleur);
                            this.profile.laserColor = colorFromValue(valeurCouleur);

                            int SizeX, SizeY, SizeZ, Dim;
                            int nbspotX = 1, nbspotY = 1, rotPanTilt = 0;
                            GetParam("LPDim", out Dim);
                            GetParam("LPSizeX", out SizeX);
                            GetParam("LPSizeY", out SizeY);
                            GetParam("LPSizeZ", out SizeZ);
                            GetParam("LPBeamNumber", out nbspotX);
                            GetParam("LPBeamNumberY", out nbspotY);
                            GetParam("LPPanTiltRot", out rotPanTilt);
                            // A missing or zero LPPanTiltRot becomes -1.
                            if (rotPanTilt == 0)
                            {
                                rotPanTilt = -1;
                            }
                            // There is at least one beam row in Y; nbspotX is used as read.
                            nbspotY = Math.Max(1, nbspotY);
                            this.profile.size = new Vector3(SizeX, SizeY, SizeZ);
                            this.profile.dim = Dim;

                            this.profile.nbBeam3D = nbspotX;
                            this.profile.nbLightX = nbspotX;
                            this.profile.nbLightY = nbspotY;
                            this.profile.sensRotation = rotPanTilt;

                            break;
                        case "LPBeams":
                            int nbBeam = 0;
                            GetParam("LPNbBeam", out nbBeam);
                            this.profile.nbBeam = nbBeam;
                            break;
                        case "LPBeam":
                            int posx, posy;
                            if (GetParam("LPBeamPosX", out posx) && GetParam("LPBeamPosY", out posy))
                            {
                                Vector2 temp;
                                // Positions come in percent: 50 becomes 0.5.
                                temp.x = posx / 100f;//LPW = Units of %
                                temp.y = posy / 100f;//LPW = Units of %
                                this.profile.beamPosArray.Add(temp);
                            }

                            int indiceBeam;
                            if (GetParam("LPBeamIndex", out indiceBeam))
                            {
                                // Adds to the last LPChannel read; an LPBeam with an index placed
                                // before any channel has no channel to add to.
                                channel.listeIndexBeam.Add(indiceBeam);
                            }
                            break;
                        case "LPModes":
                            break;
                        case "LPMode":
                            int nbCanaux = 0;
                            GetParam("LPNbChannel", out nbCanaux);
                            profile.nbCanaux = nbCanaux;
                            break;
                        case "LPChannel":
                            // The channel is attached to the profile before its attributes are
                            // read; later elements such as LPBeam and LPCHANNELDMXRANGE write into
                            // this.channel.
                            this.channel = new Channel();
                            this.profile.AjouterChannel(this.channel);
                            int val;
                            if (GetParam("LPChannelType", out val))
                            {
                                channel.type = (lpChannelType)val;
                            }

                            GetParam("LPChannelName", out this.channel.name);
                            this.channel.name = this.channel.name.Replace("Â", string.Empty);

                            GetParam("LPChannelTypeIndex", out this.channel.indType);
                            GetParam("LPChannelTarget", out this.channel.targetChannel);
                            if (channel.type == lpChannelType.LP_CH_WHITE || channel.type == lpChannelType.LP_CH_COLOR_DIMMER)
                            {
                                // Colour limits are read only for white and colour dimmer
                                // channels, parameter limits only for speed channels.
                                GetParam("LPChannelColorMin", out channel.colorMin);
                                GetParam("LPChannelColorMax", out channel.colorMax);
                            }
                            if (channel.type == lpChannelType.LP_CH_SPEED)
                            {
                                GetParam("LPChannelParamMin", out channel.ParamMin);
                                GetParam("LPChannelParamMax", out channel.ParamMax);
                            }
                            // LSB is read only when MSB is false, so a channel is never flagged as
                            // both. The 16-bit index is read for either half.
                            GetParam("LPChannelMSB", out this.channel.bMSB);
                            if (this.channel.bMSB)
                            {
                                GetParam("LPChannel16BitsIndex", out this.channel.i16Bits);
                            }
                            else
                            {
                                GetParam("LPChannelLSB", out this.channel.bLSB);
                                if (this.channel.bLSB)
                                {
                                    GetParam("LPChannel16BitsIndex", out this.channel.i16Bits);
                                }
                            }
                            // Beam indices per channel are read only for profiles with beam
                            // positions whose 3D type contains LED or MH. That covers MSB channels
                            // other than pan and tilt, or any channel of the three models named
                            // below.
                            if (this.profile.beamPosArray.Count > 0)
                            {
                                if (profile.typeObjet3D.Contains("LED") || profile.typeObjet3D.Contains("MH"))
                                {
                                    if ((TestChannelType())&&(channel.bMSB == true ))
                                    {
                                        readChannelBeam(ref channel);
                                    }
                                    else if (profile.typeObjet3D.Equals("System/3D/MH/MH7.png") || profile.typeObjet3D.Equals("System/3D/LED/LED5.png")|| profile.typeObjet3D.Contains("System/3D/LED/LED11.png"))
                                    {
                                        readChannelBeam(ref channel);
                                    }

                                }
                            }


                            // The reader only moves forward, so beams are read before presets,
                            // matching their order inside LPChannel. lireXmlPreset consumes the
                            // LPPreset elements of the channels it reads, so this loop only meets
                            // them, and ignores them, for an LSB channel.
                            if (!this.channel.bLSB)
                            {
                                this.lireXmlPreset(ref this.channel);

                                // The second preset list follows the first directly in the XML and
                                // goes into channel2.
                                if (this.channel.b2Presets)
                                {
                                    this.channel.channel2 = new Channel();
                                    this.lireXmlPreset(ref this.channel.channel2);
                                }
                            }
                            break;
                        case "LPCHANNELDMXRANGE":
                            int levelMin;
                            this.GetParam("LPChannelRangeMin", out levelMin);
                            // The cast keeps the low 8 bits, so 300 is stored as 44. Missing range
                            // attributes give 0.
                            channel.levelMinArray.Add((byte)levelMin);
                            int levelMax;
                            this.GetParam("LPChannelRangeMax", out levelMax);
                            channel.levelMaxArray.Add((byte)levelMax);
                            break;
                        case "LPMatrix":
                            int SizeX2 = -1;
                            int SizeY2 = -1;
                            GetParam("LPMatrixSizeX", out SizeX2);
                            GetParam("LPMatrixSizeY", out SizeY2);
                            // Default spacing is 1.2 times the fixture size scaled by 0.01:
                            // LPSizeX 30 gives 0.36.
                            float interDistanceX = 1.2f * profile.size.x * 0.01f;
                            float interDistanceY = 1.2f * profile.size.y * 0.01f;

                            int indiceMat = objManager.getMatrixInfoIndex(LPMatrixId);
                            // In PatcherCo, MatriceManager was just emptied by nettoyageMatrix, so
                            // the snapshot branch below is usually the one that restores spacing
                            // there. A known matrix of the same size keeps its spacing; a resized
                            // one is removed and gets the default.
                            if (indiceMat != -1)
                            {
                                if (objManager.MatriceManager[indiceMat].nbX == SizeX2 && objManager.MatriceManager[indiceMat].nbY == SizeY2)
                                {
                                    interDistanceX = objManager.MatriceManager[indiceMat].interDistX;
                                    interDistanceY = objManager.MatriceManager[indiceMat].interDistY;

                                }
                                else
                                {
                                    //on efface l'ancien
                                    objManager.MatriceManager.RemoveAt(indiceMat);
                                }
                            }
                            else
                            {
                                tmpEcartMat mm = getTmpEcartMat(LPMatrixId);
                                if (mm != null)
                                {
                                    interDistanceX = mm.xx;
                                    interDistanceY = mm.yy;

                                }
                            }

                            objManager.MatriceManager.Add(new MatrixInfo(LPMatrixId, SizeX2, SizeY2, interDistanceX, interDistanceY));
                            break;
                        case "LPFixture":
                            this.fixture = new Fixture();
                            GetParam("LPAddress", out this.fixture.adresse);
                            GetParam("LPId", out this.fixture.id);
                            GetParam("LPName", out this.fixture.name);
                            GetParam("LPUniverse", out this.fixture.univers);
                            GetParam("LPInvTilt", out this.fixture.invTilt);
                            GetParam("LPInvPan", out this.fixture.invPan);
                            GetParam("LPPosX", out this.fixture.indiceXmat);
                            GetParam("LPPosY", out this.fixture.indiceYmat);
                            GetParam("LPUpdated", out this.fixture.updated);
                            // A fixture takes the profile of the last LPLibrary read, so each
                            // LPFixture must come after its library in the XML.
                            this.fixture.nomProfile = this.profile.nomProfile;
                            if (LPMatrixId != -1)
                            {
                                this.fixture.idMatrice = LPMatrixId;
                            }

                            this.listeFixture.Add(this.fixture);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Advances the shared reader to collect this channel's beam indices. Stops after an LPBeams
    /// block, at its end tag, or at the first other element.
    /// </summary>
    public void readChannelBeam(ref Channel c)
    {
        bool trouver = false;
        while (trouver == false)
        {
            this.reader.Read();
            switch (this.reader.NodeType)
            {
                case XmlNodeType.Element:
                    switch (this.reader.Name)
                    {
                        case "LPBeams":
                            int count = 0;
                            GetParam("LPNbBeam", out count);
                            // An empty LPBeams ends at once; the loop below then has nothing to
                            // count.
                            if (count == 0)
                            {
                                trouver = true;

                            }
                            int compteur = 0;
                            // Reads until count LPBeam elements with an index have been seen. End
                            // tags carry no attributes and are not counted.
                            while (compteur != count)
                            {
                                reader.Read();
                                int indiceBeam;
                                if ( this.reader.Name.Equals("LPBeam"))
                                {

                                    if (GetParam("LPBeamIndex", out indiceBeam))
                                    {
                                        c.listeIndexBeam.Add(indiceBeam);
                                        compteur++;
                                    }
                                }
                            }
                            trouver = true;
                            break;
                        // A bare LPBeam outside an LPBeams block is collected too.
                        case "LPBeam":
                            int indice;
                            if (GetParam("LPBeamIndex", out indice))
                            {
                                c.listeIndexBeam.Add(indice);
                            }
                            break;
                        default:
                            trouver = true;
                            break;

                    }
                    break;
                case XmlNodeType.EndElement:
                    if (this.reader.Name.Equals("LPBeams"))
                    {
                        Debug.Log("==> trouver = true");
                        trouver = true;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns false for pan and tilt and true for every other type of the current channel.
    /// </summary>
    bool TestChannelType()
    {
        if(channel.type == lpChannelType.LP_CH_PAN || channel.type == lpChannelType.LP_CH_TILT)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Stores each removed projector's state in listeTransfo before destroying it, then drops the
    /// destroyed entries and empty groups.
    /// </summary>
    public void DetruireAllProjecteur(bool memeClone = true)
    {
        objManager.DeSelectionner(true);
        for (int i = 0; i < listeProjecteur.Count; i++)
        {
            if (memeClone || (!listeProjecteur[i].isClone))
            {
                // The Transfo is empty when no fixture in listeFixture has the same id and
                // address.
                Transfo t = ExisteDeja(listeProjecteur[i], listeProjecteur[i].identif);
                listeTransfo.Add(t);
                objManager.listeObjets.Remove(listeProjecteur[i].gameObject);
                // Objects are destroyed without removing list entries, so indexes stay valid.
                // Destroyed objects compare equal to null, and RemoveAll drops them afterwards.
                DestroyImmediate(listeProjecteur[i].adresseDmxPrefab);
                DestroyImmediate(listeProjecteur[i].gameObject);
            }
        }

        listeProjecteur.RemoveAll(item => item == null);
        // Groups left without children by the removal are deleted.
        nettoyerLesGroupes();
    }

    public void SupprimerCloneObsolete()
    {
        objManager.DeSelectionner(true);
        for (int i = 0; i < listeProjecteur.Count; i++)
        {
            if (listeProjecteur[i].isClone)
            {
                int adresseOriginal = listeProjecteur[i].adresseDmxDepart;
                // Clones at address 0 are never checked.
                if (adresseOriginal > 0)
                {
                    // The original is the first non-clone with the same start address.
                    Projecteur pp = this.getProjecteur(adresseOriginal);
                    if (pp != null)
                    {
                        //si le projecteur parent a changé de type, on supprime le clone.
                        string nom1 = pp.nomProj;
                        // Names are compared up to the first '.', so "Spot.3" and "Spot.7" count
                        // as the same type.
                        if (nom1.Contains("."))
                        {
                            nom1 = nom1.Substring(0, nom1.IndexOf("."));
                        }
                        string nom2 = listeProjecteur[i].nomProj;
                        if (nom2.Contains("."))
                        {
                            nom2 = nom2.Substring(0, nom2.IndexOf("."));
                        }

                        if(nom1 != nom2)
                        {
                            objManager.listeObjets.Remove(listeProjecteur[i].gameObject);
                            DestroyImmediate(listeProjecteur[i].adresseDmxPrefab);
                            DestroyImmediate(listeProjecteur[i].gameObject);
                        }
                    }
                    else
                    {
                        // A clone whose original is gone is removed.
                        objManager.listeObjets.Remove(listeProjecteur[i].gameObject);
                        DestroyImmediate(listeProjecteur[i].adresseDmxPrefab);
                        DestroyImmediate(listeProjecteur[i].gameObject);

                    }
                }
            }
        }

        listeProjecteur.RemoveAll(item => item == null);

    }

    public void nettoyerLesGroupes()
    {
        foreach (GameObject go in objManager.listeObjets)
        {

            if (go.tag == "GROUPE")
            {

                GroupeManager g = go.GetComponent<GroupeManager>();
                if (g != null)
                {
                    // Children destroyed earlier read as null and are removed first; a group with
                    // none left is destroyed.
                    g.listeFils.RemoveAll(gs => gs == null);
                    if (g.listeFils.Count == 0)
                    {
                        DestroyImmediate(go);
                        g.supprimerIdentifiant(g.id);
                    }
                }

            }
        }
        // Destroyed groups are dropped after the loop, since removing inside the foreach would
        // throw.
        objManager.listeObjets.RemoveAll(g => g == null);

    }

    public void DetruireProjecteurNonPatcher()
    {
        for (int i = 0; i < listeProjecteur.Count; i++)
        {
            if (listeProjecteur[i].profile == null)
            {
            }
        }
    }

    //on parcourt les projecteurs et on rajoute leur etat a la liste permettant de restituer le patch
    public void initialise()
    {
        for (int i = 0; i < listeProjecteur.Count; i++)
        {
            // Every projector needs a GizmoSelect here.
            GizmoSelect objG = listeProjecteur[i].GetComponent<GizmoSelect>();
            if (listeProjecteur[i].listeSousObjet.Count > 0)
            {
                List<Vector3> liste = new List<Vector3>();
                foreach (RotationXobjet r in listeProjecteur[i].listeSousObjet)
                {
                    liste.Add(r.gameObject.transform.eulerAngles);
                }
                string name = string.Empty;
                if (listeProjecteur[i].prof3D != null && listeProjecteur[i].prof3D.nomProfile != null)
                {
                    name = listeProjecteur[i].prof3D.nomProfile;
                }

                // Stored outside any group: group index -1, with zero group position and rotation.
                Transfo t = new Transfo(listeProjecteur[i].transform.localPosition,
                    listeProjecteur[i].transform.localRotation,
                    listeProjecteur[i].prof3D, liste, objG.couleurParDefaut,
                    i, -1, Vector3.zero, Vector3.zero, objG.dimActuel, name, listeProjecteur[i].nomProj,string.Empty);
                t.address = listeProjecteur[i].adresseDmxDepart;
                listeTransfo.Add(t);
            }
            else
            {
                string name = string.Empty;
                if (listeProjecteur[i].prof3D != null)
                {
                    name = listeProjecteur[i].prof3D.nomProfile;
                }

                Transfo t = new Transfo(listeProjecteur[i].transform.localPosition,
                    listeProjecteur[i].transform.localRotation,
                   listeProjecteur[i].prof3D,
                    objG.couleurParDefaut,
                    i, -1, Vector3.zero, Vector3.zero, objG.dimActuel, name, listeProjecteur[i].nomProj,string.Empty);
                t.address = listeProjecteur[i].adresseDmxDepart;
                listeTransfo.Add(t);
            }
        }
    }

    private Transfo ExisteDeja(Projecteur pro, int ind)
    {
        foreach (Fixture f in listeFixture)
        {

            // Only fixtures with a positive id count, and both identif and start address must
            // match. A projector moved to another address gets an empty Transfo and goes back to
            // the default grid.
            if (f.id > 0)//projecteur cible
            {
                if (pro.identif == f.id && pro.adresseDmxDepart == f.adresse)
                {
                    GizmoSelect gs = pro.GetComponent<GizmoSelect>();
                    int id = -1;
                    string nameGrp = string.Empty;
                    Vector3 positionGrp = Vector3.zero;
                    Vector3 rotationGrp = Vector3.zero;
                    // The projector must have a parent; its group is recorded only when that
                    // parent is tagged GROUPE.
                    GameObject parentGao = pro.gameObject.transform.parent.gameObject;
                    if (parentGao.tag == "GROUPE")
                    {
                        GroupeManager gr = parentGao.GetComponent<GroupeManager>();
                        if (gr != null)
                        {
                            id = gr.id;
                            nameGrp = gr.name;
                            positionGrp = gr.transform.position;
                            rotationGrp = gr.gameObject.transform.localRotation.eulerAngles;
                            // The group's rotation is also written back to the group, so
                            // orientationGroupe can restore it after the patch.
                            gr.mRotationGrp = rotationGrp;

                        }

                    }

                    List<Color> col = new List<Color>();
                    if (gs != null)
                    {
                        foreach (Color c in gs.couleurParDefaut)
                        {
                            col.Add(c);
                        }
                    }
                    if (pro.listeSousObjet.Count > 0)
                    {
                        List<Vector3> liste = new List<Vector3>();
                        foreach (RotationXobjet r in pro.listeSousObjet)
                        {
                            // Local angles of each sub-object, later restored as localRotation.
                            liste.Add(r.gameObject.transform.localEulerAngles);
                        }
                        string name = string.Empty;
                        if (pro.prof3D != null)
                        {
                            name = pro.prof3D.nomProfile;
                        }

                        // ind is the projector's identif and becomes indiceProj, which getTransfo
                        // matches against the fixture id.
                        Transfo t = new Transfo(pro.transform.localPosition,
                            pro.transform.localRotation,
                            pro.prof3D, liste, col,
                            ind, id, positionGrp,
                            rotationGrp, gs.dimActuel, name, pro.nomProj,gs.myLayer);
                        t.address = pro.adresseDmxDepart;
                        t.nomGrp = nameGrp;
                        return t;
                    }
                    else
                    {
                        string name = string.Empty;
                        if (pro.prof3D != null)
                        {
                            name = pro.prof3D.nomProfile;
                        }

                        Transfo t = new Transfo(pro.transform.localPosition,
                            pro.transform.localRotation,
                           pro.prof3D, col,
                            ind, id, positionGrp,
                            rotationGrp, gs.dimActuel, name, pro.nomProj,gs.myLayer);
                        t.address = pro.adresseDmxDepart;
                        t.nomGrp = nameGrp;
                        return t;
                    }

                }

            }

        }
        return new Transfo();
    }

    //on retourne le prefab concernant le type de projecteur
    public GameObject getPrefabViaXml(string nameObj)
    {
        // Exact name match; returns null when no prefab has that name.
        foreach (GameObject t in tabPrefab)
        {
            if (nameObj.Equals(t.name))
            {
                return t;
            }
        }
        Debug.LogWarning(" je retourne nullllll : " + nameObj);
        return null;
    }

    //on retourne le prefab concernant le type de projecteur
    public GameObject getPrefabViaPatch(Profile prof)
    {
        // Each model is accepted with or without the "System/3D/" prefix and maps to a fixed index
        // of tabPrefab, so the inspector array must keep its order and hold at least 39 entries.
        // Some models also depend on dim being 0, 1 or anything else. Unknown models give null,
        // and callers then add nothing.
        if (prof.typeObjet3D == "System/3D/LED/LED1.png" || prof.typeObjet3D=="LED/LED1.png")
        {
            return tabPrefab[10];
        }
        if (prof.typeObjet3D == "System/3D/LED/LED2.png" || prof.typeObjet3D == "LED/LED2.png")
        {
            return tabPrefab[7];
        }
        if (prof.typeObjet3D == "System/3D/LED/LED3.png" || prof.typeObjet3D == "LED/LED3.png")
        {
            return tabPrefab[8];
        }
        if (prof.typeObjet3D == "System/3D/LED/LED4.png" || prof.typeObjet3D == "LED/LED4.png")
        {
            return tabPrefab[9];
        }
        if (prof.typeObjet3D == "System/3D/LED/LED5.png" || prof.typeObjet3D=="LED/LED5.png")
        {
            return tabPrefab[11];
        }
        if (prof.typeObjet3D == "System/3D/LED/LED6.png" || prof.typeObjet3D== "LED/LED6.png")
        {
            return tabPrefab[12];
        }
        if (prof.typeObjet3D == "System/3D/LED/LED7.png" || prof.typeObjet3D== "LED/LED7.png")
        {
            return tabPrefab[13];
        }

        if (prof.typeObjet3D == "System/3D/LED/LED8.png" || prof.typeObjet3D == "LED/LED8.png")
        {
            return tabPrefab[28];
        }
        if (prof.typeObjet3D == "System/3D/LED/LED9.png" || prof.typeObjet3D == "LED/LED9.png")
        {
            return tabPrefab[29];
        }
        if (prof.typeObjet3D == "System/3D/LED/LED10.png" || prof.typeObjet3D == "LED/LED10.png")
        {
            return tabPrefab[30];
        }
        if (prof.typeObjet3D == "System/3D/LED/LED11.png" || prof.typeObjet3D == "LED/LED11.png")
        {
            return tabPrefab[35];
        }

        if (prof.typeObjet3D == "System/3D/MH/MH1.png" || prof.typeObjet3D == "MH/MH1.png")
        {
            if (prof.dim == 0)
            {
                return tabPrefab[23];
            }
            return tabPrefab[3];
        }
        if (prof.typeObjet3D == "System/3D/MH/MH2.png" || prof.typeObjet3D == "MH/MH2.png")
        {
            if (prof.dim == 0)
            {
                return tabPrefab[14];
            }
            return tabPrefab[24];
        }
        if (prof.typeObjet3D == "System/3D/MH/MH3.png" || prof.typeObjet3D == "MH/MH3.png")
        {
            if (prof.dim == 0)
            {
                return tabPrefab[25];
            }
            return tabPrefab[16];
        }
        if (prof.typeObjet3D == "System/3D/MH/MH4.png" || prof.typeObjet3D == "MH/MH4.png")
        {
            if (prof.dim == 0)
            {
                return tabPrefab[26];
            }
            if (prof.dim == 1)
            {
                return tabPrefab[15];
            }
            return tabPrefab[27];
        }
        if (prof.typeObjet3D == "System/3D/MH/MH5.png" || prof.typeObjet3D == "MH/MH5.png")
        {
            if (prof.dim == 0)
            {
                return tabPrefab[18];
            }
            if (prof.dim == 1)
            {
                return tabPrefab[36];
            }
            return tabPrefab[37];
        }
        if (prof.typeObjet3D == "System/3D/MH/MH6.png" || prof.typeObjet3D == "MH/MH6.png")
        {
            return tabPrefab[32];
        }

        if (prof.typeObjet3D == "System/3D/MH/MH7.png" || prof.typeObjet3D == "MH/MH7.png")
        {
            return tabPrefab[34];
        }


        if (prof.typeObjet3D == "System/3D/OTHER/OTHER1.png" || prof.typeObjet3D == "OTHER/OTHER1.png")
        {
            return tabPrefab[17];
        }
        if (prof.typeObjet3D == "System/3D/OTHER/OTHER2.png" || prof.typeObjet3D == "OTHER/OTHER2.png")
        {
            return tabPrefab[20];
        }
        if (prof.typeObjet3D == "System/3D/OTHER/OTHER3.png" || prof.typeObjet3D == "OTHER/OTHER3.png")
        {
            return tabPrefab[19];
        }
        if (prof.typeObjet3D == "System/3D/OTHER/OTHER4.png" || prof.typeObjet3D == "OTHER/OTHER4.png")
        {
            return tabPrefab[21];
        }
        if (prof.typeObjet3D == "System/3D/OTHER/OTHER5.png" || prof.typeObjet3D == "OTHER/OTHER5.png")
        {
            return tabPrefab[10];
        }
        if (prof.typeObjet3D == "System/3D/OTHER/OTHER6.png" || prof.typeObjet3D == "OTHER/OTHER6.png")
        {
            return tabPrefab[7];
        }
        if (prof.typeObjet3D == "System/3D/OTHER/OTHER7.png" || prof.typeObjet3D == "OTHER/OTHER7.png")
        {
            return tabPrefab[8];
        }
        if (prof.typeObjet3D == "System/3D/OTHER/OTHER8.png" || prof.typeObjet3D == "OTHER/OTHER8.png")
        {
            return tabPrefab[9];
        }
        if (prof.typeObjet3D == "System/3D/OTHER/OTHER9.png" || prof.typeObjet3D == "OTHER/OTHER9.png")
        {
            return tabPrefab[28];
        }
        if (prof.typeObjet3D == "System/3D/OTHER/OTHER10.png" || prof.typeObjet3D == "OTHER/OTHER10.png")
        {
            return tabPrefab[29];
        }

        if (prof.typeObjet3D == "System/3D/OTHER/OTHER11.png" || prof.typeObjet3D == "OTHER/OTHER11.png")
        {
            return tabPrefab[33];
        }




        if (prof.typeObjet3D == "System/3D/SCAN/SCAN1.png" || prof.typeObjet3D == "SCAN/SCAN1.png")
        {
            if (prof.dim == 0)
            {
                return tabPrefab[22];
            }
            return tabPrefab[2];
        }
        if (prof.typeObjet3D == "System/3D/TRAD/TRAD1.png" || prof.typeObjet3D == "TRAD/TRAD1.png")
        {
            return tabPrefab[0];
        }
        if (prof.typeObjet3D == "System/3D/TRAD/TRAD2.png" || prof.typeObjet3D == "TRAD/TRAD2.png")
        {
            return tabPrefab[1];
        }
        if (prof.typeObjet3D == "System/3D/TRAD/TRAD3.png" || prof.typeObjet3D == "TRAD/TRAD3.png")
        {
            return tabPrefab[31];
        }

        if (prof.typeObjet3D == "System/3D/LASER/LASER1.png" || prof.typeObjet3D == "LASER/LASER1.png")
        {
            return tabPrefab[4];
        }
        if (prof.typeObjet3D == "System/3D/LASER/LASER2.png" || prof.typeObjet3D == "LASER/LASER2.png")
        {
            return tabPrefab[38];
        }
        Debug.LogWarning(" je retourne nullllll");
        return null;
    }


    private bool sizeModifiable(Profile p)
    {
        // Only these LED models take their size from the profile; all others are locked to the
        // prefab size.
        switch (p.typeObjet3D)
        {
            case "System/3D/LED/LED1.png":
            case "LED/LED1.png":
            case "System/3D/LED/LED2.png":
            case "LED/LED2.png":
            case "System/3D/LED/LED3.png":
            case "LED/LED3.png":
            case "System/3D/LED/LED4.png":
            case "LED/LED4.png":
            case "System/3D/LED/LED8.png":
            case "LED/LED8.png":
            case "System/3D/LED/LED9.png":
            case "LED/LED9.png":
                return true;
            default:
                return false;
        }
    }


    //ajoute a partir d'un profil et d'une position
    public void AjouterProjecteur(Profile p, Vector3 pos, Quaternion q,
        List<Vector3> liste, int[] tabParam, List<Color> listeCol,
        int adresse, int id, int univers, string nom, bool iPan, bool iTilt, Profile3D p3d = null)
    {
        Debug.Log("==> ajouter projecteur !!!!");
        if (p != null)
        {
            GameObject prefab = getPrefabViaPatch(p);
            if (prefab == null)
            {
                return;
            }
            // The prefab comes from typeObjet3D, but fixtType must still lie within tabPrefab
            // because it is stored as indicePrefab; otherwise nothing is added.
            if (((int)p.fixtType >= 0) && ((int)p.fixtType < tabPrefab.Length))
            {
                // Counters are reset per projector so its gobo and rotation wheels are numbered
                // from 1.
                lastIndexChannel = -1;
                lastIndexChannelRotation = -1;

                numRoue = 0;
                numRoueRot = 0;

                GameObject gao = Instantiate(prefab) as GameObject;
                // Named after the last '/' segment of the profile name.
                string[] morceaux = p.nomProfile.Split(new char[] {'/'});
                gao.name = morceaux[morceaux.Length-1];
                gao.transform.localPosition = pos;
                gao.transform.rotation = q;
                Projecteur projecteur = gao.GetComponent<Projecteur>();
                if (projecteur == null)
                {
                    Debug.Log("projecteur est nullll");
                }

                if (projecteur.worldUi == null)
                {
                    Debug.Log("projecteur worldUi est nullll");
                }

                projecteur.worldUi.Deplacer(gao);
                projecteur.profile = p;

                objManager.AjouterProjecteur(gao, false, false);
              
                projecteur.bCanalZoom = false;

                // Counted against the demo channel limit in PatcherCo.
                nbCanauxUsed += p.nbCanaux;

                // liste must not hold more angles than the prefab has sub-objects; this overload
                // does not check.
                for (int k = 0; k < liste.Count; k++)
                {
                    Quaternion rot = Quaternion.Euler(liste[k]);

                    projecteur.listeSousObjet[k].gameObject.transform.localRotation = rot;
                    projecteur.listeSousObjet[k].angle = 0;
                }

                GizmoSelect objG = projecteur.GetComponent<GizmoSelect>();

                if (objG != null)
                {
                    for (int j = 0; j < listeCol.Count; j++)
                    {
                        // Colours beyond the prefab's default count are ignored.
                        if (j < objG.couleurParDefaut.Count)
                        {
                            objG.couleurParDefaut[j] = listeCol[j];
                        }
                    }

                    objG.DeSelectionCouleur();
                    //gestion des dimension
                    if (sizeModifiable(projecteur.profile))
                    {
                        // Scale per axis is 0.01 × profile size / prefab size. A size of 50 on a
                        // prefab of 0.25 gives scale 2 and a current size of 0.5.
                        if (projecteur.profile.size != objG.dimDepart)
                        {
                            Vector3 specialScale = new Vector3( 0.01f * projecteur.profile.size.x / objG.dimDepart.x, 0.01f * projecteur.profile.size.y / objG.dimDepart.y, 0.01f * projecteur.profile.size.z / objG.dimDepart.z);
                            gao.transform.localScale = specialScale;
                            objG.dimActuel = new Vector3(objG.dimDepart.x * specialScale.x, objG.dimDepart.y * specialScale.y, objG.dimDepart.z * specialScale.z);
                            if (projecteur.laserRenderer != null)
                            {
                                // The laser part gets the inverse scale (2 becomes 0.5), so it
                                // keeps its own size.
                                projecteur.laserRenderer.scaleProportion = new Vector3(1.0f/specialScale.x,1.0f/specialScale.y,1.0f/specialScale.z);
                                projecteur.laserRenderer.transform.localScale = projecteur.laserRenderer.scaleProportion;
                            }
                        }
                    }
                    else
                    {
                        objG.lockSize = true;
                    }
                }

                // prof3D must be set by this point, since dimmer presets read its gel colour in
                // AjouterComponent.
                projecteur.init(p3d);

                if (projecteur.typeproj == Projecteur.TypeProjecteur._Glow)
                {
                    SurfaceLed ld = gao.GetComponent<SurfaceLed>();
                    if (ld != null)
                    {
                        ld.projecteur = projecteur;
                        if (ld != null)
                        {
                            ld.initialisation();
                        }
                    }
                }

                // All preset components of the projector sit on this child.
                GameObject lesPresets = new GameObject("LesPresets");
                lesPresets.transform.parent = gao.transform;
                foreach (Channel ch in p.listeChannel) // creation des composant C#
                {
                    ChannelData chData = gao.AddComponent<ChannelData>();
                    copyChannel(ch, ref chData, gao, lesPresets);
                    projecteur.listeChannel.Add(chData);
                }

                // indice is the channel's position in listeChannel and becomes each effect's
                // indexChannel. A channel2 gets its own component but is not in listeChannel, so
                // its presets get no effect here.
                int indice = 0;
                foreach (ChannelData cc in projecteur.listeChannel)
                {
                    foreach (PresetData pd in cc.listePreset)
                    {
                        if (p.fixtType != Profile.lpFixtType.LP_FX_LASER)
                        {
                            AjouterComponent(pd, projecteur, indice);
                        }
                        else
                        {
                            AjouterComponentLaser(pd, projecteur, indice);
                        }
                    }

                   

                    indice++;
                }

                projecteur.adresseDmxDepart = adresse;
                // A clone's identif is never positive: 5 becomes -5, while -5 and 0 stay as they
                // are.
                if (id > 0)
                {
                    projecteur.identif = -id;
                }
                else
                {
                    projecteur.identif = id;
                }

                projecteur.isClone = true;

                projecteur.univers = univers;
                projecteur.worldUi.ModifierUnivers(projecteur.univers);

                // The name must contain a '.'; the part before it becomes nomProj.
                projecteur.nomProj = gao.name.Substring(0, gao.name.IndexOf("."));
                projecteur.indicePrefab = (int)p.fixtType;

                int sensPan = 1;
                int sensTilt = 1;
                if (iPan)
                {
                    sensPan = -1;
                }
                if (iTilt)
                {
                    sensTilt = -1;
                }

                projecteur.invPan = sensPan;
                projecteur.invTilt = sensTilt;

                //multibeam
                MultibeamLyre ml = projecteur.GetComponent<MultibeamLyre>();

                if (ml)
                {
                    ml.Init(projecteur.profile.nbLightX, projecteur.profile.nbLightY,projecteur.profile.dim);
                }

                // The label shows the address 1-based, so start address 0 is shown as 1.
                projecteur.worldUi.adresser(projecteur.adresseDmxDepart + 1);
                listeProjecteur.Add(projecteur);

            }
        }
        else
        {
            Debug.Log("pas de profile avec le nom  " + nom);
        }
    }

    //ajouter un projecteur a partir d'un autre projecteur
    public void AjouterProjecteur(Projecteur pr, Vector3 pos, Quaternion q)
    {
        // A copy of the whole object with its components. Unlike the profile overload, it adds
        // nothing to nbCanauxUsed and does not set address or universe itself.
        GameObject gao = Instantiate(pr.gameObject) as GameObject;
        gao.name = pr.gameObject.name + "-Clone";
        objManager.AjouterProjecteur(gao, false, false);
        gao.transform.localPosition = pos;
        gao.transform.rotation = q;
        Projecteur projecteur = gao.GetComponent<Projecteur>();
        if (projecteur == null)
        {
            Debug.Log("projecteur est nullll");
        }

        if (projecteur.worldUi == null)
        {
            Debug.Log("projecteur worldUi est nullll");
        }

        projecteur.worldUi.Deplacer(gao);
        projecteur.nomProj = pr.nomProj;
        // identif is made non-positive, as for any clone.
        if (pr.identif < 0)
        {
            projecteur.identif = pr.identif;
        }
        else
        {
            projecteur.identif = -pr.identif;
        }

        // With beams shown, the address label is hidden.
        if (ModeManager.bShowBeam)
        {
            projecteur.worldUi.gameObject.SetActive(false);
        }
        projecteur.worldUi.adresser(projecteur.adresseDmxDepart + 1);
        listeProjecteur.Add(projecteur);
        // AdresseOriginal keeps the source's address.
        projecteur.AdresseOriginal = pr.adresseDmxDepart;
        projecteur.isClone = true;

    }

    public void initInfosDMX(Projecteur p)
    {
        p.worldUi.Deplacer(p.gameObject);
        // Makes identif non-positive, shows address and universe, then registers the object as a
        // clone of its own address.
        if (p.identif < 0)
        {
            p.identif = p.identif;
        }
        else
        {
            p.identif = -p.identif;
        }

        p.worldUi.adresser(p.adresseDmxDepart + 1);
        p.worldUi.ModifierUnivers(p.univers);
        if (ModeManager.bShowBeam)
        {
            p.worldUi.gameObject.SetActive(false);
        }

        listeProjecteur.Add(p);
        p.AdresseOriginal = p.adresseDmxDepart;
        p.isClone = true;

    }

    private Projecteur getProjecteur(int adresse)
    {
        foreach (Projecteur p in listeProjecteur)
        {
            // Clones are never returned; with two originals at one address, the first in list
            // order wins.
            if (p.adresseDmxDepart == adresse && (!p.isClone))
            {
                return p;
            }
        }
        return null;
    }

    public void InitProjecteur(Projecteur proj, Profile3D p3d)
    {
        // proj.profile must be set before the call; channels and effects are then built as in
        // AjouterProjecteur.
        proj.init(p3d);
        if (proj.typeproj == Projecteur.TypeProjecteur._Glow)
        {
            SurfaceLed surf = proj.gameObject.GetComponent<SurfaceLed>();
            if (surf != null)
            {
                surf.projecteur = proj;
                if (surf != null)
                {
                    surf.initialisation();
                }
            }
        }

        GameObject lesPresets = new GameObject("LesPresets");
        lesPresets.transform.parent = proj.gameObject.transform;
        foreach (Channel ch in proj.profile.listeChannel) // creation des composant C#
        {
            ChannelData chData = proj.gameObject.AddComponent<ChannelData>();
            copyChannel(ch, ref chData, proj.gameObject, lesPresets);
            proj.listeChannel.Add(chData);
        }

        int indice = 0;
        foreach (ChannelData cc in proj.listeChannel)
        {
            foreach (PresetData pd in cc.listePreset)
            {
                if (proj.profile.fixtType != Profile.lpFixtType.LP_FX_LASER)
                {
                    AjouterComponent(pd, proj, indice);
                }
                else
                {
                    Debug.Log(" cest un laser");
                    AjouterComponentLaser(pd, proj, indice);
                }
            }

          

            indice++;
        }

        proj.worldUi.ModifierUnivers(proj.univers);
        proj.worldUi.adresser(proj.adresseDmxDepart + 1);

        proj.worldUi.Deplacer(proj.gameObject);
        // Here nomProj takes the full object name, not the part before '.'.
        proj.nomProj = proj.gameObject.name;
        proj.indicePrefab = (int)proj.profile.fixtType;

    }
    //on merge les info du profil et les info du fixture
    public void AjouterProjecteur(Fixture f, Vector3 pos, Quaternion q,
        List<Vector3> liste, int[] tabParam, List<Color> listeCol, Vector3 Actuel, Profile3D p3d = null,string nameProject = "",string layerNom ="")
    {
        // The profile name is the fixture's profile up to its last '.', so "Wash.xml" gives
        // "Wash". A name without '.' makes Substring throw.
        string nom = f.nomProfile.Substring(0, f.nomProfile.LastIndexOf("."));
        lastIndexChannel = -1;
        lastIndexChannelRotation = -1;

        numRoue = 0;
        numRoueRot = 0;

        Profile p = managerProfile.GetProfile(nom);
        // Cleans duplicate presets in the profile returned by managerProfile before its channels
        // are copied.
        if (p != null) NettoyerPresetDoublon(ref p);
        if (p != null)
        {
            GameObject prefab = getPrefabViaPatch(p);
            if (prefab == null)
            {
                return;
            }
            if (((int)p.fixtType >= 0) && ((int)p.fixtType < tabPrefab.Length))
            {
                GameObject gao = Instantiate(prefab) as GameObject;
                gao.name = f.name;
                gao.transform.localPosition = pos;
                gao.transform.rotation = q;
                Projecteur projecteur = gao.GetComponent<Projecteur>();
                if (projecteur == null)
                {
                    Debug.Log("projecteur est nullll");
                }

                if (projecteur.worldUi == null)
                {
                    Debug.Log("projecteur worldUi est nullll");
                }

                projecteur.worldUi.Deplacer(gao);
                projecteur.profile = p;

                // A name kept from the previous projector wins over the fixture name.
                if (nameProject.Equals(string.Empty))
                {
                    projecteur.nomProj = f.name;
                    gao.name = f.name;
                }
                else
                {
                    projecteur.nomProj = nameProject;
                    gao.name = nameProject;
                }

                objManager.AjouterProjecteur(gao,false,false);
                // Position and rotation are applied again after registration with objManager, so
                // the values passed in are the final ones.
                gao.transform.localPosition = pos;
                gao.transform.rotation = q;

                projecteur.bCanalZoom = false;
                nbCanauxUsed += p.nbCanaux;


                for (int k = 0; k < liste.Count; k++)
                {
                    Quaternion rot = Quaternion.Euler(liste[k]);
                    // Saved angles beyond the prefab's sub-objects are ignored.
                    if (projecteur.listeSousObjet.Count > k)
                    {
                        projecteur.listeSousObjet[k].gameObject.transform.localRotation = rot;
                        projecteur.listeSousObjet[k].angle = 0;
                    }

                }

                GizmoSelect objG = projecteur.GetComponent<GizmoSelect>();

                if (objG != null)
                {
                    for (int j = 0; j < listeCol.Count; j++)
                    {
                        if (j < objG.couleurParDefaut.Count)
                        {
                            objG.couleurParDefaut[j] = listeCol[j];
                        }
                    }

                    objG.DeSelectionCouleur();
                    // The layer is looked up by name; an empty name comes with a fixture that had
                    // no saved state.
                    objG.ModifierMyLayer(layerManager.Find(layerNom),false);
                    //gestion des dimension
                    if (sizeModifiable(projecteur.profile))
                    {
                        if (projecteur.profile.size != objG.dimDepart)
                        {
                            Vector3 specialScale = new Vector3( 0.01f * projecteur.profile.size.x / objG.dimDepart.x, 0.01f * projecteur.profile.size.y / objG.dimDepart.y, 0.01f * projecteur.profile.size.z / objG.dimDepart.z);

                            // Actuel.x below 0 is the (-1, -1, -1) marker for no saved size, and
                            // the profile size is used. Otherwise the saved size wins, with scale
                            // = Actuel / prefab size.
                            if (Actuel.x < 0)
                            {
                                gao.transform.localScale = specialScale;
                                objG.dimActuel = new Vector3(objG.dimDepart.x * specialScale.x, objG.dimDepart.y * specialScale.y, objG.dimDepart.z * specialScale.z);
                            }
                            else
                            {
                                Vector3 spec = new Vector3(Actuel.x / objG.dimDepart.x, Actuel.y / objG.dimDepart.y, Actuel.z / objG.dimDepart.z);
                                gao.transform.localScale = spec;
                                objG.dimActuel = Actuel;
                            }
                            if (projecteur.laserRenderer != null)
                            {
                                // The laser part's inverse scale comes from the profile size even
                                // when the saved size was used.
                                projecteur.laserRenderer.scaleProportion = new Vector3(1.0f / specialScale.x, 1.0f / specialScale.y, 1.0f / specialScale.z);
                                projecteur.laserRenderer.transform.localScale = projecteur.laserRenderer.scaleProportion;
                            }
                        }
                    }
                    else
                    {
                        objG.lockSize = true;
                    }
                }

                projecteur.init(p3d);

                if (projecteur.typeproj == Projecteur.TypeProjecteur._Glow)
                {
                    SurfaceLed ld = gao.GetComponent<SurfaceLed>();
                    if (ld != null)
                    {
                        ld.projecteur = projecteur;
                        if (ld != null)
                        {
                            ld.initialisation();
                        }
                    }
                }

                GameObject lesPresets = new GameObject("LesPresets");
                lesPresets.transform.parent = gao.transform;
                foreach (Channel ch in p.listeChannel) // creation des composant C#
                {
                    ChannelData chData = gao.AddComponent<ChannelData>();
                    copyChannel(ch, ref chData, gao, lesPresets);
                    projecteur.listeChannel.Add(chData);
                }

              
                int indice = 0;
                foreach (ChannelData cc in projecteur.listeChannel)
                {
                    foreach (PresetData pd in cc.listePreset)
                    {
                        if (p.fixtType != Profile.lpFixtType.LP_FX_LASER)
                        {
                            AjouterComponent(pd, projecteur, indice);
                        }
                        else
                        {
                            AjouterComponentLaser(pd, projecteur, indice);
                        }
                    }

                   

                    indice++;
                }

                projecteur.adresseDmxDepart = f.adresse;
                // Patched projectors keep the positive fixture id; clones carry a negative one.
                projecteur.identif = f.id;
                projecteur.univers = f.univers;
                projecteur.worldUi.ModifierUnivers(projecteur.univers);
                projecteur.indicePrefab = (int)p.fixtType;

                int sensPan = 1;
                int sensTilt = 1;
                if (f.invPan)
                {
                    sensPan = -1;
                }
                if (f.invTilt)
                {
                    sensTilt = -1;
                }

                projecteur.invPan = sensPan;
                projecteur.invTilt = sensTilt;

                // The label shows either the 1-based address or the id, depending on the
                // configuration.
                if (ConfigManager.showAdresse)
                {
                    projecteur.worldUi.adresser(projecteur.adresseDmxDepart + 1);
                }
                else
                {
                    projecteur.worldUi.indexer(projecteur.identif);
                }

                listeProjecteur.Add(projecteur);

            }
        }
        else
        {
            Debug.Log("pas de profile avec le nom  " + nom);
        }
    }


    public void DupliquerProjecteur(Projecteur original, bool isGroupe = false)
    {
        Profile3D p3d = null;
        List<Vector3> listeAlpha = new List<Vector3>();
        int[] tabParam = null;
        List<Color> listeCol = new List<Color>();
        bool iPan = false;
        bool iTilt = false;
        if (original.invPan == -1)
        {
            iPan = true;
        }

        if (original.invTilt == -1)
        {
            iTilt = true;
        }

        Vector3 position = original.transform.position;

        // The copy goes to the right by 1.2 × collider width × x scale, so width 0.5 at scale 1
        // moves it by 0.6. The original needs a BoxCollider.
        position.x += (original.GetComponent<BoxCollider>().size.x * 1.2f) * original.transform.localScale.x;
        Quaternion q = original.transform.rotation;

        //clone
        if (original.profile != null)
        {
            // With a profile, the copy is rebuilt from it as a clone at the same address and
            // universe. Without one, the object itself is copied, except inside a group.
            this.AjouterProjecteur(original.profile, position, q, listeAlpha, tabParam, listeCol, original.adresseDmxDepart, original.identif, original.univers, original.nomProj, iPan, iTilt, p3d);
        }
        else
        {
            Debug.Log(" le profil n'existe pas ");
            if (!isGroupe)
                this.AjouterProjecteur(original, position, q);
        }


    }

    public void DupliquerProjecteur(GameObject gao, bool showAdresse, Projecteur pp)
    {
        Debug.Log(" obsolete" );
        Projecteur p = gao.GetComponent<Projecteur>();
        p.profile = pp.profile;
        p.init(pp.prof3D);
        p.worldUi.Deplacer(gao);
        if (ConfigManager.showAdresse)
            p.worldUi.adresser(pp.adresseDmxDepart + 1);
        else
            p.worldUi.indexer(pp.identif);
        p.worldUi.ModifierUnivers(p.univers);
        this.listeProjecteur.Add(p);
        p.worldUi.gameObject.SetActive(showAdresse);
        // gao must already carry its ChannelData and Effets components; they are collected into
        // the lists as found.
        ChannelData[] cha = gao.GetComponents<ChannelData>();
        p.listeChannel.AddRange(cha);
        Effets[] eff = gao.GetComponents<Effets>();
        p.listeEffets.AddRange(eff);
    }

    //deplacement source lampe
    private float deplacementSource(Projecteur projecteur, float angle, float rayonHaut)
    {
        // Distance = radius / tan(half the angle), with the angle in degrees. 90 degrees and
        // radius 1 give 1; an angle of 0 gives infinity.
        return rayonHaut / Mathf.Tan(angle * 0.5f / 180f * Mathf.PI);
    }

    private void copyChannel(Channel ch, ref ChannelData chData, GameObject gao, GameObject gaoPreset)
    {
        chData.type = ch.type;
        chData.bMSB = ch.bMSB;
        chData.bLSB = ch.bLSB;
        chData.b2Presets = ch.b2Presets;
        chData.i16Bits = ch.i16Bits;
        chData.i2Presets = ch.i2Presets;
        chData.nameChannel = ch.name;
        chData.ParamMax = ch.ParamMax;
        chData.ParamMin = ch.ParamMin;
        chData.targetChannel = ch.targetChannel;

        foreach(int c in ch.listeIndexBeam)
        {
            chData.listeIndexBeam.Add(c);
        }
        
        // The second preset list gets its own ChannelData on the same object, filled the same way,
        // and its presets go to the same preset holder.
        if (ch.channel2 != null)
        {
            chData.channel2 = gao.AddComponent<ChannelData>();
            copyChannel(ch.channel2, ref chData.channel2, gao, gaoPreset);
        }

        foreach (Preset p in ch.listePreset)
        {
            // Each preset becomes a PresetData component on the shared preset object.
            PresetData pData = gaoPreset.AddComponent<PresetData>();
            copyParam(p, ref pData);
            chData.AjouterPreset(pData);

        }
    }

    private void copyParam(Preset pr, ref PresetData prData)
    {
        prData.valeurMin = pr.valeurMin;
        prData.valeurMax = pr.valeurMax;
        prData.ParamMin = pr.ParamMin;
        prData.ParamMax = pr.ParamMax;
        prData.LevelMax = pr.LevelMax;
        prData.LevelMin = pr.LevelMin;
        prData.type = pr.type;
        prData.icone = pr.icone;
        prData.nFunction = pr.nFunction;
        prData.Target = pr.target;
        prData.effectRot = pr.effectRot;
        prData.couleur1 = pr.couleur1;
        prData.couleur2 = pr.couleur2;
        prData.couleur3 = pr.couleur3;
        prData.nType = pr.nType;
        prData.nTypePrisme = pr.nTypePrisme;
    }

    private int getIndexEffets(Projecteur proj, string s, int indice = -1)
    {
        // With indice -1, the first effect of that name matches; otherwise name and channel index
        // must both match.
        for (int i = 0; i < proj.listeEffets.Count; i++)
        {
            if (proj.listeEffets[i].nameEffets.Equals(s))
            {
                if (indice == -1)
                {
                    return i;
                }
                if (proj.listeEffets[i].indexChannel == indice)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    public Effets AjouterComponentEffet(string s, Projecteur proj, int indexx, bool unique = true, bool siIndexDifferent = false)
    {
        // With unique, an effect of this name on this channel is reused or else created. Without
        // unique and without siIndexDifferent, a new one is always created.
        if (unique)
        {
            int indf = getIndexEffets(proj, s, indexx);
            if (indf == -1)
            {
                // s must be one of the names handled by AjouterComponent(GameObject, string); any
                // other gives null, and the next line throws.
                Effets ef = AjouterComponent(proj.gameObject, s);
                ef.indexChannel = indexx;
                proj.listeEffets.Add(ef);
                return ef;
            }
            else
            {
                return proj.listeEffets[indf];
            }
        }
        else
        {
            if (!siIndexDifferent)
            {
                Effets ef = AjouterComponent(proj.gameObject, s);
                ef.indexChannel = indexx;
                proj.listeEffets.Add(ef);
                return ef;
            }
            else
            {
                Effets eff = proj.gameObject.GetComponent(s) as Effets;
                if (eff != null)
                {
                    if (eff.indexChannel != indexx)
                    {
                        Effets ef = AjouterComponent(proj.gameObject, s);
                        ef.indexChannel = indexx;
                        proj.listeEffets.Add(ef);
                        return eff;
                    }
                    else
                    {
                        return proj.listeEffets[indexx];
                    }
                }
                else
                {
                    Effets ef = AjouterComponent(proj.gameObject, s);
                    ef.indexChannel = indexx;
                    proj.listeEffets.Add(ef);
                    return ef;
                }
            }
        }

    }

    public Effets AjouterComponentEffetGeneric<T>(Projecteur proj, int indexx, bool unique = true, bool siIndexDifferent = false) where T : Component
    {
        // Here unique always adds a component, with no lookup. T must derive from Effets,
        // otherwise the cast gives null.
        if (unique)
        {
            Effets ef = proj.gameObject.AddComponent<T>() as Effets;
            ef.indexChannel = indexx;
            proj.listeEffets.Add(ef);
            return ef;
        }
        else
        {
            if (!siIndexDifferent)
            {
                Effets ef = proj.gameObject.AddComponent<T>() as Effets;
                ef.indexChannel = indexx;
                proj.listeEffets.Add(ef);
                return ef;
            }
            else
            {
                Effets eff = proj.gameObject.GetComponent<T>() as Effets;
                if (eff != null)
                {
                    if (eff.indexChannel != indexx)
                    {
                        Effets ef = proj.gameObject.AddComponent<T>() as Effets;
                        ef.indexChannel = indexx;
                        proj.listeEffets.Add(ef);
                        return eff;
                    }
                    else
                    {
                        return proj.listeEffets[indexx];
                    }
                }
                else
                {
                    Effets ef = proj.gameObject.AddComponent<T>() as Effets;
                    ef.indexChannel = indexx;
                    proj.listeEffets.Add(ef);
                    return ef;
                }
            }
        }
    }

    private Effets AjouterComponent(GameObject objet, string nameClasse)
    {
        Effets eff;
        // Maps a class name to its component; unknown names log a warning and return null.
        switch (nameClasse)
        {
            case "Trichromie":
                eff = objet.AddComponent<Trichromie>();
                break;
            case "RoueCouleur":
                eff = objet.AddComponent<RoueCouleur>();
                break;
            case "RotationCouleur":
                eff = objet.AddComponent<RotationCouleur>();
                break;
            case "Dimmer":
                eff = objet.AddComponent<Dimmer>();
                break;
            case "ColorDimmer":
                eff = objet.AddComponent<ColorDimmer>();
                break;
            case "RoueGobos":
                eff = objet.AddComponent<RoueGobos>();
                break;
            case "RotationGobos":
                eff = objet.AddComponent<RotationGobos>();
                break;
            case "GoboShake":
                eff = objet.AddComponent<GoboShake>();
                break;
            case "RotationRoueGobos":
                eff = objet.AddComponent<RotationRoueGobos>();
                break;
            case "Iris":
                eff = objet.AddComponent<Iris>();
                break;
            case "Zoom":
                eff = objet.AddComponent<Zoom>();
                break;
            case "Shutter":
                eff = objet.AddComponent<Shutter>();
                break;
            case "Focus":
                eff = objet.AddComponent<Focus>();
                break;
            case "Frost":
                eff = objet.AddComponent<Frost>();
                break;
            case "Vitesse":
                eff = objet.AddComponent<Vitesse>();
                break;
            case "Prisme":
                eff = objet.AddComponent<Prisme>();
                break;
            case "RotationPrisme":
                eff = objet.AddComponent<RotationPrisme>();
                break;
            case "MouvementPan":
                eff = objet.AddComponent<MouvementPan>();
                break;
            case "MouvementTilt":
                eff = objet.AddComponent<MouvementTilt>();
                break;
            case "LaserCouleur":
                eff = objet.AddComponent<LaserCouleur>();
                break;
            case "TypeRendu":
                eff = objet.AddComponent<TypeRendu>();
                break;
            case "PatternLogo":
                eff = objet.AddComponent<PatternLogo>();
                break;
            case "RotationX":
                eff = objet.AddComponent<RotationX>();
                break;
            case "RotationY":
                eff = objet.AddComponent<RotationY>();
                break;
            case "RotationZ":
                eff = objet.AddComponent<RotationZ>();
                break;
            case "LaserZoom":
                eff = objet.AddComponent<LaserZoom>();
                break;
            default:
                eff = null;
                Debug.LogWarning(" la classe " + nameClasse + " est inconnue au bataillon !");
                break;
        }

        return eff;
    }

    IEnumerator AjouterGobosRoutine(RoueGobos roue, string nameTexture)
    {
        // The open gobo on wheel 0 uses the built-in spot and wash textures instead of a file.
        if (nameTexture.Equals("System/Gobos/Open.png")&& roue.numRoue==0)
        {
            nameTexture = "System/Gobos/Open1.png";
            roue.listeGobos.Add(TextureManager.spotTex);
            roue.listeGobosFlou.Add(TextureManager.washTex);
        }
        else
        {
            // The path is normalised: ".png" is removed, backslashes become '/', and the last
            // segment is kept as the texture name used by ContainsGobos.
            string imageGobos = nameTexture.Replace(".png", string.Empty);
            imageGobos = imageGobos.Replace("\\", "/");

            int indexof = imageGobos.LastIndexOf("/") + 1;
            string nametex = imageGobos.Substring(indexof);
            // A gobo already on the wheel under that name is not added twice.
            if (!ContainsGobos(roue, nametex))
            {
                Texture2D texx = TextureManager.ajouterTexture2(imageGobos);
                if (texx == null)
                {
                    string ajoutChemin = string.Empty;
                    // On the macOS player, dataPath lies inside the application bundle, one level
                    // deeper, hence the extra "/..".
                    if (Application.platform == RuntimePlatform.OSXPlayer)
                    {
                        ajoutChemin = "/..";
                    }
                    string nomFichierGobos = Application.dataPath + ajoutChemin + "/../" + nameTexture;
                    WWW ww = new WWW("file://" + nomFichierGobos);
                    // Waits for the file load across frames, so the wheel gets its texture only
                    // afterwards.
                    yield return ww;
                    texx = ww.texture;
                    texx.name = nametex;
                    texx.wrapMode = TextureWrapMode.Clamp;
                    pngToBlack(texx);
                    TextureManager.listeTexture.Add(texx);
                }

                // The sharp and blurred lists each gain one entry, so they stay index-aligned.
                roue.listeGobos.Add(texx);
                roue.listeGobosFlou.Add(TextureManager.ajouterTextureFlou(imageGobos));
            }
        }
        yield return null;
    }

    //on transforme le bord du png en noir
    public void pngToBlack(Texture2D tex)
    {
        Color noir;
        noir.r = noir.g = noir.b = 0f;
        noir.a = 1f;

        for (int i = 0; i < tex.width; i++)
        {
            for (int j = 0; j < tex.height; j++)
            {
                // Only border pixels with alpha below 1 become opaque black; inner pixels are
                // untouched. GetPixel needs a readable texture.
                if (i == 0 || j == 0 || i == tex.width - 1 || j == tex.height - 1)
                {
                    if (tex.GetPixel(i, j).a < 1)
                    {
                        tex.SetPixel(i, j, noir);
                    }

                }
            }
        }

        // Apply uploads the changed pixels.
        tex.Apply();
    }

    public void BlackToPng(Texture2D tex)
    {
        Color transparent;
        transparent.r = transparent.g = transparent.b = 0f;
        transparent.a = 0f;

        for (int i = 0; i < tex.width; i++)
        {
            for (int j = 0; j < tex.height; j++)
            {
                if (i == 0 || j == 0 || i == tex.width - 1 || j == tex.height - 1)
                {
                    Color couleur = tex.GetPixel(i, j);
                    // Border pixels whose r + g + b is below 0.1 become fully transparent.
                    if ((couleur.r + couleur.g + couleur.b) < 0.1f)
                    {
                        tex.SetPixel(i, j, transparent);
                    }
                }
            }
        }

        tex.Apply();
    }


    //obsolete
    public void AjouterGobos(RoueGobos roue, string nameTexture)
    {
        Debug.Log("==>Obsoleteeeeeee........");
        // Resources.Load takes the path without extension, hence the removed ".png".
        string imageGobos = nameTexture.Replace(".png", string.Empty);
        imageGobos = imageGobos.Replace("\\", "/");
        if (!ContainsGobos(roue, imageGobos))
        {
            Texture2D image = Resources.Load(imageGobos) as Texture2D;
            roue.listeGobos.Add(image);
        }

    }

    IEnumerator AjouterGobosRoutine(RoueGobos2 roue, string nameTexture)
    {
        string imageGobos = nameTexture.Replace(".png", string.Empty);
        imageGobos = imageGobos.Replace("\\", "/");
        int indexof = imageGobos.LastIndexOf("/") + 1;
        string nametex = imageGobos.Substring(indexof);
        // There is no file fallback here; textures come only from TextureManager.
        if (!ContainsGobos(roue, nametex))
        {
            roue.listeGobos.Add(TextureManager.ajouterTexture(imageGobos));
            roue.listeGobosFlou.Add(TextureManager.ajouterTextureFlou(imageGobos));
        }

        yield return null;
    }

    //obsolete
    public void AjouterGobos(RoueGobos2 roue, string nameTexture)
    {
        Debug.Log("==>Obsoleteeeeeee...............");
        string imageGobos = nameTexture.Replace(".png", string.Empty);
        imageGobos = imageGobos.Replace("\\", "/");

        if (!ContainsGobos(roue, imageGobos))
        {
            Texture2D image = Resources.Load(imageGobos) as Texture2D;
            roue.listeGobos.Add(image);
        }
    }

    private bool ContainsGobos(RoueGobos roue, string name)
    {
        // Compared against texture names, which hold only the last path segment.
        foreach (Texture2D tex in roue.listeGobos)
        {
            if (tex.name.Equals(name))
            {
                return true;
            }
        }

        return false;
    }

    private bool ContainsGobos(RoueGobos2 roue, string name)
    {
        foreach (Texture2D tex in roue.listeGobos)
        {
            if (tex.name.Equals(name))
            {
                return true;
            }
        }

        return false;
    }

    public void AjouterComponentLaser(PresetData p, Projecteur proj, int index)
    {
        // Laser presets map to their own effects. All use unique, so each effect type exists once
        // per channel.
        switch (p.type)
        {

            case lpPresetType.LP_PR_PAN:
                p.effets = AjouterComponentEffet("MouvementPan", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_TILT:
                p.effets = AjouterComponentEffet("MouvementTilt", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_SPEED:
                p.effets = AjouterComponentEffet("Vitesse", proj, index, true, false);
                break;

            case lpPresetType.LP_PR_COLOR:
                p.effets = AjouterComponentEffet("LaserCouleur", proj, index, true, false);
                (p.effets as LaserCouleur).listeCouleur.Add(p.couleur1);
                break;
            case lpPresetType.LP_PR_HALFCOLOR:
                p.effets = AjouterComponentEffet("LaserCouleur", proj, index, true, false);
                break;

            case lpPresetType.LP_PR_PATTERN:
                p.effets = AjouterComponentEffet("PatternLogo", proj, index, true, false);
                break;

            case lpPresetType.LP_PR_SHUTTER_OPEN:
                p.effets = AjouterComponentEffet("Shutter", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_SHUTTER_CLOSED:
                p.effets = AjouterComponentEffet("Shutter", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_SHUTTER_STROB:
                p.effets = AjouterComponentEffet("Shutter", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_SHUTTER_FLASH:
                p.effets = AjouterComponentEffet("Shutter", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_LASER:
                p.effets = AjouterComponentEffet("TypeRendu", proj, index, true, false);

                break;

            case lpPresetType.LP_PR_X_ROLLING:
                p.effets = AjouterComponentEffet("RotationX", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_Y_ROLLING:
                p.effets = AjouterComponentEffet("RotationY", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_Z_ROLLING:
                p.effets = AjouterComponentEffet("RotationZ", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_X_INDEX:
                p.effets = AjouterComponentEffet("RotationX", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_Y_INDEX:
                p.effets = AjouterComponentEffet("RotationY", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_Z_INDEX:
                p.effets = AjouterComponentEffet("RotationZ", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_ZOOM:
                // Zoom angles are sorted, so a profile giving min above max still works.
                p.effets = AjouterComponentEffet("LaserZoom", proj, index, true, false);
                (p.effets as LaserZoom).angleMin = Mathf.Min(p.ParamMin, p.ParamMax);
                (p.effets as LaserZoom).angleMax = Mathf.Max(p.ParamMin, p.ParamMax);
                break;
            case lpPresetType.LP_PR_ZOOM_PULSE:
                p.effets = AjouterComponentEffet("LaserZoom", proj, index, true, false);
                break;

            case lpPresetType.LP_PR_RED:
                p.effets = AjouterComponentEffet("Trichromie", proj, index, true, false);
                break;

            case lpPresetType.LP_PR_GREEN:
                p.effets = AjouterComponentEffet("Trichromie", proj, index, true, false);
                break;

            case lpPresetType.LP_PR_BLUE:
                p.effets = AjouterComponentEffet("Trichromie", proj, index, true, false);
                break;

            case lpPresetType.LP_PR_DIMMER:
                p.effets = AjouterComponentEffet("Dimmer", proj, index, true, false);

                break;

            default:
                break;
        }
    }

    public void AjouterComponent(PresetData p, Projecteur proj, int index)
    {
        switch (p.type)
        {
            

            case lpPresetType.LP_PR_COLOR:
                p.effets = AjouterComponentEffet("RoueCouleur", proj, index, true, false);
                (p.effets as RoueCouleur).listeCouleur.Add(p.couleur1);
                break;
            case lpPresetType.LP_PR_HALFCOLOR:
                p.effets = AjouterComponentEffet("RoueCouleur", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_COLOR_ROT:
                p.effets = AjouterComponentEffet("RotationCouleur", proj, index, true, false);
                break;

            case lpPresetType.LP_PR_DIMMER:
                // The dimmer colour is the preset colour while the gel is white, and the gel
                // otherwise; proj.prof3D must not be null.
                p.effets = AjouterComponentEffet("Dimmer", proj, index, true, false);

                if(proj.prof3D.gelatine == Color.white)
                    (p.effets as Dimmer).ModifierColor(p.couleur1);
                else
                    (p.effets as Dimmer).ModifierColor(proj.prof3D.gelatine);
                break;
            case lpPresetType.LP_PR_COLORDIMMER:
                p.effets = AjouterComponentEffet("ColorDimmer", proj, index, true, false);
                (p.effets as ColorDimmer).ModifierColor(p);
                break;

            case lpPresetType.LP_PR_DIMMER_FIX:
                p.effets = AjouterComponentEffet("Dimmer", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_DIMMER_PULSE:
                p.effets = AjouterComponentEffet("Dimmer", proj, index, true, false);
                break;


            case lpPresetType.LP_PR_GOBO:
                // The first gobo preset of a channel creates a new wheel numbered ++numRoue; later
                // presets of the same channel find it by channel index. Two gobo channels give
                // wheels 1 and 2.
                if (lastIndexChannel != index)
                {
                    p.effets = AjouterComponentEffet("RoueGobos", proj, index, false, false);
                    (p.effets as RoueGobos).indiceRoue(++numRoue);
                    lastIndexChannel = index;
                }
                else
                {
                    p.effets = AjouterComponentEffet("RoueGobos", proj, index, true, false);
                }

                // Gobo textures load in a coroutine, so they reach the wheel after this returns.
                if (p.icone.Length > 1)
                {
                    StartCoroutine(AjouterGobosRoutine(p.effets as RoueGobos, p.icone));
                }

                break;
            case lpPresetType.LP_PR_GOBO_ROT:
                // Rotation wheels are numbered the same way, with numRoueRot.
                if (lastIndexChannelRotation != index)
                {
                    p.effets = AjouterComponentEffet("RotationGobos", proj, index, false, false);
                    (p.effets as RotationGobos).indiceRoue(++numRoueRot);
                    lastIndexChannelRotation = index;
                }
                else
                {
                    p.effets = AjouterComponentEffet("RotationGobos", proj, index, true, false);
                }

                break;
            case lpPresetType.LP_PR_GOBO_INDEX:
                p.effets = AjouterComponentEffet("RotationGobos", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_GOBO_SHAKE:
                p.effets = AjouterComponentEffet("GoboShake", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_GOBO_WHEEL_ROT:
                p.effets = AjouterComponentEffet("RotationRoueGobos", proj, index, true, false);
                break;

            //Iris
            case lpPresetType.LP_PR_IRIS:
                p.effets = AjouterComponentEffet("Iris", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_IRIS_FIX:
                p.effets = AjouterComponentEffet("Iris", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_IRIS_PULSE:
                p.effets = AjouterComponentEffet("Iris", proj, index, true, false);

                break;

            //Zoom
            case lpPresetType.LP_PR_ZOOM:
                // Marks the projector as having a zoom channel, which is set back to false each
                // time a projector is built. Unlike the laser zoom, the angles are taken in the
                // given order.
                p.effets = AjouterComponentEffet("Zoom", proj, index, true, false);
                proj.bCanalZoom = true;
                (p.effets as Zoom).angleMin = p.ParamMin;
                (p.effets as Zoom).angleMax = p.ParamMax;
                break;

            case lpPresetType.LP_PR_ZOOM_FIX:
                p.effets = AjouterComponentEffet("Zoom", proj, index, true, false);

                break;

            //Lamp
            case lpPresetType.LP_PR_LAMP_ON:
                // Lamp, blackout, fixed focus, fixed frost, fixed speed, filter, roller and smoke
                // presets get no effect.
                break;
            case lpPresetType.LP_PR_LAMP_OFF:
                break;

            //Shutter
            
            case lpPresetType.LP_PR_SHUTTER_OPEN:
                p.effets = AjouterComponentEffet("Shutter", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_SHUTTER_CLOSED:
                p.effets = AjouterComponentEffet("Shutter", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_SHUTTER_STROB:
                p.effets = AjouterComponentEffet("Shutter", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_SHUTTER_FLASH:
                p.effets = AjouterComponentEffet("Shutter", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_BLACKOUT_MOVING:
                break;

            case lpPresetType.LP_PR_FOCUS:
                p.effets = AjouterComponentEffet("Focus", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_FOCUS_FIX:
                break;

            case lpPresetType.LP_PR_FROST:
                p.effets = AjouterComponentEffet("Frost", proj, index, true, false);

                break;
            case lpPresetType.LP_PR_FROST_FIX:
                break;

            case lpPresetType.LP_PR_SPEED:
                p.effets = AjouterComponentEffet("Vitesse", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_SPEED_TRACKING:
                break;
            case lpPresetType.LP_PR_SPEED_FIX:
                break;
            //Prism
            case lpPresetType.LP_PR_PRISM:
                p.effets = AjouterComponentEffet("Prisme", proj, index, true, false);

                break;
            case lpPresetType.LP_PR_PRISM_ROT:
                p.effets = AjouterComponentEffet("RotationPrisme", proj, index, true, false);

                break;
            case lpPresetType.LP_PR_PRISM_INDEX:
                p.effets = AjouterComponentEffet("RotationPrisme", proj, index, true, false);
                break;

            //Filter
            case lpPresetType.LP_PR_FILTER:

                break;
            case lpPresetType.LP_PR_FILTER_FIX:
                break;

            //Roller
            case lpPresetType.LP_PR_ROLLER_ROT:
                break;

            case lpPresetType.LP_PR_SMOKE:
                break;
            case lpPresetType.LP_PR_SMOKE_FIX:
                break;
            case lpPresetType.LP_PR_FROST_PULSE:
                p.effets = AjouterComponentEffet("Frost", proj, index, true, false);
                break;  
            //Zoom
            case lpPresetType.LP_PR_ZOOM_PULSE:
                p.effets = AjouterComponentEffet("Zoom", proj, index, true, false);

                break;

            //Orientation
            case lpPresetType.LP_PR_PAN:
                p.effets = AjouterComponentEffet("MouvementPan", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_TILT:
                p.effets = AjouterComponentEffet("MouvementTilt", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_PAN_INF:
                p.effets = AjouterComponentEffet("MouvementPan", proj, index, true, false);

                break;
            case lpPresetType.LP_PR_TILT_INF:
                p.effets = AjouterComponentEffet("MouvementTilt", proj, index, true, false);
                break;

            case lpPresetType.LP_PR_RED:
                p.effets = AjouterComponentEffet("Trichromie", proj, index, true, false);
                break;

            case lpPresetType.LP_PR_GREEN:
                p.effets = AjouterComponentEffet("Trichromie", proj, index, true, false);
                break;

            case lpPresetType.LP_PR_BLUE:
                p.effets = AjouterComponentEffet("Trichromie", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_CYAN:
                p.effets = AjouterComponentEffet("Trichromie", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_MAGENTA:
                p.effets = AjouterComponentEffet("Trichromie", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_YELLOW:
                p.effets = AjouterComponentEffet("Trichromie", proj, index, true, false);
                break;
            case lpPresetType.LP_PR_AMBER:
                // Amber always gets a new Trichromie component, while the other colours share one
                // per channel.
                p.effets = AjouterComponentEffet("Trichromie", proj, index, false, false);
                break;
            case lpPresetType.LP_PR_WHITE:
                p.effets = AjouterComponentEffet("Trichromie", proj, index, true, false);
                break;

            case lpPresetType.LP_PR_HUE:
            case lpPresetType.LP_PR_SATURATION:
            case lpPresetType.LP_PR_VALUE:
                p.effets = AjouterComponentEffet("Trichromie", proj, index, true, false);
                break;

            default:
                break;
        }
    }

    public void AjouterComponent(Channel c, GameObject g)
    {
        Debug.Log("obsolete......");
        switch (c.type)
        {

            case lpChannelType.LP_CH_PAN:
                g.AddComponent<MouvementPan>();
                break;
            case lpChannelType.LP_CH_TILT:
                g.AddComponent<MouvementTilt>();
                break;
            case lpChannelType.LP_CH_COLOR_WHEEL:
                RoueCouleur rc = g.AddComponent<RoueCouleur>();
                // Every preset of a colour wheel channel must be a PresetCouleur, otherwise the
                // cast in the foreach throws; only fixed full colours go into the wheel.
                foreach (PresetCouleur p in c.listePreset)
                {
                    if (p.defilement == false && p.demiCouleur == 1)
                    {
                        rc.listeCouleur.Add(p.couleur1);
                    }
                }

                break;
            case lpChannelType.LP_CH_COLOR_WHEEL_ROT:
                RoueCouleur rcr = g.GetComponent<RoueCouleur>();
                if (rcr == null)
                {
                    rcr = g.AddComponent<RoueCouleur>();
                    foreach (PresetCouleur p in c.listePreset)
                    {
                        if (p.defilement == false && p.demiCouleur == 1)
                        {
                            rcr.listeCouleur.Add(p.couleur1);
                        }
                    }

                }

                break;
            case lpChannelType.LP_CH_DIMMER:
                g.AddComponent<Dimmer>();
                break;

            case lpChannelType.LP_CH_GOBO_WHEEL:
                break;
            case lpChannelType.LP_CH_GOBO_ROT:
                g.AddComponent<RotationGobos>();
                break;

            case lpChannelType.LP_CH_GOBO_INDEX:
                RotationGobos rg = g.GetComponent<RotationGobos>();
                break;
            case lpChannelType.LP_CH_GOBO_SHAKE:
                g.AddComponent<GoboShake>();
                break;
            case lpChannelType.LP_CH_GOBO_WHEEL_ROT:
                RoueGobos rgg = g.GetComponent<RoueGobos>();
                if (rgg == null)
                {
                    rgg = g.GetComponent<RoueGobos>();
                }
                break;
            case lpChannelType.LP_CH_IRIS:
                g.AddComponent<Iris>();
                break;

            case lpChannelType.LP_CH_ZOOM:
                g.AddComponent<Zoom>();
                break;

            case lpChannelType.LP_CH_SHUTTER:
                g.AddComponent<Shutter>();
                break;

            case lpChannelType.LP_CH_FOCUS:
                break;

            case lpChannelType.LP_CH_FROST:
                break;

            case lpChannelType.LP_CH_SPEED:
                g.AddComponent<Vitesse>();
                break;

            case lpChannelType.LP_CH_PRISM:
                g.AddComponent<Prisme>();
                break;

            case lpChannelType.LP_CH_PRISM_ROT:
                g.AddComponent<RotationPrisme>();
                break;
            case lpChannelType.LP_CH_PRISM_INDEX:
                break;

            case lpChannelType.LP_CH_LAMP:
                break;

            case lpChannelType.LP_CH_FILTER:
                break;
            case lpChannelType.LP_CH_SMOKE:
                break;

            case lpChannelType.LP_CH_RED:
                g.AddComponent<Trichromie>();
                break;

            case lpChannelType.LP_CH_GREEN:
                g.AddComponent<Trichromie>();
                break;

            case lpChannelType.LP_CH_BLUE:
                g.AddComponent<Trichromie>();
                break;
            case lpChannelType.LP_CH_CYAN:
                g.AddComponent<Trichromie>();
                break;
            case lpChannelType.LP_CH_MAGENTA:
                g.AddComponent<Trichromie>();
                break;
            case lpChannelType.LP_CH_YELLOW:
                g.AddComponent<Trichromie>();
                break;
            case lpChannelType.LP_CH_WHITE:
                g.AddComponent<Trichromie>();
                break;

            case lpChannelType.LP_CH_COLOR_DIMMER:
                g.AddComponent<Dimmer>();
                break;

            case lpChannelType.LP_CH_MACRO:
                break;
            case lpChannelType.LP_CH_CONTROL:
                break;
            case lpChannelType.LP_CH_ROLLER_X:
                break;
            case lpChannelType.LP_CH_ROLLER_Y:
                break;
            default:
                break;
        }
    }


    public void AfficherCacherProjecteurs()
    {

        int nb = listeProjecteur.Count;
        // An empty list returns and leaves lastCoef unchanged.
        if (nb == 0)
        {
            return;
        }
        float coef = sliderPourcent.value;
        // Only the difference from the last call is toggled, in list order. With 10 projectors and
        // the slider going from 1.0 to 0.35, 3 stay visible and indexes 3 to 9 are hidden.
        int nbVisibles = (int)(nb * coef);
        int nbVisiblesAvant = (int)(nb * lastCoef);

        if (coef < lastCoef)
        {
            for (int i = nbVisibles; i < nbVisiblesAvant; i++)
            {
                listeProjecteur[i].gameObject.SetActive(false);
            }
            lastCoef = coef;
        }
        if (coef > lastCoef)
        {
            for (int i = nbVisiblesAvant; i < nbVisibles; i++)
            {
                listeProjecteur[i].gameObject.SetActive(true);
            }

            lastCoef = coef;
        }

    }

    public Sprite getImageProjecteur(string nomImage)
    {
        // Fixed indexes into listeImageProjecteur, which must hold at least 26 sprites; models
        // without an entry get index 1.
        switch (nomImage)
        {

            case "LED/LED1.png":
            case "System/3D/LED/LED1.png":
                return listeImageProjecteur[1];
            case "LED/LED2.png":
            case "System/3D/LED/LED2.png":
                return listeImageProjecteur[2];
            case "LED/LED3.png":
            case "System/3D/LED/LED3.png":
                return listeImageProjecteur[3];
            case "LED/LED4.png":
            case "System/3D/LED/LED4.png":
                return listeImageProjecteur[4];
            case "LED/LED5.png":
            case "System/3D/LED/LED5.png":
                return listeImageProjecteur[5];
            case "LED/LED6.png":
            case "System/3D/LED/LED6.png":
                return listeImageProjecteur[6];
            case "LED/LED7.png":
            case "System/3D/LED/LED7.png":
                return listeImageProjecteur[7];
            case "LED/LED8.png":
            case "System/3D/LED/LED8.png":
                return listeImageProjecteur[8];
            case "LED/LED9.png":
            case "System/3D/LED/LED9.png":
                return listeImageProjecteur[9];
            case "LED/LED10.png":
            case "System/3D/LED/LED10.png":
                return listeImageProjecteur[24];
            case "LED/LED11.png":
            case "System/3D/LED/LED11.png":
                return listeImageProjecteur[23];


            case "MH/MH1.png":
            case "System/3D/MH/MH1.png":
                return listeImageProjecteur[10];
            case "MH/MH2.png":
            case "System/3D/MH/MH2.png":
                return listeImageProjecteur[11];
            case "MH/MH3.png":
            case "System/3D/MH/MH3.png":
                return listeImageProjecteur[12];
            case "MH/MH4.png":
            case "System/3D/MH/MH4.png":
                return listeImageProjecteur[13];
            case "MH/MH5.png":
            case "System/3D/MH/MH5.png":
                return listeImageProjecteur[14];
            case "MH/MH6.png":
            case "System/3D/MH/MH6.png":
                return listeImageProjecteur[21];
            case "MH/MH7.png":
            case "System/3D/MH/MH7.png":
                return listeImageProjecteur[22];

            case "OTHER/OTHER1.png":
            case "System/3D/OTHER/OTHER1.png":
                return listeImageProjecteur[15];
            case "OTHER/OTHER2.png":
            case "System/3D/OTHER/OTHER2.png":
                return listeImageProjecteur[16];
            case "OTHER/OTHER3.png":
            case "System/3D/OTHER/OTHER3.png":
                return listeImageProjecteur[17];

            case "SCAN/SCAN1.png":
            case "System/3D/SCAN/SCAN1.png":
                return listeImageProjecteur[18];
            case "TRAD/TRAD1.png":
            case "System/3D/TRAD/TRAD1.png":
                return listeImageProjecteur[19];
            case "TRAD/TRAD2.png":
            case "System/3D/TRAD/TRAD2.png":
                return listeImageProjecteur[20];
            case "TRAD/TRAD3.png":
            case "System/3D/TRAD/TRAD3.png":
                return listeImageProjecteur[25];

            case "LASER/LASER1.png":
            case "System/3D/LASER/LASER1.png":
                return listeImageProjecteur[0];
            default:
                return listeImageProjecteur[1];

        }
    }

    public void ModifierIntensiteOmbre(float val)
    {
        foreach (Projecteur proj in listeProjecteur)
        {
            proj.ModifierIntensiteOmbre(val);
        }
    }
    public void InitIntensiteGlobal(float val)
    {
        // A fraction shown in percent, so 0.5 sets the slider to 50.
        fogIntensity.value = val * 100.0f;
    }

    public void InitIntensiteGlobal(float iWash, float iSpot, float iLed, float iLaser)
    {
        TextureManager.coefGlobalIntensityWash = iWash;
        TextureManager.coefGlobalIntensitySpot = iSpot;
        TextureManager.coefGlobalIntensityLed = iLed;
        TextureManager.coefGlobalIntensityLaser = iLaser;

        foreach (Projecteur proj in listeProjecteur)
        {
            // 1 to 4 stand for spot, wash, LED and laser, as in the ModifierIntensite methods
            // below.
            proj.ModifierIntensite(1);
            proj.ModifierIntensite(2);
            proj.ModifierIntensite(3);
            proj.ModifierIntensite(4);
        }
    }

    public void InitLongGlobal(float iWash, float iSpot, float iLed, float iLaser)
    {
        // Values are stored as given. The LED value is multiplied by 1000 for SetSizeGlow, the
        // reverse of SetLongFaisceauLed: a stored 0.5 means size 500.
        TextureManager.coefGlobalLongWash = iWash;
        TextureManager.coefGlobalLongSpot = iSpot;
        TextureManager.coefGlobalLongLed = iLed;
        TextureManager.coefGlobalLongLaser = iLaser;

        foreach (Projecteur proj in listeProjecteur)
        {
            if (proj.typeproj == Projecteur.TypeProjecteur._Beam)
            {

                proj.SetLongueurFaiceau(iSpot);
            }

            if (proj.typeproj == Projecteur.TypeProjecteur._Wash || proj.typeproj == Projecteur.TypeProjecteur._MultiBeam)
            {
                proj.SetLongueurFaiceau(iWash);

            }

            if (proj.laserRenderer != null)
            {
                proj.laserRenderer.SetDistance(iLaser);
            }

            if (proj.typeproj == Projecteur.TypeProjecteur._Glow)
            {
                proj.SetSizeGlow(iLed * 1000.0f);
            }

        }
    }


    public void ModifierIntensiteGlobal(float val)
    {
        // Sliders give percent, so 75 becomes 0.75.
        TextureManager.coefGlobalIntensity = val / 100.0f;
        foreach (Projecteur proj in listeProjecteur)
        {
            proj.modifierIntensite();
        }
    }

    public void ModifierIntensiteSpot(float val)
    {
        TextureManager.coefGlobalIntensitySpot = val / 100.0f;
        foreach (Projecteur proj in listeProjecteur)
        {
            proj.ModifierIntensite(1);
        }
    }
    public void ModifierIntensiteWash(float val)
    {
        TextureManager.coefGlobalIntensityWash = val / 100.0f;
        foreach (Projecteur proj in listeProjecteur)
        {
            proj.ModifierIntensite(2);
        }
    }
    public void ModifierIntensiteLed(float val)
    {
        TextureManager.coefGlobalIntensityLed = val / 100.0f;
        foreach (Projecteur proj in listeProjecteur)
        {
            proj.ModifierIntensite(3);
        }
    }

    public void ModifierIntensiteLaser(float val)
    {
        TextureManager.coefGlobalIntensityLaser = val / 100.0f;
        foreach (Projecteur proj in listeProjecteur)
        {
            proj.ModifierIntensite(4);
        }
    }

    public void SetLongFaisceauSpot(float val)
    {
        TextureManager.coefGlobalLongSpot = val;
        foreach (Projecteur proj in listeProjecteur)
        {
            // Spot length applies only to beam projectors.
            if (proj.typeproj == Projecteur.TypeProjecteur._Beam)
            {
                proj.SetLongueurFaiceau(val);
            }
        }
    }
    public void SetLongFaisceauWash(float val)
    {
        TextureManager.coefGlobalLongWash = val;
        foreach (Projecteur proj in listeProjecteur)
        {
            // Wash length covers both wash and multi-beam projectors.
            if (proj.typeproj == Projecteur.TypeProjecteur._Wash || proj.typeproj == Projecteur.TypeProjecteur._MultiBeam)
            {
                proj.SetLongueurFaiceau(val);
            }
        }
    }

    public void SetLongFaisceauLaser(float val)
    {
        TextureManager.coefGlobalLongLaser = val;
        foreach (Projecteur proj in listeProjecteur)
        {

            if (proj.laserRenderer != null)
            {
                proj.laserRenderer.SetDistance(val);
            }

        }
    }
    public void SetLongFaisceauLed(float val)
    {
        // Stored divided by 1000, while SetSizeGlow gets the slider value: 500 is stored as 0.5.
        TextureManager.coefGlobalLongLed = val / 1000.0f;
        foreach (Projecteur proj in listeProjecteur)
        {
            if (proj.typeproj == Projecteur.TypeProjecteur._Glow)
            {
                proj.SetSizeGlow(val);
            }
        }
    }
}

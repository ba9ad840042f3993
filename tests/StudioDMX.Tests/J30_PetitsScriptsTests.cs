/*
 * Exercises the small scene scripts. Each test builds the startup scene with Scene.Construire,
 * attaches a script to a fresh object, advances frames with Host.Frame or Host.Frames, and asserts
 * on the components, meshes, textures or log lines the script leaves behind. Three helpers are
 * shared: Ajouter creates and parents the object under "Canvas", Journal collects the log messages
 * emitted after it is called, and Unie makes a flat-colour texture. The helpers need the scene to
 * exist, so every test builds it first; the Ilda test first changes the current directory.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Les petits scripts poses dans les scenes : ajoutes a un objet de la scene du demarrage, comme Unity les charge.
// Sans effet observable, donc sans test : ShowFps, VerrouManager, ColorPickerTester, SpawnExplosions,
// rotatingSprite, ImportManager (corps vides), Anim (donnees seules), laser (Debug.DrawLine seulement).
// ModeDemo est teste par J28.
public class J30_PetitsScriptsTests
{
    /// <summary>
    /// Creates the object with the extra component types already on it, so T finds them when it is
    /// added (for example RectTransform and Image for the drag and drop test). It then parents the
    /// object under "Canvas" and adds T last. GameObject.Find returns null without a built scene,
    /// and .transform would then throw. Passing false to SetParent keeps the local coordinates as
    /// they are rather than the world ones.
    /// </summary>
    static T Ajouter<T>(string nom, params System.Type[] types) where T : Component
    {
        GameObject g = new GameObject(nom, types);
        g.transform.SetParent(GameObject.Find("Canvas").transform, false);
        return g.AddComponent<T>();
    }

    /// <summary>
    /// Only messages logged after this call reach the list, so tests call it just before the step
    /// whose output they check. Exceptions get the "Exception " prefix so a test can reject them
    /// with StartsWith while other messages keep their raw text.
    /// </summary>
    static List<string> Journal()
    {
        List<string> lignes = new List<string>();
        Application.logMessageReceived += (texte, pile, type) => lignes.Add(type == LogType.Exception ? "Exception " + texte : texte);
        return lignes;
    }

    /// <summary>
    /// All taille×taille pixels are c, 64 with the default 8, and Apply uploads them. GetPixel or
    /// GetPixelBilinear then return c at any coordinate, and the tests rely on that.
    /// </summary>
    static Texture2D Unie(Color c, int taille = 8)
    {
        Texture2D t = new Texture2D(taille, taille, TextureFormat.ARGB32, false);
        t.SetPixels(Enumerable.Repeat(c, taille * taille).ToArray());
        t.Apply();
        return t;
    }

    [Fact]
    public void ExportAnimationCurveEcritLaCourbeEnCodeDansLaConsole()
    {
        Scene.Construire();
        List<string> journal = Journal();
        ExportAnimationCurve export = Ajouter<ExportAnimationCurve>("courbe");
        export.exportCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 2));
        Host.Frame();
        // The script logs a header line and then the code line. Searching for the header and
        // reading the message after it ignores any unrelated logs before them. The expected text
        // includes the f suffixes and a trailing space.
        int i = journal.IndexOf("AnimationCurve:");
        Assert.Equal("new AnimationCurve( new Keyframe(0f, 0f), new Keyframe(1f, 2f) ) ", journal[i + 1]);
    }

    [Fact]
    public void TooltipAfficheLeTexteTraduitApres04sPuisSeCache()
    {
        Scene.Construire();
        GameObject panneau = ConfigManager.gaoTooltipSt;
        Tooltip tip = Ajouter<Tooltip>("bouton");
        tip.texte = "modeFull";
        tip.transform.position = new Vector3(100, 200, 0);
        // One frame lets the new component run its start-up before the pointer events are sent to
        // it.
        Host.Frame();
        PointerEventData data = new PointerEventData(null);
        ExecuteEvents.Execute(tip.gameObject, data, ExecuteEvents.pointerEnterHandler);
        // The translated text is already in place on pointer enter, before any frame has run.
        Assert.Equal("Mode complet", panneau.GetComponentInChildren<Text>().text);
        Host.Frames(20);
        // After 20 frames the panel has not yet moved to the tooltip spot. After 30 frames it sits
        // at (120,170,0), which is the button's (100,200) shifted by +20 in x and -30 in y.
        Assert.NotEqual(new Vector3(120, 170, 0), panneau.transform.position);
        Host.Frames(10);
        Assert.True(panneau.activeSelf);
        Assert.Equal(new Vector3(120, 170, 0), panneau.transform.position);
        // After 92 frames in all, the panel has hidden itself.
        Host.Frames(62);
        Assert.False(panneau.activeSelf);
        // la souris sort avant la fin : cache aussitot, et ne revient pas
        ExecuteEvents.Execute(tip.gameObject, data, ExecuteEvents.pointerEnterHandler);
        Host.Frames(30);
        ExecuteEvents.Execute(tip.gameObject, data, ExecuteEvents.pointerExitHandler);
        Assert.False(panneau.activeSelf);
        Host.Frames(90);
        Assert.False(panneau.activeSelf);
    }

    [Fact]
    public void UneCouleurGlisseeSurUneImageLaColore()
    {
        Scene.Construire();
        Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        DragColor source = Ajouter<DragColor>("rouge", typeof(RectTransform), typeof(Image));
        source.GetComponent<Image>().color = Color.red;
        source.canvas = canvas;
        DropColor cible = Ajouter<DropColor>("cible", typeof(RectTransform), typeof(Image));
        cible.containerImage = cible.GetComponent<Image>();
        cible.containerImage.color = Color.white;
        cible.highlightColor = Color.yellow;
        // AddComponent already ran OnEnable before containerImage and highlightColor were
        // assigned. Calling it again lets the target pick them up.
        cible.OnEnable();
        PointerEventData data = new PointerEventData(null) { pointerDrag = source.gameObject, pointerEnter = canvas.gameObject, position = new Vector2(10, 10), delta = new Vector2(5, 0) };

        // Begin drag creates the icon. It ignores raycasts, is parented to the canvas and is sized
        // 24×24.
        ExecuteEvents.Execute(source.gameObject, data, ExecuteEvents.beginDragHandler);
        GameObject icone = source.m_DraggingIcon;
        Assert.NotNull(icone.GetComponent<IgnoreRaycast>());
        Assert.Same(canvas.transform, icone.transform.parent);
        Assert.Equal(new Vector2(24, 24), source.mRectTransform.sizeDelta);
        ExecuteEvents.Execute(source.gameObject, data, ExecuteEvents.dragHandler);
        // la souris passe sur une zone sans interface : l'icone suit toujours, sur le plan du canvas
        Vector3 posCanvas = source.mRectTransform.position;
        // The journal starts here so that Assert.Empty covers only the drag with pointerEnter
        // null, which must log nothing, not even an exception.
        List<string> journal = Journal();
        data.pointerEnter = null;
        ExecuteEvents.Execute(source.gameObject, data, ExecuteEvents.dragHandler);
        Assert.Empty(journal);
        Assert.Equal(posCanvas, source.mRectTransform.position);
        data.pointerEnter = canvas.gameObject;
        // Hovering the target tints it with highlightColor. Dropping then gives it the source's
        // red, and that colour is still there after pointer exit.
        ExecuteEvents.Execute(cible.gameObject, data, ExecuteEvents.pointerEnterHandler);
        Assert.Equal(Color.yellow, cible.containerImage.color);
        ExecuteEvents.Execute(cible.gameObject, data, ExecuteEvents.dropHandler);
        ExecuteEvents.Execute(cible.gameObject, data, ExecuteEvents.pointerExitHandler);
        ExecuteEvents.Execute(source.gameObject, data, ExecuteEvents.endDragHandler);
        // Destroy only takes effect at the end of the frame. The check uses Unity's overloaded ==,
        // which reports a destroyed object as null; a plain Assert.Null would not.
        Host.Frame();
        Assert.Equal(Color.red, cible.containerImage.color);
        Assert.True(icone == null);
    }

    [Fact]
    public void ViewSkeletonListeLaRacineEtSesOs()
    {
        Scene.Construire();
        ViewSkeleton vue = Ajouter<ViewSkeleton>("squelette");
        vue.rootNode = new GameObject("racine").transform;
        new GameObject("os").transform.SetParent(vue.rootNode);
        vue.PopulateChildren();
        // The root comes first in the list, followed by its child.
        Assert.Equal(new[] { "racine", "os" }, vue.childNodes.Select(t => t.name));
    }

    [Fact]
    public void SkinnedMeshCombinerFusionneLesMaillagesOsEtTextures()
    {
        Scene.Construire();
        SkinnedMeshCombiner racine = Ajouter<SkinnedMeshCombiner>("personnage");
        // Moving and turning the root by 90° about y checks that the merged bind poses account for
        // the root's transform.
        racine.transform.position = new Vector3(5, 1, 0);
        racine.transform.rotation = Quaternion.Euler(0, 90, 0);
        // la partie du milieu n'a pas de texture
        Color?[] couleurs = { Color.red, null, Color.blue };
        for (int i = 0; i < 3; i++)
        {
            GameObject partie = new GameObject("partie" + i);
            partie.transform.SetParent(racine.transform, false);
            SkinnedMeshRenderer smr = partie.AddComponent<SkinnedMeshRenderer>();
            smr.sharedMesh = Mesh.Primitive(PrimitiveType.Quad);
            // The quad has 4 vertices, all weighted fully to the part's only bone, index 0.
            smr.sharedMesh.boneWeights = Enumerable.Repeat(new BoneWeight { boneIndex0 = 0, weight0 = 1 }, 4).ToArray();
            smr.bones = new[] { new GameObject("os" + i).transform };
            smr.bones[0].position = new Vector3(i, 2, 0);
            smr.material = new Material(Shader.Find("Diffuse")) { mainTexture = couleurs[i].HasValue ? Unie(couleurs[i].Value) : null };
        }
        // Each part keeps the default local transform under the root, so every part's vertex 0
        // lies at this same world point.
        Vector3 coin = racine.transform.TransformPoint(Mesh.Primitive(PrimitiveType.Quad).vertices[0]);
        Host.Frame();
        SkinnedMeshRenderer fusion = racine.GetComponent<SkinnedMeshRenderer>();
        // No other active renderer may remain under the root. Twelve vertices means 3 parts × 4.
        // Each part's local bone 0 is remapped to i, the position of its bone in the merged list.
        Assert.Equal(0, racine.GetComponentsInChildren<SkinnedMeshRenderer>().Count(s => s != fusion));
        Assert.Equal(12, fusion.sharedMesh.vertexCount);
        Assert.Equal(new[] { "os0", "os1", "os2" }, fusion.bones.Select(t => t.name));
        Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2 }, fusion.sharedMesh.boneWeights.Select(b => b.boneIndex0));
        // chaque os, a sa pose de liaison, retrouve le coin de sa partie la ou il etait
        for (int i = 0; i < 3; i++)
        {
            // The bind pose takes the vertex into bone space, and the bone's matrix takes it back
            // to world. The result must land on the original corner within 1e-4.
            Vector3 lie = fusion.bones[i].localToWorldMatrix.MultiplyPoint(fusion.sharedMesh.bindposes[i].MultiplyPoint(fusion.sharedMesh.vertices[4 * i]));
            Assert.True((lie - coin).magnitude < 1e-4f);
        }
        // les uv des parties tombent dans des zones distinctes de l'atlas, blanche pour celle sans texture
        Texture2D atlas = (Texture2D)fusion.sharedMaterial.mainTexture;
        Vector2[] uv = fusion.sharedMesh.uv;
        for (int i = 0; i < 3; i++)
        {
            // The average of a part's 4 uvs is the centre of its atlas region. Sampling there
            // gives red, white (the part without a texture) and blue.
            Assert.Equal(couleurs[i] ?? Color.white, atlas.GetPixelBilinear(uv.Skip(4 * i).Take(4).Average(u => u.x), uv.Skip(4 * i).Take(4).Average(u => u.y)));
        }
    }

    [Fact]
    public void SelectiveBlurEffectRendDansUnTamponALaTailleDeLEcran()
    {
        Scene.Construire();
        SelectiveBlurEffect flou = Ajouter<SelectiveBlurEffect>("cameraFlou", typeof(Camera));
        flou.postProcessMaterial = new Material(Shader.Find("Blur"));
        Host.Frames(2);
        // After two frames the camera is disabled and renders into a screen-sized target. The
        // shader receives the same width and height.
        Assert.False(flou.cam.enabled);
        Assert.Equal(Screen.width, flou.cam.targetTexture.width);
        Assert.Equal(Screen.height, flou.cam.targetTexture.height);
        Assert.Equal(Screen.width, flou.postProcessMaterial.GetFloat("_ScreenWidth"));
        Assert.Equal(Screen.height, flou.postProcessMaterial.GetFloat("_ScreenHeight"));
    }

    [Fact]
    public void TextureRGBDonneAChaqueLumiereLeCanalDeSaCouleurDuMelangeDesGobos()
    {
        Scene.Construire();
        textureRGB rgb = Ajouter<textureRGB>("rgb");
        Light[] lumieres = new Light[3];
        for (int i = 0; i < 3; i++)
        {
            lumieres[i] = new GameObject("lumiere" + i).AddComponent<Light>();
        }
        rgb.lightRouge = lumieres[0];
        rgb.lightVert = lumieres[1];
        rgb.lightBleu = lumieres[2];
        rgb.tailleImage = 8;
        rgb.lightCouleur = new Color(1, 0.5f, 1, 1);
        // Each channel of the two gobos is multiplied: (1,0.5,0.25)×(1,1,0.5) gives (1,0.5,0.125).
        // The red, green and blue lights take r, g and b as cookie alpha. tailleImage matches
        // Unie's default 8.
        rgb.gobos1Tex = Unie(new Color(1, 0.5f, 0.25f, 1));
        rgb.gobos2Tex = Unie(new Color(1, 1, 0.5f, 1));
        Host.Frame();
        float[] alphas = { 1f, 0.5f, 0.125f };
        for (int i = 0; i < 3; i++)
        {
            // The 0.01 tolerance absorbs 8-bit storage: 0.125×255 = 31.875, stored as 32, reads
            // back as about 0.1255.
            Assert.Equal(alphas[i], ((Texture2D)lumieres[i].cookie).GetPixel(3, 3).a, 0.01f);
        }
        // The green light's colour is lightCouleur as given.
        Assert.Equal(new Color(1, 0.5f, 1, 1), lumieres[1].color);
        // un seul gobo : les lumieres prennent ses canaux
        rgb = Ajouter<textureRGB>("rgb1");
        rgb.lightRouge = lumieres[0];
        rgb.lightVert = lumieres[1];
        rgb.lightBleu = lumieres[2];
        rgb.tailleImage = 8;
        rgb.gobos1Tex = Unie(new Color(1, 0.5f, 0.25f, 1));
        Host.Frame();
        alphas = new[] { 1f, 0.5f, 0.25f };
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(alphas[i], ((Texture2D)lumieres[i].cookie).GetPixel(3, 3).a, 0.01f);
        }
    }

    static Projecteur Appareil()
    {
        // The prefab at index 3 must carry a Projecteur, or GetComponent returns null.
        return Object.Instantiate(Scene.Manager<PatchManager>().tabPrefab[3]).GetComponent<Projecteur>();
    }

    static PresetData Preset(lpPresetType type, int min, int max)
    {
        // Each preset lives on its own object, with its type and its DMX range from min to max.
        PresetData p = new GameObject("preset").AddComponent<PresetData>();
        p.type = type;
        p.valeurMin = min;
        p.valeurMax = max;
        return p;
    }

    [Fact]
    public void RGBTextureColoreLesFaisceauxDeSaTextureDynamique()
    {
        Scene.Construire();
        Projecteur proj = Appareil();
        // The projector gets a frame before RGBTexture is added, and RGBTexture gets one more
        // before its effects are checked.
        Host.Frame();
        RGBTexture rgb = proj.gameObject.AddComponent<RGBTexture>();
        rgb.texture = Unie(Color.white);
        Host.Frame();
        Assert.Same(rgb.texture, proj.ListeProj[0].material.GetTexture("_ShadowTex"));
        Assert.Contains(proj.listeMatVolumetric, m => m.name == "volumetricMatTmp");
        Assert.Equal(6, rgb.texColor.width);
        // Level 255 on a 0–255 range gives r = 1 on every pixel of the 6-pixel colour texture.
        rgb.Modifier(Preset(lpPresetType.LP_PR_RED, 0, 255), 255);
        Assert.All(rgb.texColor.GetPixels(), c => Assert.Equal(1f, c.r));
        // le vert s'ajoute au rouge deja pose, sur la texture et sur la couleur du materiau
        rgb.Modifier(Preset(lpPresetType.LP_PR_GREEN, 0, 255), 51);
        Color matiere = proj.ListeProj[0].material.GetColor("_Color");
        foreach (Color c in rgb.texColor.GetPixels().Concat(new[] { matiere }))
        {
            Assert.Equal(1f, c.r);
            Assert.Equal(0.2f, c.g, 3);
        }
        // With the list {2}, only pixel 2 gets blue at 0.2. Pixel 3 keeps its previous blue, and
        // pixel 2 keeps its red.
        rgb.Modifier(Preset(lpPresetType.LP_PR_BLUE, 0, 255), 51, new List<int> { 2 });
        Assert.Equal(0.2f, rgb.texColor.GetPixel(2, 0).b, 3);
        Assert.Equal(1f, rgb.texColor.GetPixel(2, 0).r);
        Assert.NotEqual(0.2f, rgb.texColor.GetPixel(3, 0).b, 3);
    }

    [Fact]
    public void RoueGobos2ChoisitTourneEtFaitDefilerSesGobos()
    {
        Scene.Construire();
        Projecteur proj = Appareil();
        RoueGobos2 roue = proj.gameObject.AddComponent<RoueGobos2>();
        foreach (string nom in new[] { "Gobo01", "Gobo02", "Gobo03" })
        {
            Texture2D t = Unie(Color.white);
            t.name = nom;
            roue.listeGobos.Add(t);
        }
        Host.Frame();
        PresetData gobo = Preset(lpPresetType.LP_PR_GOBO, 0, 255);
        gobo.icone = "System/Gobos/Gobo02.png";
        // The expected texture is the one whose name matches the icon's file name: Gobo02, at
        // index 1.
        roue.Modifier(gobo, 10);
        Assert.Same(roue.listeGobos[1], roue.effetForLight.gobo2);

        // fonction 1 : la roue tourne, a ParamMax/10 tours par seconde au niveau maximal
        gobo.nFunction = 1;
        gobo.ParamMax = 10;
        // ParamMax 10 at level 255 gives 1 turn per second. The assert of 2π after 60 frames
        // implies that 60 frames make one second here.
        roue.Modifier(gobo, 255);
        Host.Frames(60);
        Assert.Equal(2 * Mathf.PI, roue.effetForLight.angle2, 2);

        // defilement : un gobo de plus chaque fois que le temps depasse la vitesse (0,5 s au niveau 25)
        PresetData defil = Preset(lpPresetType.LP_PR_GOBO_WHEEL_ROT, 0, 255);
        roue.Modifier(defil, 25);
        // At level 25 the step is 0.5 s, about 30 frames. After 32 frames the gobo moves from
        // index 1 to 2, and after 31 more it wraps to 0.
        Host.Frames(32);
        Assert.Same(roue.listeGobos[2], roue.effetForLight.gobo2);
        Host.Frames(31);
        Assert.Same(roue.listeGobos[0], roue.effetForLight.gobo2);

        // indexation : le demi-tour au milieu de la plage, et non compte depuis zero
        PresetData index = Preset(lpPresetType.LP_PR_GOBO, 55, 255);
        index.nFunction = 2;
        // 155 is the middle of 55–255, (55+255)/2, so the angle is π. Counting from zero would
        // give 155/255×2π ≈ 3.82 instead.
        roue.Modifier(index, 155);
        Assert.Equal(Mathf.PI, roue.effetForLight.angle2, 3);
    }

    [Fact]
    public void Line3dConstruitLeRubanDeSesPoints()
    {
        Scene.Construire();
        Line3d ligne = Ajouter<Line3d>("ligne", typeof(MeshFilter), typeof(MeshRenderer));
        Host.Frame();
        Mesh mesh = ligne.GetComponent<MeshFilter>().mesh;
        // Twelve vertices, two per point, mean 6 points. The 5 segments make 10 triangles, so 30
        // indices.
        Assert.Equal(12, mesh.vertexCount);
        Assert.Equal(30, mesh.triangles.Length);
        // les deux bords du ruban autour du premier point : largeur 0,1 vue du segment suivant
        float largeur = 0.1f * Vector3.Cross(Vector3.up, new Vector3(-5, -5, 10).normalized).magnitude;
        Assert.Equal(largeur, Vector3.Distance(mesh.vertices[0], mesh.vertices[1]), 3);
        Assert.True(mesh.vertices[0].y > 0 && mesh.vertices[0].y < 0.02f);
    }

    [Fact]
    public void IldaManagerListeLesFichiersDuDossierIlda()
    {
        // A unique temporary folder keeps runs apart. The manager is expected to read the "fichier
        // ilda" subfolder of the current directory, so the directory is switched before the scene
        // is built.
        string dossier = Path.Combine(Path.GetTempPath(), "ilda-" + System.Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(dossier, "fichier ilda"));
        File.WriteAllText(Path.Combine(dossier, "fichier ilda", "spirale.ild"), "");
        string courant = Directory.GetCurrentDirectory();
        try
        {
            Directory.SetCurrentDirectory(dossier);
            Scene.Construire();
            List<string> journal = Journal();
            IldaManager ilda = Ajouter<IldaManager>("ilda");
            Host.Frame();
            Assert.Single(ilda.lesFichier);
            // The logged name drops the .ild extension.
            Assert.Contains("fichier : spirale", journal);
        }
        finally
        {
            // The old current directory is restored first, so the folder is no longer in use when
            // it is deleted with its contents.
            Directory.SetCurrentDirectory(courant);
            Directory.Delete(dossier, true);
        }
    }

    [Fact]
    public void PreviewManagerCentreTourneEtImporteLObjet()
    {
        Scene.Construire();
        PreviewManager apercu = Ajouter<PreviewManager>("apercu");
        Host.Frame();
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.localScale = new Vector3(2, 1, 1);
        // Shifting the vertices up by 1 puts the cube's own mesh at y 0.5 to 1.5.
        // RecalculateBounds then updates the bounds to match.
        cube.GetComponent<MeshFilter>().sharedMesh.vertices = cube.GetComponent<MeshFilter>().sharedMesh.vertices.Select(v => v + Vector3.up).ToArray();
        cube.GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();
        // un enfant decale, tourne et allonge : de x = 1,5 a 4,5 dans le repere du cube
        Transform enfant = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
        enfant.SetParent(cube.transform, false);
        enfant.localPosition = new Vector3(3, 0, 0);
        enfant.localRotation = Quaternion.Euler(0, 90, 0);
        enfant.localScale = new Vector3(1, 1, 3);
        apercu.chargerObjet(cube);
        // CreatePrimitive already added one BoxCollider, so the collider that chargerObjet added
        // is the last one.
        BoxCollider boite = cube.GetComponents<BoxCollider>().Last();
        // In cube space, x spans -0.5 to 4.5 (size 5, centre 2) and y spans -0.5 to 1.5 (size 2,
        // centre 0.5). The cube is placed at -(2×2, 0.5, 0) = (-4,-0.5,0), which puts the box
        // centre at the origin.
        Assert.True((boite.size - new Vector3(5, 2, 1)).magnitude < 1e-4f);
        Assert.True((boite.center - new Vector3(2, 0.5f, 0)).magnitude < 1e-4f);
        Assert.True((cube.transform.position - new Vector3(-4, -0.5f, 0)).magnitude < 1e-4f);
        Host.Frames(10);
        // The rotation after 10 frames is 10×vitesse/60 degrees, so vitesse is in degrees per
        // second at 60 frames a second.
        Assert.Equal(10 * apercu.vitesse / 60f, cube.transform.eulerAngles.y, 3);
        // Importing moves the object under "LesObjets" and resets its position and rotation.
        apercu.importer();
        Assert.Same(GameObject.Find("LesObjets").transform, cube.transform.parent);
        Assert.Equal(Vector3.zero, cube.transform.position);
        Assert.Equal(Quaternion.identity, cube.transform.rotation);
    }

    [Fact]
    public void TextureWindow2OuvreLeDialogueSurLesImagesEtVideos()
    {
        Scene.Construire();
        TextureWindow2 fenetre = Ajouter<TextureWindow2>("textures");
        GameObject dialogue = Scene.Manager<SceneManager>().panelCharger;
        fenetre.gaoOpenFileDialog = dialogue.GetComponent<OpenFileDialog2>();
        // The journal starts just before the call so the check sees any exception that
        // ImporterTexture throws.
        List<string> journal = Journal();
        fenetre.ImporterTexture();
        Assert.DoesNotContain(journal, l => l.StartsWith("Exception"));
        Assert.True(dialogue.activeSelf);
        // The dialog opens in texture mode with 13 accepted extensions.
        Assert.Equal(13, fenetre.gaoOpenFileDialog.listeExtension.Count);
        Assert.Equal(OpenFileDialog2.TypeFenetre._Texture, fenetre.gaoOpenFileDialog.typeWindow);
    }
}

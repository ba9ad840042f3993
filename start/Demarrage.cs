// La scene principale, construite comme Unity la charge : les objets que le code cherche par nom ou
// par tag, leurs composants, les references de l'inspecteur, les prefabs et le CSV des langues.
// Les tests construisent la meme scene et avancent les frames eux-memes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Demarrage
{
    /// <summary>
    /// Maps each component type to one instance. Objet overwrites the entry, so the last object
    /// built with a type wins, while Remplacant only fills an empty entry. Creer hands this
    /// instance out for non-engine types, so every field of that type points at the same component.
    /// </summary>
    static readonly Dictionary<Type, Component> uniques = new Dictionary<Type, Component>();
    /// <summary>
    /// Every GameObject built by Objet, keyed by name. A later object with the same name replaces
    /// the entry. Construire enqueues and wakes objects from here, and the Brancher steps look
    /// objects up in it by name.
    /// </summary>
    static readonly Dictionary<string, GameObject> nommes = new Dictionary<string, GameObject>();
    /// <summary>
    /// For each GameObject field name, the first placeholder created for it and the script type
    /// whose field asked for it. Creer checks this before building another placeholder with that
    /// name.
    /// </summary>
    static readonly Dictionary<string, KeyValuePair<Type, GameObject>> panneauxParNom = new Dictionary<string, KeyValuePair<Type, GameObject>>();
    /// <summary>
    /// Parent of every placeholder. It is set in Construire before any Remplir call, because
    /// Remplacant reparents under it.
    /// </summary>
    static GameObject canvas;

    // composants des panneaux que le code lit sur un champ GameObject
    static readonly Dictionary<string, Type[]> panneaux = new Dictionary<string, Type[]>
    {
        { "panelChoixSave", new[] { typeof(TypeConfirmation) } },
        { "panelCharger", new[] { typeof(OpenFileDialog2) } },
        { "panelSauvegarde", new[] { typeof(OpenFileDialog2) } },
        { "panelOptions", new[] { typeof(OngletManager) } },
        { "gColorPicker", new[] { typeof(HSVPicker) } },
        { "colorPicker", new[] { typeof(HSVPicker) } },
        { "panelTooltip", new Type[0] },
        { "fenetreDemo", new[] { typeof(ModeDemo) } },
    };

    // les contenus des listes des boites de dialogue et des fenetres, affiches avec elles
    static readonly string[] listes = { "gaoDossier", "gaoFichier", "gaoPanel", "gaoDossierParent", "gaoFichierParent", "parentForDisqueDur", "gaoParent", "gaoParentGroupe", "panelParent" };

    // types propres a chaque objet de la scene : jamais de remplacant partage
    static bool ParObjet(Type t)
    {
        // True for Effets and its subclasses and for the exact types listed. When it is true,
        // Creer returns null and the field stays empty rather than getting a shared placeholder.
        return typeof(Effets).IsAssignableFrom(t) || t == typeof(Projecteur) || t == typeof(GizmoSelect)
            || t == typeof(ChannelData) || t == typeof(PresetData) || t == typeof(GroupeManager)
            || t == typeof(MultiBeam) || t == typeof(MultibeamLyre) || t == typeof(SurfaceLed)
            || t == typeof(RotationXobjet) || t == typeof(LaserRenderer) || t == typeof(otherLights)
            || t == typeof(trussSelected) || t == typeof(TrussAuto) || t == typeof(TrussAttach)
            || t == typeof(WorldToUi) || t == typeof(effect) || t == typeof(ElementInfos)
            || t == typeof(StructLayer) || t == typeof(InfosProjecteur) || t == typeof(InfosCamera)
            || t == typeof(TransfoCam) || t == typeof(Cotation) || t == typeof(Commentaire)
            || t == typeof(OBJ) || t == typeof(DAE);
    }

    /// <summary>
    /// Builds the scene from scratch in this order: reset state, create folders, register prefabs,
    /// create the named objects inactive, wire the explicit references, fill every remaining field
    /// through the queue, run the three Brancher steps, then wake the roots. It returns the
    /// managers object, which is the last to be activated.
    /// </summary>
    public static GameObject Construire(string[] args)
    {
        // Clearing the static tables lets a second build start empty. Without this, Creer would
        // hand out components left over from the previous scene.
        Host.Reset();
        uniques.Clear();
        nommes.Clear();
        panneauxParNom.Clear();
        string dossier = AppDomain.CurrentDomain.BaseDirectory;
        Application.dataPath = Path.Combine(dossier, "Data");
        // CreateDirectory does nothing when the folder already exists, so repeated builds are
        // harmless.
        foreach (string d in new[] { "Data", "System/Objects3D", "Projects3D", "Media/Screenshots3D" })
        {
            Directory.CreateDirectory(Path.Combine(dossier, d));
        }

        // Must come before the filling loop, because Remplir asks Prefabs for lists and prefabs by
        // field name.
        Prefabs.Enregistrer();

        // All managers share one GameObject, so in uniques each listed type maps to a component on
        // this object.
        GameObject managers = Objet("Managers", null, typeof(GlobalManager), typeof(Identifiant),
            typeof(ConfigManager), typeof(ModeManager), typeof(SocketClient), typeof(ProfileManager),
            typeof(TextureManager), typeof(ObjectManager), typeof(LayerManager), typeof(TrussManager),
            typeof(PatchManager), typeof(SceneManager), typeof(LangueManager), typeof(ActionManager));
        managers.tag = "MANAGER";
        Objet("Environement", null, typeof(ReglageScene));
        Objet("Gizmo", null, typeof(Gizmo));
        // Kept in the static field before filling starts, because every placeholder is parented to
        // it.
        canvas = Objet("Canvas", null, typeof(Canvas));
        Objet("BackgroundSelection", canvas, typeof(panelSelection));
        Objet("ManagersTree", null, typeof(WindowManager));
        Objet("CanvasForAdresse", null, typeof(Canvas));
        GameObject canvasWorld = Objet("CanvasWorld", null, typeof(Canvas));
        Objet("Panel", canvasWorld, typeof(outilManager));
        Objet("LesObjets", null);
        GameObject camera = Objet("Main Camera", null, typeof(Camera), typeof(CameraManager), typeof(movePositionCam));
        camera.tag = "MainCamera";
        Objet("SplashScreen", canvas, typeof(SplashScreenManager));
        Objet("PanelPlacement", canvas, typeof(PlacementAuto));

        // The CSV is read relative to the base directory, and File.ReadAllText throws when the
        // file is not there.
        managers.GetComponent<LangueManager>().fichierCSV =
            new TextAsset(File.ReadAllText(Path.Combine(dossier, "data/Langue.csv")));
        managers.GetComponent<ObjectManager>().racineObjets = nommes["LesObjets"];
        managers.GetComponent<SceneManager>().gaoEnv = nommes["Environement"];
        managers.GetComponent<LangueManager>().canvasGao = canvas;
        nommes["SplashScreen"].GetComponent<SplashScreenManager>().splash = nommes["SplashScreen"];
        Parametres(managers.GetComponent<SocketClient>(), args);

        // les references de l'inspecteur : l'instance unique, sinon un remplacant vide du type du champ
        Queue<Component> aFaire = new Queue<Component>();
        // Only objects built by Objet are seeded here. Placeholders never enter nommes, so they
        // are reached only when Remplacant enqueues their components.
        foreach (GameObject g in new List<GameObject>(nommes.Values))
        {
            foreach (Component c in g.GetComponents<Component>())
            {
                aFaire.Enqueue(c);
            }
        }
        // The queue drains breadth-first. Each new placeholder component is enqueued and filled in
        // turn, so references nested several fields deep get filled too.
        while (aFaire.Count > 0)
        {
            Remplir(aFaire.Dequeue(), aFaire);
        }
        // le logo du plan de feu affiche au depart : celui par defaut
        LayerManager layers = managers.GetComponent<LayerManager>();
        // Relies on the filling loop having already supplied both imageLogo and defaultLogo.
        layers.imageLogo.texture = layers.defaultLogo.texture;
        // Runs after the generic fill, so these steps overwrite or extend placeholders that
        // already exist.
        BrancherOutils(managers);
        BrancherInterface();
        BrancherImport(managers);

        // Unity reveille la scene une fois tout branche
        foreach (GameObject g in new List<GameObject>(nommes.Values))
        {
            // Only root objects were left inactive by Objet. Children follow their root, and
            // managers is held back.
            if (g.transform.parent == null && g != managers)
            {
                g.SetActive(true);
            }
        }
        // Activated last, so its components wake after every other root is already active.
        managers.SetActive(true);
        return managers;
    }

    // hote et port du controleur DMX : --dmx hote:port
    static void Parametres(SocketClient client, string[] args)
    {
        // The bound i + 1 < args.Length guarantees a value after the flag, so a trailing --dmx is
        // ignored. If the flag appears several times, the last one wins.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--dmx")
            {
                // Example: "ctrl:7000" sets hote to "ctrl" and port to 7000. A bare "ctrl" sets
                // only the host and leaves port as it was.
                string[] hp = args[i + 1].Split(':');
                client.hote = hp[0];
                if (hp.Length > 1)
                {
                    client.port = int.Parse(hp[1]);
                }
            }
        }
    }

    /// <summary>
    /// A root object starts inactive, while a child joins its parent without changing its own
    /// active flag. Each component is recorded in uniques, overwriting any earlier instance of the
    /// same type.
    /// </summary>
    static GameObject Objet(string nom, GameObject parent, params Type[] composants)
    {
        GameObject g = new GameObject(nom, typeof(RectTransform));
        if (parent == null)
        {
            g.SetActive(false);
        }
        else
        {
            g.transform.SetParent(parent.transform, false);
        }
        foreach (Type t in composants)
        {
            uniques[t] = g.AddComponent(t);
        }
        nommes[nom] = g;
        return g;
    }

    // un panneau (champ GameObject) reste cache jusqu'a ce que le code l'affiche
    static GameObject Remplacant(string nom, Queue<Component> aFaire, bool actif, params Type[] composants)
    {
        GameObject g = new GameObject(nom, typeof(RectTransform));
        // Every placeholder hangs under the canvas, whatever field asked for it.
        g.transform.SetParent(canvas.transform, false);
        g.SetActive(actif);
        foreach (Type t in composants)
        {
            Component c = g.AddComponent(t);
            // Only the first instance of a type becomes the shared one. Later placeholders of that
            // type are still filled, but Creer never returns them.
            if (!uniques.ContainsKey(t))
            {
                uniques[t] = c;
            }
            // Enqueued so that the new component's own fields are filled in turn.
            aFaire.Enqueue(c);
        }
        // le panneau des infobulles est actif au chargement : chaque Tooltip y prend son texte a son Start
        if (nom == "panelTooltip" || nom == "gaoTooltip")
        {
            // The tooltip panels are forced active even when actif is false, and each gets a Text
            // child.
            g.SetActive(true);
            GameObject texte = new GameObject("Text", typeof(RectTransform), typeof(Text));
            texte.transform.SetParent(g.transform, false);
        }
        return g;
    }

    static void Remplir(Component c, Queue<Component> aFaire)
    {
        // Walks up the class chain and stops at UnityEngine's own classes. DeclaredOnly makes each
        // level contribute only its own fields, so none are visited twice.
        for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Readonly, const and NonSerialized fields are left alone, the same fields Unity
                // does not serialize.
                if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                // Static fields are skipped, except any field named gColorPicker.
                if (f.IsStatic && f.Name != "gColorPicker") continue;
                object valeur = f.GetValue(f.IsStatic ? null : c);
                // Unity serialise une liste ou un tableau public non initialise en collection vide
                if (valeur == null && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    valeur = f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType);
                    f.SetValue(f.IsStatic ? null : c, valeur);
                }
                // An empty collection is offered to Prefabs.Liste by field name. If that returns
                // null, the empty collection is kept.
                if (valeur is System.Collections.ICollection && ((System.Collections.ICollection)valeur).Count == 0)
                {
                    valeur = Prefabs.Liste(f.Name, f.FieldType) ?? valeur;
                    f.SetValue(f.IsStatic ? null : c, valeur);
                }
                // A UnityEngine.Object goes through its own truth test, so a destroyed object
                // counts as missing. Any other non-null value, including every boxed value type,
                // is kept as is.
                if (valeur is UnityEngine.Object ? (UnityEngine.Object)valeur : valeur != null) continue;
                // A GameObject field first tries a registered prefab with the field's name, and
                // only falls back to Creer when there is none.
                object rempli = (f.FieldType == typeof(GameObject) ? Prefabs.Prefab(f.Name) : null) ?? Creer(f.FieldType, f.Name, aFaire, c.GetType());
                // A null from Creer (a per-object type, or a type it cannot build) leaves the
                // field null.
                if (rempli != null)
                {
                    f.SetValue(f.IsStatic ? null : c, rempli);
                }
            }
        }
    }

    static object Creer(Type type, string nom, Queue<Component> aFaire, Type proprietaire)
    {
        if (type == typeof(GameObject))
        {
            Type[] composants;
            // Components come from the panneaux table. A name that is not listed gives a bare
            // object.
            if (!panneaux.TryGetValue(nom, out composants))
            {
                composants = new Type[0];
            }
            // un meme nom de champ dans deux scripts differents designe le meme objet (fenetreDemo, panelChoixSave...)
            KeyValuePair<Type, GameObject> panneau;
            // Example: if fenetreDemo is first requested by one script and then by another script
            // type, the second gets the same object. Another instance of the first script type
            // gets a new placeholder instead.
            if (panneauxParNom.TryGetValue(nom, out panneau) && panneau.Key != proprietaire)
            {
                return panneau.Value;
            }
            // Starts active only when the name is one of the listes contents. Every other panel
            // stays hidden.
            GameObject g = Remplacant(nom, aFaire, Array.IndexOf(listes, nom) >= 0, composants);
            if (!panneauxParNom.ContainsKey(nom))
            {
                panneauxParNom[nom] = new KeyValuePair<Type, GameObject>(proprietaire, g);
            }
            return g;
        }
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
        {
            Component c;
            // Engine types such as Image or Text are never shared: each such field gets a
            // placeholder of its own.
            if (type.Assembly != typeof(Component).Assembly && uniques.TryGetValue(type, out c))
            {
                return c;
            }
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                // A Transform or RectTransform field gets the transform of a new, active, empty
                // placeholder.
                return Remplacant(nom, aFaire, true).transform;
            }
            if (ParObjet(type))
            {
                return null;
            }
            return Remplacant(nom, aFaire, true, type).GetComponent(type);
        }
        if (type == typeof(Material))
        {
            return new Material(Shader.Find("Standard")) { name = nom };
        }
        if (type == typeof(Texture2D) || type == typeof(Texture))
        {
            // A 2x2 texture stands in for any Texture or Texture2D field.
            return new Texture2D(2, 2);
        }
        if (type == typeof(Sprite))
        {
            // The sprite covers the whole 2x2 texture, with its pivot at the bottom-left corner.
            return Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
        }
        return null;
    }
}

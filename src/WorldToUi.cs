/*
 * Keeps a screen label over a target object, showing either its DMX address or a plain index.
 * LateUpdate repositions the label every frame after the scene has moved, and each setter redraws
 * the text at once.
 */
using UnityEngine;
using UnityEngine.UI;

// Etiquette d'adresse DMX (prefab modele/Prefab/panelAdresse) qui suit son projecteur a l'ecran
public class WorldToUi : MonoBehaviour
{
    public Text texte;
    public GameObject cible;
    public int univers;
    /// <summary>
    /// World offset added to the target's position, which lifts the label above it.
    /// </summary>
    public Vector3 decalage = new Vector3(0, 0.3f, 0);
    private RectTransform rect;
    private int valeur;
    private bool modeAdresse = true;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        if (texte == null)
        {
            texte = GetComponentInChildren<Text>(true);
        }
    }

    public void adresser(int adresse)
    {
        valeur = adresse;
        modeAdresse = true;
        Afficher();
    }

    public void indexer(int index)
    {
        valeur = index;
        modeAdresse = false;
        Afficher();
    }

    public void ModifierUnivers(int u)
    {
        univers = u;
        Afficher();
    }

    // adresse precedee de l'univers quand il n'est pas le premier
    void Afficher()
    {
        if (texte == null)
        {
            return;
        }
        // Universes are zero-based but displayed from 1, and only when not the first: univers 1
        // with address 12 shows 2.12, while univers 0 shows 12. Index mode never shows the
        // universe.
        if (modeAdresse && univers > 0)
        {
            texte.text = (univers + 1) + "." + valeur;
        }
        else
        {
            texte.text = valeur.ToString();
        }
    }

    public void Deplacer(GameObject gao)
    {
        cible = gao;
        Placer();
    }

    void LateUpdate()
    {
        Placer();
    }

    void Placer()
    {
        if (cible == null || rect == null || Camera.main == null)
        {
            return;
        }
        Vector3 ecran = Camera.main.WorldToScreenPoint(cible.transform.position + decalage);
        // A negative z means the point is behind the camera, where the projected x and y would be
        // mirrored, so the label is parked off-screen instead.
        if (ecran.z < 0)
        {
            // derriere la camera : hors de l'ecran
            rect.anchoredPosition = new Vector2(-100f, 100f);
            return;
        }
        // The screen pixel position is assigned straight to the world position, with z flattened
        // to 0.
        rect.position = new Vector3(ecran.x, ecran.y, 0);
    }
}

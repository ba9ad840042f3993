/*
 * Edits a colour through H, S and V sliders or R, G and B fields, and previews it live on the
 * edited materials: either the environment material matt or every material of tabMat. Both inputs
 * end in currentColor; AssignColor pushes a colour into the sliders under the miseAJour guard so
 * their events do not recompute it, then refreshes the fields. OnEnable snapshots the colour and
 * shader of each material of tabMat, and Annuler restores them, or tmpColor for the environment,
 * before hiding the picker. tabMat therefore has to be set before the picker is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

// selecteur de couleur HSV (version modifiee de "HSV Color Picker") :
// apercu en direct sur les materiaux edites, retour a la couleur d'origine si on annule
public class HSVPicker : MonoBehaviour
{
    public Color currentColor = Color.white;
    /// <summary>
    /// For the environment material, Annuler restores this colour; object materials use the
    /// OnEnable snapshot.
    /// </summary>
    public Color tmpColor = Color.white;    // couleur avant modification
    /// <summary>
    /// When empty, the shader is left unchanged when alpha goes back to 1.
    /// </summary>
    public string tmpShader = string.Empty; // shader avant modification
    public float alpha = 1;

    public Slider sliderH;
    public Slider sliderS;
    public Slider sliderV;
    public Slider alphaSlider;
    public InputField inputR;
    public InputField inputG;
    public InputField inputB;
    public Image apercu;
    public Button boutonValider;
    public Button boutonAnnuler;

    public bool bEnvironement;   // on edite un materiau de l'environnement (matt)
    public bool bshaderAlpha;    // le materiau de l'environnement accepte la transparence
    public Material[] tabMat;    // materiaux des objets selectionnes
    public Material matt;
    public int layerIndex;

    /// <summary>
    /// True while AssignColor sets the sliders, so ChangerHSV ignores the events it triggers.
    /// </summary>
    private bool miseAJour;
    private Material[] matsAvant;
    private Color[] couleursAvant;
    private Shader[] shadersAvant;

    void Awake()
    {
        if (sliderH != null) sliderH.onValueChanged.AddListener(delegate (float v) { ChangerHSV(); });
        if (sliderS != null) sliderS.onValueChanged.AddListener(delegate (float v) { ChangerHSV(); });
        if (sliderV != null) sliderV.onValueChanged.AddListener(delegate (float v) { ChangerHSV(); });
        if (alphaSlider != null) alphaSlider.onValueChanged.AddListener(ChangerAlpha);
        if (inputR != null) inputR.onEndEdit.AddListener(delegate (string s) { ChangerRGB(); });
        if (inputG != null) inputG.onEndEdit.AddListener(delegate (string s) { ChangerRGB(); });
        if (inputB != null) inputB.onEndEdit.AddListener(delegate (string s) { ChangerRGB(); });
        if (boutonAnnuler != null) boutonAnnuler.onClick.AddListener(Annuler);
    }

    // a l'ouverture on garde l'etat des materiaux pour pouvoir annuler
    void OnEnable()
    {
        // Keeps the array reference itself: Annuler restores only while tabMat is still this same
        // array.
        matsAvant = tabMat;
        if (tabMat == null)
        {
            return;
        }
        couleursAvant = new Color[tabMat.Length];
        shadersAvant = new Shader[tabMat.Length];
        for (int i = 0; i < tabMat.Length; i++)
        {
            if (tabMat[i] == null) continue;
            couleursAvant[i] = tabMat[i].color;
            shadersAvant[i] = tabMat[i].shader;
        }
    }

    // affecte une couleur au picker (sliders, champs et apercu)
    public void AssignColor(Color c)
    {
        // The incoming alpha is dropped; transparency is kept apart in alpha.
        currentColor = new Color(c.r, c.g, c.b, 1);
        miseAJour = true;
        float h, s, v;
        Color.RGBToHSV(currentColor, out h, out s, out v);
        if (sliderH != null) sliderH.value = h;
        if (sliderS != null) sliderS.value = s;
        if (sliderV != null) sliderV.value = v;
        miseAJour = false;
        UpdateInputs();
    }

    // recopie la couleur courante dans les champs R, G, B (0..255)
    public void UpdateInputs()
    {
        // Example: r 0.5 gives 127.5, which Mathf.RoundToInt turns into 128.
        if (inputR != null) inputR.text = Mathf.RoundToInt(currentColor.r * 255).ToString();
        if (inputG != null) inputG.text = Mathf.RoundToInt(currentColor.g * 255).ToString();
        if (inputB != null) inputB.text = Mathf.RoundToInt(currentColor.b * 255).ToString();
        if (apercu != null) apercu.color = new Color(currentColor.r, currentColor.g, currentColor.b, 1);
    }

    void ChangerHSV()
    {
        if (miseAJour || sliderH == null || sliderS == null || sliderV == null)
        {
            return;
        }
        // HSVToRGB gives an opaque colour here; alpha is applied separately in AppliquerApercu.
        currentColor = Color.HSVToRGB(sliderH.value, sliderS.value, sliderV.value);
        UpdateInputs();
        AppliquerApercu();
    }

    void ChangerRGB()
    {
        int r, g, b;
        // A field that does not parse as an integer leaves the colour unchanged.
        if (!int.TryParse(inputR.text, out r) || !int.TryParse(inputG.text, out g) || !int.TryParse(inputB.text, out b))
        {
            return;
        }
        // Example: 300, -5 and 128 are clamped to 255, 0 and 128, giving 1, 0 and about 0.502;
        // AssignColor then writes the clamped values back into the fields.
        AssignColor(new Color(Mathf.Clamp(r, 0, 255) / 255f, Mathf.Clamp(g, 0, 255) / 255f, Mathf.Clamp(b, 0, 255) / 255f));
        AppliquerApercu();
    }

    void ChangerAlpha(float val)
    {
        alpha = val;
        AppliquerApercu();
    }

    // apercu de la couleur sur les materiaux edites
    void AppliquerApercu()
    {
        if (bEnvironement)
        {
            if (matt != null)
            {
                // Without a transparent shader the environment material keeps its current alpha.
                matt.color = new Color(currentColor.r, currentColor.g, currentColor.b, bshaderAlpha ? alpha : matt.color.a);
            }
            return;
        }
        if (tabMat == null)
        {
            return;
        }
        foreach (Material m in tabMat)
        {
            if (m == null) continue;
            m.color = new Color(currentColor.r, currentColor.g, currentColor.b, alpha);
            // Below full alpha the material switches to a transparent shader; back at 1 it gets
            // tmpShader when one is named.
            if (alpha < 1)
            {
                m.shader = Shader.Find("Transparent/Diffuse");
            }
            else if (tmpShader.Length > 0)
            {
                m.shader = Shader.Find(tmpShader);
            }
        }
    }

    // on remet les materiaux comme avant et on ferme
    public void Annuler()
    {
        if (bEnvironement)
        {
            if (matt != null)
            {
                matt.color = tmpColor;
            }
        }
        else if (matsAvant != null && matsAvant == tabMat)
        {
            for (int i = 0; i < tabMat.Length; i++)
            {
                if (tabMat[i] == null) continue;
                tabMat[i].color = couleursAvant[i];
                tabMat[i].shader = shadersAvant[i];
            }
        }
        // The next time the picker is shown, OnEnable takes a new snapshot.
        gameObject.SetActive(false);
    }
}

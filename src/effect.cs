/*
 * Builds a light cookie on the CPU from a base cookie, an iris, two gobo wheels that rotate and
 * shake, a prism and, for multibeam fixtures, a grid of beam cells. Each setter stores its value,
 * pushes it to mat as a shader property and raises recomposer. LateUpdate then recomposes at most
 * once per frame, however many settings changed. Init must run before any setter because it
 * creates mat and the colour texture. It also swaps the light's cookie for the composed one and
 * keeps the old cookie as the base.
 */
using UnityEngine;

// Compositeur du faisceau : roues de gobos (texture, angle, shake), iris et prisme.
// Les reglages sont portes par le materiau (mat) et composes dans le cookie de la lumiere.
public class effect : MonoBehaviour
{
    public Light mLight;
    public Projecteur.TypeProjecteur typeProj;
    public int nbX = 1;
    public int nbY = 1;
    public Material mat;

    /// <summary>
    /// Aperture as a fraction of the full disk: 1 keeps the circle inscribed in the cookie, and 0.5
    /// halves its radius.
    /// </summary>
    public float iris = 1;
    public Texture2D gobo1;
    public Texture2D gobo2;
    public float angle1;
    public float angle2;
    public float shake1;
    public float shake2;
    public int nbPrisme = 1;
    public int grillePrisme = 1;
    public Vector4 prisme0;
    public Vector4 prisme1;
    public Vector4 prisme2;
    /// <summary>
    /// One colour per beam, row-major over an nbX by nbY grid.
    /// </summary>
    public Color[] couleursBeam;

    /// <summary>
    /// Side of the composed cookie in pixels. It is read in Init, so changing it afterwards leaves
    /// the existing buffers at the old size.
    /// </summary>
    public int taille = 64;
    public Texture baseCookie;
    public Texture2D cookie;
    public Texture2D texCouleurs;

    /// <summary>
    /// Pixel copies read once per texture, so composing does not call GetPixels each time. A null
    /// entry makes that layer neutral.
    /// </summary>
    private Color[] pixBase;
    private Color[] pixGobo1;
    private Color[] pixGobo2;
    private Color[] pixCookie;
    private bool recomposer;

    public void Init(Light main, Projecteur.TypeProjecteur t, int nbX, int nbY, Light light2, int indexLight = -1)
    {
        typeProj = t;
        this.nbX = Mathf.Max(1, nbX);
        this.nbY = Mathf.Max(1, nbY);
        mLight = main;
        // indexLight 1 targets the second light when one is given.
        if (indexLight == 1 && light2 != null)
        {
            mLight = light2;
        }

        mat = new Material(Shader.Find("Studio/EffetCookie"));
        mat.name = "effet";
        couleursBeam = new Color[this.nbX * this.nbY];
        texCouleurs = new Texture2D(this.nbX, this.nbY, TextureFormat.ARGB32, false);
        texCouleurs.filterMode = FilterMode.Point;
        for (int i = 0; i < couleursBeam.Length; i++)
        {
            couleursBeam[i] = Color.white;
        }
        texCouleurs.SetPixels(couleursBeam);
        texCouleurs.Apply();
        mat.SetTexture("_Couleurs", texCouleurs);
        mat.SetFloat("_NbX", this.nbX);
        mat.SetFloat("_NbY", this.nbY);
        // Pushes a neutral iris, prism, wheel angles and shake to the new material.
        ModifierIris();
        ModifierPrisme(1, 1, Vector4.zero, Vector4.zero, Vector4.zero);
        RotationRoue1(0);
        RotationRoue2(0);
        Shake1(0);
        Shake2(0);

        if (mLight != null)
        {
            // The current cookie becomes the base before it is replaced, so the composite always
            // starts from the fixture's own shape.
            baseCookie = mLight.cookie;
            mat.SetTexture("_MainTex", baseCookie);
            pixBase = LirePixels(baseCookie as Texture2D);
            cookie = new Texture2D(taille, taille, TextureFormat.ARGB32, false);
            cookie.name = "cookieEffet";
            cookie.wrapMode = TextureWrapMode.Clamp;
            pixCookie = new Color[taille * taille];
            mLight.cookie = cookie;
        }
        Composer();
    }

    public void ModifierIris()
    {
        mat.SetFloat("_Iris", iris);
        recomposer = true;
    }

    // nbFacettes copies du faisceau sur une grille grille x grille, decalages par paires (x,y) dans v0, v1, v2
    public void ModifierPrisme(int nbFacettes, int grille, Vector4 v0, Vector4 v1, Vector4 v2)
    {
        // At most six facets, because three Vector4 values hold two offset pairs each.
        nbPrisme = Mathf.Clamp(nbFacettes, 1, 6);
        grillePrisme = Mathf.Max(1, grille);
        prisme0 = v0;
        prisme1 = v1;
        prisme2 = v2;
        mat.SetFloat("_NbPrisme", nbPrisme);
        mat.SetFloat("_GrillePrisme", grillePrisme);
        mat.SetVector("_Prisme0", v0);
        mat.SetVector("_Prisme1", v1);
        mat.SetVector("_Prisme2", v2);
        recomposer = true;
    }

    public void RotationRoue(int roue, float rad)
    {
        if (roue == 0)
        {
            RotationRoue1(rad);
        }
        else
        {
            RotationRoue2(rad);
        }
    }

    public void RotationRoue1(float rad)
    {
        angle1 = rad;
        mat.SetFloat("_Angle1", rad);
        recomposer = true;
    }

    public void RotationRoue2(float rad)
    {
        angle2 = rad;
        mat.SetFloat("_Angle2", rad);
        recomposer = true;
    }

    public void ModifierGobos(int roue, Texture2D tex)
    {
        if (roue == 0)
        {
            ModifierGobos1(tex);
        }
        else
        {
            ModifierGobos2(tex);
        }
    }

    public void ModifierGobos1(Texture2D tex)
    {
        gobo1 = tex;
        pixGobo1 = LirePixels(tex);
        mat.SetTexture("_Gobo1", tex);
        recomposer = true;
    }

    public void ModifierGobos2(Texture2D tex)
    {
        gobo2 = tex;
        pixGobo2 = LirePixels(tex);
        mat.SetTexture("_Gobo2", tex);
        recomposer = true;
    }

    public void Shake(int roue, float decal)
    {
        if (roue == 0)
        {
            Shake1(decal);
        }
        else
        {
            Shake2(decal);
        }
    }

    public void Shake1(float decal)
    {
        shake1 = decal;
        mat.SetFloat("_Shake1", decal);
        recomposer = true;
    }

    public void Shake2(float decal)
    {
        shake2 = decal;
        mat.SetFloat("_Shake2", decal);
        recomposer = true;
    }

    // couleur d'un faisceau d'un multibeam : texture des couleurs, la lumiere prend la moyenne
    public void modifierCouleur(int beam, Color c)
    {
        // Out-of-range beams and calls made before Init are ignored.
        if (couleursBeam == null || beam < 0 || beam >= couleursBeam.Length)
        {
            return;
        }
        couleursBeam[beam] = c;
        // Row-major placement: with nbX 3, beam 4 is pixel (1,1).
        texCouleurs.SetPixel(beam % nbX, beam / nbX, c);
        texCouleurs.Apply();
        if (mLight != null)
        {
            // The light itself gets the mean RGB and keeps its alpha; white and red beams give (1,
            // 0.5, 0.5).
            Color moyenne = Color.black;
            foreach (Color cb in couleursBeam)
            {
                moyenne.r += cb.r;
                moyenne.g += cb.g;
                moyenne.b += cb.b;
            }
            float n = couleursBeam.Length;
            moyenne.r /= n;
            moyenne.g /= n;
            moyenne.b /= n;
            moyenne.a = mLight.color.a;
            mLight.color = moyenne;
        }
    }

    void LateUpdate()
    {
        if (recomposer)
        {
            Composer();
        }
    }

    Color[] LirePixels(Texture2D tex)
    {
        if (tex == null)
        {
            return null;
        }
        // GetPixels throws on textures not marked readable. Returning null makes that layer pass
        // light through unchanged.
        try
        {
            return tex.GetPixels();
        }
        catch (System.Exception)
        {
            // texture non lisible : on ne la compose pas
            return null;
        }
    }

    /// <summary>
    /// Nearest-pixel lookup clamped at the borders: width 64 and u 0.5 give column 32. Missing data
    /// returns 1, a fully open layer.
    /// </summary>
    static float Echantillon(Color[] pix, Texture2D tex, float u, float v, bool alphaSeul)
    {
        if (pix == null || tex == null)
        {
            return 1f;
        }
        int x = Mathf.Clamp((int)(u * tex.width), 0, tex.width - 1);
        int y = Mathf.Clamp((int)(v * tex.height), 0, tex.height - 1);
        Color c = pix[y * tex.width + x];
        if (alphaSeul)
        {
            return c.a;
        }
        // Gobos pass alpha times the brightest channel, so a coloured gobo still lets through its
        // strongest component.
        return c.a * Mathf.Max(c.r, Mathf.Max(c.g, c.b));
    }

    static float Gobo(Color[] pix, Texture2D tex, float dx, float dy, float angle, float decal)
    {
        if (pix == null)
        {
            return 1f;
        }
        // Rotates the offset from the centre by the wheel angle, then shifts only u by the shake.
        // Example: angle pi/2 and offset (0.1, 0) sample at (0.5, 0.4).
        float cs = Mathf.Cos(angle);
        float sn = Mathf.Sin(angle);
        float rx = dx * cs + dy * sn;
        float ry = -dx * sn + dy * cs;
        return Echantillon(pix, tex, rx + 0.5f + decal, ry + 0.5f, false);
    }

    // un faisceau au point (u,v) de [0,1] : cookie de base, iris, puis les deux roues de gobos
    float Faisceau(float u, float v)
    {
        float dx = u - 0.5f;
        float dy = v - 0.5f;
        // Points outside the iris circle stay dark. Even at iris 1 the corners fall outside: (0,0)
        // has a squared distance of 0.5 against a limit of 0.25.
        float rayon = 0.5f * iris;
        if (dx * dx + dy * dy > rayon * rayon)
        {
            return 0f;
        }
        // The base cookie contributes only its alpha.
        float val = Echantillon(pixBase, baseCookie as Texture2D, u, v, true);
        val *= Gobo(pixGobo1, gobo1, dx, dy, angle1, shake1);
        val *= Gobo(pixGobo2, gobo2, dx, dy, angle2, shake2);
        return val;
    }

    Vector2 Decalage(int k)
    {
        // Facet k reads pair k: 0 is prisme0.xy, 1 is prisme0.zw, 2 is prisme1.xy, and so on up to
        // 5, which is prisme2.zw.
        Vector4 v = k < 2 ? prisme0 : (k < 4 ? prisme1 : prisme2);
        if (k % 2 == 0)
        {
            return new Vector2(v.x, v.y);
        }
        return new Vector2(v.z, v.w);
    }

    public void Composer()
    {
        recomposer = false;
        // Without a light, Init created no cookie, so there is nothing to compose.
        if (cookie == null)
        {
            return;
        }
        Vector2[] decalages = new Vector2[nbPrisme];
        for (int k = 0; k < nbPrisme; k++)
        {
            decalages[k] = Decalage(k);
        }
        bool multi = typeProj == Projecteur.TypeProjecteur._MultiBeam && (nbX > 1 || nbY > 1);
        for (int y = 0; y < taille; y++)
        {
            for (int x = 0; x < taille; x++)
            {
                // Samples at pixel centres, so 64 pixels span about 0.0078 to 0.9922.
                float u = (x + 0.5f) / taille;
                float v = (y + 0.5f) / taille;
                // Example: with nbX 2, u 0.75 becomes 0.5, the centre of the second cell, so each
                // beam receives the whole pattern.
                if (multi)
                {
                    // une cellule par faisceau
                    u = u * nbX - Mathf.Floor(u * nbX);
                    v = v * nbY - Mathf.Floor(v * nbY);
                }
                float val = 0;
                for (int k = 0; k < nbPrisme; k++)
                {
                    // Each facet scales by the grid and then shifts. With grille 2 and offset
                    // (0,0), u 0.25 maps to 0.5, while u 0.75 maps to 1.5 and misses; an offset of
                    // (-1,0) moves a copy into the right half.
                    float pu = u * grillePrisme + decalages[k].x;
                    float pv = v * grillePrisme + decalages[k].y;
                    if (pu >= 0 && pu <= 1 && pv >= 0 && pv <= 1)
                    {
                        // Overlapping facets take the maximum, so they never add up past the
                        // brightest one.
                        val = Mathf.Max(val, Faisceau(pu, pv));
                    }
                }
                // The same value goes into every channel, alpha included.
                pixCookie[y * taille + x] = new Color(val, val, val, val);
            }
        }
        cookie.SetPixels(pixCookie);
        cookie.Apply();
    }
}

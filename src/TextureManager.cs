/*
 * Caches textures by file name and produces blurred copies of them. Awake publishes the inspector
 * textures, the attenuation curve and the check sprites through static fields and creates empty
 * caches, so the static methods depend on one instance having woken first. ajouterTexture loads a
 * texture from Resources once and then serves it from the cache. ajouterTextureFlou returns or
 * builds a blurred copy with FastBlur, which chains horizontal and vertical box-blur passes. The
 * blur helpers accumulate into shared static sums, so they must run in reset, add, compute order
 * with no other blur interleaving.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
public class TextureManager : MonoBehaviour {


    public Texture2D washTexture;
    public static Texture2D washTex;
    public Texture2D spotTexture;
    public static Texture2D spotTex;
    public Texture2D fallOffTexture;
    public static Texture2D fallOffTex;
    public Texture2D flouTexture;
    public static Texture2D flouTex;
    public Texture2D fogTexture;
    public static Texture2D fogTex;
    public Texture2D Texture6;
    public static Texture2D Tex6;
    public Texture2D Texture5;
    public static Texture2D Tex5;
    public AnimationCurve attenuation;
    public static AnimationCurve atten;
    public static float coefAmbiantIntensity;
    public static float coefGlobalLongLed;

    public int maxSize = 2048;


    /// <summary>
    /// These are static tuning values shared through the class. The intensity factors default to 1
    /// and the Long values to 20, 20 and 30; nothing in this class changes them.
    /// </summary>
    public static float coefGlobalIntensity = 1f;
    public static float coefGlobalIntensitySpot = 1f;
    public static float coefGlobalIntensityWash = 1f;
    public static float coefGlobalIntensityLed = 1f;
    public static float coefGlobalIntensityLaser = 1f;

    public static float coefGlobalLongSpot = 20;
    public static float coefGlobalLongWash = 20;
    public static float coefGlobalLongLaser = 30;

    /// <summary>
    /// These caches hold the loaded and the blurred textures. They are searched linearly by name
    /// and recreated empty by every Awake.
    /// </summary>
    public static List<Texture2D> listeTexture;
    public static List<Texture2D> listeTextureFlou;

    public Sprite CheckOn;
    public Sprite CheckOnOff;
    public static Sprite checkOk;
    public static Sprite checkUndef;
    /// <summary>
    /// These are the running sums and the sample count for the pixel being blurred, shared by
    /// AddPixel, ResetPixel and CalcPixel.
    /// </summary>
    static float avgR = 0, avgG = 0, avgB = 0;
    static float blurPixelCount = 0;
    void Awake()    {
        // Recreating the lists here drops anything cached by an earlier instance. Static methods
        // called before any Awake find null lists.
        listeTexture = new List<Texture2D>();
        listeTextureFlou = new List<Texture2D>();
        washTex = washTexture;
        fallOffTex = fallOffTexture;
        flouTex = flouTexture;
        fogTex = fogTexture;
        Tex6 = Texture6;
        Tex5 = Texture5;
        atten = attenuation;
        spotTex =spotTexture;
        checkOk = CheckOn;
        checkUndef = CheckOnOff;
}

	// Verifie si la texture id est deja chargé dans la liste
	public static int ExisteDeja(string nom)	{
        string[] listeString;
        listeString = nom.Split('/');
        string nomFinal = listeString[listeString.Length-1];
        for (int i=0; i<listeTexture.Count; i++)
		{
			Texture2D item = listeTexture[i];
            if (item.name.Equals(nomFinal)) return i;
		}
		return -1;
	}

    /// <summary>
    /// This is the same lookup against the blurred cache, whose entries CalculTextureFlou names
    /// with a Flou suffix.
    /// </summary>
    private static int ExisteDejaFlouter(string nom)
    {
        string[] listeString;
        listeString = nom.Split('/');
        string nomFinal = listeString[listeString.Length - 1];
        for (int i = 0; i < listeTextureFlou.Count; i++)
        {
            Texture2D item = listeTextureFlou[i];
            if (item.name.Equals(nomFinal)) return i;
        }
        return -1;
    }

    /// <summary>
    /// It uses the same name match as ExisteDeja but returns the texture itself, or null when it is
    /// not cached.
    /// </summary>
    public static Texture2D getTexture(string name)
    {
        string[] listeString;
        listeString = name.Split('/');
        string compare = listeString[listeString.Length - 1];
        foreach (Texture2D tex in listeTexture)
        {
            if (tex.name.Equals(compare)) return tex;
        }
        return null;
    }

    // permet de récupérer la texture pour l'exportation de la texture
    public static Texture2D ajouterTexture(string name)
    { 
        // A cached hit returns without reloading, so repeated calls share one Texture2D instance.
        int verif = ExisteDeja(name);
        if (verif != -1)
            return listeTexture[verif];  
        else
        {
            // Resources.Load gives null when no texture exists at that path. A null is returned
            // but not cached, so the next call tries the load again.
            Texture2D tex = Resources.Load(name) as Texture2D;   
            if (tex != null) listeTexture.Add(tex);
            return tex;
        }
    }

    /// <summary>
    /// This cache-only variant never loads anything and returns null when the name is not cached.
    /// </summary>
    public static Texture2D ajouterTexture2(string name)
    {
        int verif = ExisteDeja(name);
        if (verif != -1)
            return listeTexture[verif];
        else return null;
    }

    /// <summary>
    /// This coroutine downloads chemin with WWW and appends the resulting texture to listeTexture,
    /// so it has to be started with StartCoroutine.
    /// </summary>
    public static IEnumerator loader(string chemin)
    {
        WWW www = new WWW(chemin);
        yield return www;
            Texture2D tex = www.texture;
        listeTexture.Add(tex);

        // The finished request is yielded once more before it is disposed.
        yield return www;
        www.Dispose();
    }

    public static Texture2D ajouterTextureFlou(string name)
    {
        // For example, "a/b/star" is looked up as "a/b/starFlou", whose last segment matches the
        // cached name starFlou.
        int verif = ExisteDejaFlouter(name + "Flou");
        if (verif != -1)
            return listeTextureFlou[verif];
        else return CalculTextureFlou(name);
    }

    public static Texture2D CalculTextureFlou(string name)
    {
        // This works only on a texture already in listeTexture, put there by ajouterTexture or
        // loader. Otherwise it returns null and caches nothing.
        if (getTexture(name) == null) return null;
        // A radius of 8 with 2 iterations gives four passes: horizontal, vertical, horizontal,
        // vertical.
        Texture2D texFlou = FastBlur(getTexture(name), 8, 2);

        string[] listeString;
        listeString = name.Split('/');
        string nomFinal = listeString[listeString.Length - 1];
        texFlou.name = nomFinal + "Flou";
        listeTextureFlou.Add(texFlou);
        return texFlou;
    }

    /// <summary>
    /// Blur filter
    /// </summary>
    /// <param name="image">Image to blur</param>
    /// <param name="radius">Blur radius</param>
    /// <param name="iterations">Blur iterations</param>
    /// <returns>Blurred Texture2D</returns>
    static Texture2D FastBlur(Texture2D image, int radius, int iterations)
    {
        // With zero iterations, the input texture itself comes back.
        Texture2D returnImage = image;
        for (var i = 0; i < iterations; i++)
        {
            Texture2D intermediaire = BlurImage(returnImage, radius, true);
            // les passes precedentes ne servent plus, l'image d'origine est gardee
            if (returnImage != image)
                Destroy(returnImage);
            returnImage = BlurImage(intermediaire, radius, false);
            // The horizontal result is destroyed once the vertical pass has read it, so each
            // iteration leaves exactly one live texture.
            Destroy(intermediaire);
        }
        return returnImage;
    }

    /// <summary>
    /// Helper for FastBlur
    /// </summary>
    /// <param name="image">Image to blur</param>
    /// <param name="blurSize">Blur radius</param>
    /// <param name="horizontal">Horizontal blur switch</param>
    /// <returns>Blurred Texture2D</returns>
    static Texture2D BlurImage(Texture2D image, int blurSize, bool horizontal)
    {
        //  allocate blurImage
        Texture2D blurred = new Texture2D(image.width, image.height);
        // The output alpha is always written as 1, so the blurred copy is opaque whatever the
        // source alpha was.
        int _W = image.width;
        int _H = image.height;
        if (horizontal)
        {
            for (int y = 0; y < _H; y++)
            {
                for (int x = 0; x < _W; x++)
                {
                    // Set Pixels
                    ResetPixel();
                    // Worked example, radius 8 at x = 10: this loop adds columns 10 to 17 and the
                    // next adds 10 down to 3, giving 16 samples with column 10 counted twice. Near
                    // the edges fewer columns fit, and the count shrinks.
                    for (int ix = x; ix < x + blurSize && ix < _W; ix++)
                    {
                        AddPixel(image.GetPixel(ix, y));
                    }
                    for (int ix = x; ix > x - blurSize && ix > 0; ix--)
                    {
                        AddPixel(image.GetPixel(ix, y));
                    }
                    // blurPixelCount is at least 1 because the first loop always includes column
                    // x, so the divisions in CalcPixel are defined.
                    CalcPixel();
                    // This also writes columns x+1 to x+7, but later values of x overwrite them,
                    // so each column ends with the average computed at its own x.
                    for (int ix = x; ix < x + blurSize && ix < _W; ix++)
                    {
                        blurred.SetPixel(ix, y, new Color(avgR, avgG, avgB, 1.0f));
                    }
                }
            }
        }
        else
        {
            for (int y = 0; y < _H; y++)
            {
                for (int x = 0; x < _W; x++)
                {
                    // Set Pixels
                    ResetPixel();
                    // The vertical pass mirrors the horizontal one, running along y within each
                    // column.
                    for (int iy = y; iy < y + blurSize && iy < _H; iy++)
                    {
                        AddPixel(image.GetPixel(x, iy));
                    }
                    for (int iy = y; iy > y - blurSize && iy > 0; iy--)
                    {
                        AddPixel(image.GetPixel(x, iy));
                    }
                    CalcPixel();
                    for (int iy = y; iy < y + blurSize && iy < _H; iy++)
                    {
                        blurred.SetPixel(x, iy, new Color(avgR, avgG, avgB, 1.0f));
                    }
                }
            }
        }
        // Apply uploads the SetPixel changes to the GPU; until it runs, the texture renders with
        // its old data.
        blurred.Apply();
        return blurred;
    }

    /// <summary>
    /// Helper for BlurImage
    /// </summary>
    /// <param name="pixel">Color to add</param>
    static void AddPixel(Color pixel)
    {
        avgR += pixel.r;
        avgG += pixel.g;
        avgB += pixel.b;
        blurPixelCount++;
    }
    /// <summary>
    /// Helper for BlurImage
    /// </summary>
    static void ResetPixel()
    {
        avgR = 0;
        avgG = 0;
        avgB = 0;
        blurPixelCount = 0;
    }

    /// <summary>
    /// Helper for BlurImage
    /// </summary>
    static void CalcPixel()
    {
        // This replaces the sums with means in place, so it must run exactly once, after the
        // AddPixel calls and before the averages are read.
        avgR = avgR / blurPixelCount;
        avgG = avgG / blurPixelCount;
        avgB = avgB / blurPixelCount;
    }


}

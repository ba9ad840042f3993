/*
 * Splits a gobo image into its red, green and blue channels and projects each through its own
 * light as a cookie. melangeTexture first builds original by multiplying the two gobo textures
 * pixel by pixel; Start then copies each channel into the alpha of its own single-channel texture
 * and assigns it to lightRouge, lightVert or lightBleu, whose colours are also tinted by
 * lightCouleur.
 */
using UnityEngine;

public class textureRGB : MonoBehaviour
{
    public Light lightRouge;
    public Light lightVert;
    public Light lightBleu;

    public Texture2D original;
    public Texture2D gobos1Tex;
    public Texture2D gobos2Tex;
    public int tailleImage = 128;
    public Color lightCouleur = Color.white;
    // Use this for initialization
    private void Start()
    {
        // Alpha8 stores only alpha, so each channel value is written as the alpha of a white
        // pixel; Clamp stops the cookie from repeating.
        Texture2D rouge = new Texture2D(tailleImage, tailleImage, TextureFormat.Alpha8, false);
        Texture2D vert = new Texture2D(tailleImage, tailleImage, TextureFormat.Alpha8, false);
        Texture2D bleu = new Texture2D(tailleImage, tailleImage, TextureFormat.Alpha8, false);

        rouge.wrapMode = TextureWrapMode.Clamp;
        vert.wrapMode = TextureWrapMode.Clamp;
        bleu.wrapMode = TextureWrapMode.Clamp;

        // Any original set in the Inspector is replaced here before the gobos are mixed into it.
        original = new Texture2D(tailleImage, tailleImage, TextureFormat.ARGB32, false);

        melangeTexture();

        Color pixel;
        for (int x = 0; x < tailleImage; x++)
        {
            for (int y = 0; y < tailleImage; y++)
            {
                pixel = original.GetPixel(x, y);

                rouge.SetPixel(x, y, new Color(1.0f, 1.0f, 1.0f, pixel.r));
                vert.SetPixel(x, y, new Color(1.0f, 1.0f, 1.0f, pixel.g));
                bleu.SetPixel(x, y, new Color(1.0f, 1.0f, 1.0f, pixel.b));

            }
        }

        rouge.Apply();
        vert.Apply();
        bleu.Apply();

        // Multiplying keeps each light's own hue; with the default white tint the colours are
        // unchanged.
        lightRouge.color *= lightCouleur;
        lightVert.color *= lightCouleur;
        lightBleu.color *= lightCouleur;

        lightRouge.cookie = rouge;
        lightVert.cookie = vert;
        lightBleu.cookie = bleu;

    }

    // Update is called once per frame
    private void Update()
    {

    }

    private void melangeTexture()
    {
        // Without gobos1Tex, original is left as just created.
        if (gobos1Tex != null)
        {

            for (int x = 0; x < tailleImage; x++)
            {
                for (int y = 0; y < tailleImage; y++)
                {



                    // sans second gobo, le premier seul
                    original.SetPixel(x, y, gobos1Tex.GetPixel(x, y) * (gobos2Tex != null ? gobos2Tex.GetPixel(x, y) : Color.white));

                }

            }
            original.Apply();

        }
    }


}

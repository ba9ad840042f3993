/*
 * Drives an LED-surface texture for a projector. initialisation sizes a point-filtered texture to
 * the projector's beam grid, one texel per distinct beam column and row. It then binds that
 * texture to a material as both main and glow texture. The effect methods then rewrite the pixels
 * and upload them with Apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SurfaceLed : MonoBehaviour {
    public Material mat;
    public Texture2D texDyn;
    public int nbX;
    public int nbY;
    public int choixEffets;
    public Projecteur projecteur;
    public GameObject gaoForMaterial;
    public int indiceForMaterial;

    public int intensite = 255;
    public float vitesse = 1;
    Color coll = Color.red;
    float sensR = -1;
    float sensG = 1;
    float sensB = 1;

    void Start()
    {
        
    }
    /// <summary>
    /// Counts distinct beam x and y coordinates. Example: beams (0,0), (1,0), (0,1), (1,1) give nbX
    /// = 2 and nbY = 2. An empty array still gives a 1 × 1 texture.
    /// </summary>
    public void matricage() {

        nbX = 0;
        nbY = 0;
        List<float> x = new List<float>();
        List<float> y = new List<float>();


        foreach (Vector2 v in projecteur.profile.beamPosArray) {

            if (!x.Contains(v.x)) {
                x.Add(v.x);
                nbX++;
            }
            if (!y.Contains(v.y))
            {
                y.Add(v.y);
                nbY++;
            }

        }
        if (nbX == 0) nbX = 1;
        if (nbY == 0) nbY = 1;
      
    }

    public void initialisation()
    {
        if (projecteur == null) Debug.Log(" projecteur est null");
        if (projecteur.profile == null) Debug.Log(" projecteur.profile est null");
        if (projecteur.profile.beamPosArray == null) Debug.Log(" projecteur.profile.beamPosArray est null");
        
        matricage();

        // Point filtering keeps each beam's texel sharp instead of blending it with its
        // neighbours.
        texDyn = (new Texture2D(nbX, nbY, TextureFormat.ARGB32, false, false));
        texDyn.filterMode = FilterMode.Point;
        texDyn.name = "dynamique";

        // If no material is assigned, it is taken by index from the renderer of gaoForMaterial.
        if (mat == null && gaoForMaterial!=null) mat = gaoForMaterial.GetComponent<MeshRenderer>().materials[indiceForMaterial];

        mat.mainTexture = texDyn;
        mat.SetTexture("_MKGlowTex",texDyn);
        // Alpha carries the lamp power. For example, a power of 5 gives 0.5.
        mat.color = new Color(1, 1, 1, projecteur.profile.puissanceLampe / 10f);
        projecteur.matForGlow = mat;

    }

    

    public void init()
    {
        texDyn = (new Texture2D(nbX, nbY, TextureFormat.ARGB32, false, false));
        Color[] tabC = new Color[3];
       
        tabC[0] = Color.red;
        tabC[1] = Color.green;
        tabC[2] = Color.blue;

        tabC[0].a = 1;
        tabC[1].a = 1;
        tabC[2].a = 1;

    }


    public void ModifierCouLeur()
    {
        Color[] colors = texDyn.GetPixels(0, 0, nbX, nbY);
        for (int i = 0; i < nbX; i++)
        {
            for (int j = 0; j < nbY; j++)
            {
                // The integer Range excludes its maximum, so offsets run from 5 to 14. Example
                // with 8 pixels: index 6 plus offset 5 wraps to 11 % 8 = 3.
                int random = UnityEngine.Random.Range(5, 15);
                int index1 = i + j * nbX;
                int index2 = (index1 + random) % (nbX * nbY);

                Color swap = colors[index1];
                colors[index1] = colors[index2];
                colors[index2] = swap;
            }
        }
        texDyn.SetPixels(colors);
        texDyn.Apply();
    }

    /// <summary>
    /// Each channel bounces between 0 and 1 at relative speeds 1, 0.8 and 0.7. The direction flips
    /// only after a channel has passed a bound, so a value can go one step past 0 or 1. Only pixel
    /// (0,0) is written.
    /// </summary>
    public void ModifierCouleur2()
    {
        if (coll.r > 1) { sensR = -1; }
        if (coll.r < 0) { sensR = 1; }
        coll.r += Time.deltaTime * sensR * vitesse;

        if (coll.g > 1) { sensG = -1; }
        if (coll.g < 0) { sensG = 1; }
        coll.g += Time.deltaTime * sensG * 0.8f*vitesse;

        if (coll.b > 1) { sensB = -1; }
        if (coll.b < 0) { sensB = 1; }
        coll.b += Time.deltaTime * sensB * 0.7f*vitesse;

        texDyn.SetPixel(0, 0, coll);
        texDyn.Apply();
    }


    public void modifierIntensite()
    {

        Color[] colors = texDyn.GetPixels(0, 0, nbX, nbY);
        for (int i = 0; i < nbX; i++)
        {
            for (int j = 0; j < nbY; j++)
            {
                int index1 = i + j * nbX;

                // Example: an intensite of 128 gives alpha ≈ 0.502. RGB values are left unchanged.
                float alpha = (float)intensite / 255;
                colors[index1].a = alpha;
            }
        }
        texDyn.SetPixels(colors);
        texDyn.Apply();
        
    }
     public void AffecterDmx(int canal,int valeur) {
    }


    

}

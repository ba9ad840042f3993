/*
 * Drives a fixture's colour from a colour-dimmer DMX preset: the incoming value scales the
 * preset's couleur1, which is combined with the fixture's base colour coulRGBW[0] and with the
 * other sources in the shared DimmerColorMelange. The result goes to the lens materials and the
 * active light, or, for _Glow fixtures, to the first pixel of the SurfaceLed dynamic texture. The
 * Modifier overloads store the value, preset and beam index in fields, then call ModifierPreset or
 * dimmerForGlow, which read that state through getColor and getValeur. Start resolves indexLight,
 * surfaceled and the mixer those paths use.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorDimmer : Effets
{
    public Color couleur = Color.white;
    /// <summary>
    /// Last preset received; when null, getValeur falls back to value / limiteMax and getColor
    /// returns black.
    /// </summary>
    private PresetData mPreset;
    private float valeurCurrent;

    public Color coul;
    /// <summary>
    /// Raw DMX value of the last call; -1 marks a released channel.
    /// </summary>
    private int valeurCourante;
    private int indexCurrent;
    public SurfaceLed surfaceled;
    public int indexLight = -1;
    public DimmerColorMelange melangeur;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "ColorDimmer";
    }
    private void Start()
    {
        // The first beam listed on the channel becomes the light used by GetLightActif; with no
        // beams indexLight stays -1.
        if (projecteur.listeChannel[indexChannel].listeIndexBeam.Count > 0)
        {
            indexLight = projecteur.listeChannel[indexChannel].listeIndexBeam[0];
        }

        if (indexChannel >= 0 && indexChannel < projecteur.listeChannel.Count)
        {
            bool lsb = projecteur.listeChannel[indexChannel].bLSB;
            bool msb = projecteur.listeChannel[indexChannel].bMSB;
            // A channel flagged LSB or MSB is 16-bit, so values are normalised against 65535.
            if (lsb || msb)
            {
                limiteMax = 65535f;
            }
        }

        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
        {
            if (projecteur.ListeProj.Count > 0)
            {
                coul = projecteur.ListeProj[0].material.GetColor("_Color");
            }
            else
            {
                coul = projecteur.GetLightActif(indexLight).color;

            }
        }
        else
        {
            if (surfaceled == null)
            {
                surfaceled = GetComponent<SurfaceLed>();
                if (surfaceled == null)
                    Debug.Log(" pas trouvé de surface led pour le dimmer");
            }
        }

        // The mixer is shared on this GameObject: the first dimmer to start adds it, each dimmer
        // arriving without a mixer registers itself, and every Trichromie here is pointed at it so
        // all colour sources feed one mix.
        if (melangeur == null)
        {
            melangeur = this.gameObject.GetComponent<DimmerColorMelange>();
            if (melangeur == null)
            {
                melangeur = this.gameObject.AddComponent<DimmerColorMelange>();
            }

            melangeur.listeDimmerColor.Add(this);

            Trichromie[] trichromies;
            trichromies = GetComponents<Trichromie>();

            foreach (Trichromie trich in trichromies)
            {
                trich.dimmerColorMel = melangeur;
            }


        }



    }
    public void ModifierColor(PresetData p)
    {
        mPreset = p;
    }


    /// <summary>
    /// Applies the value to each beam of listeBeam in turn; indexCurrent picks the ListeProj
    /// material used when restoring on -1.
    /// </summary>
    public override void Modifier(PresetData preset, int adresse, List<int> listeBeam)
    {
        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
        {

            foreach (int c in listeBeam)
            {

                indexCurrent = c;

                ModifierPreset(preset, adresse);
            }

        }
        else
        {
            foreach (int c in listeBeam)
            {
                indexCurrent = c;
                valeurCourante = adresse;
                mPreset = preset;

                dimmerForGlow();
            }

        }

    }

    public override void Modifier(PresetData preset, int adresse)
    {
        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
        {

            ModifierPreset(preset, adresse);

        }
        else
        {
            valeurCourante = adresse;
            mPreset = preset;
            indexCurrent = 0;
            // -1 releases the channel; on a _Glow fixture nothing is repainted.
            if (adresse == -1)
            {
                return;
            }

            if (mPreset.type == lpPresetType.LP_PR_COLORDIMMER)
            {
                dimmerForGlow();
            }

        }



    }

    /// <summary>
    /// Non-glow path. On -1 the colour of the projector material at indexCurrent, or of the active
    /// light when ListeProj is empty, is copied back to the lens.
    /// </summary>
    public void ModifierPreset(PresetData preset, int adresse)
    {
        valeurCourante = adresse;
        mPreset = preset;
        if (adresse == -1)
        {
            Color coulorig;
            if (projecteur.ListeProj.Count > 0)
            {
                coulorig = projecteur.ListeProj[indexCurrent].material.GetColor("_Color");
            }
            else
            {
                coulorig = projecteur.GetLightActif(indexLight).color;
            }
            ModifierLentille(coulorig);
            return;
        }

        if (mPreset.type == lpPresetType.LP_PR_COLORDIMMER)
        {
            // col1 is the fixture's base colour; coul is refreshed before melangerAll runs, then
            // the mixer's colorRes is blended with col1 and sent to the lens and, with alpha set
            // to alphaColor, to the light.
            Color col1 = new Color(projecteur.coulRGBW[0].x, projecteur.coulRGBW[0].y, projecteur.coulRGBW[0].z);
            coul = getColor();

            melangeur.melangerAll();

            Color add = melangeCouleur(melangeur.colorRes, col1);
            ModifierLentille(add);

            add.a = projecteur.alphaColor;
            projecteur.GetLightActif(indexLight).color = add;

        }
    }

    /// <summary>
    /// Obtenir la valeur relative et normalisée.
    /// </summary>
    private float getValeur(int valeurDmx)
    {
        // Maps valeurDmx linearly from the preset's DMX range [valeurMin, valeurMax] to its
        // parameter range [ParamMin, ParamMax]; a result above 1 is read as a percentage and
        // divided by 100. Example: 0–255 mapped to 0–100 with value 128 gives 50.2, returned as
        // 0.502.
        if (mPreset != null)
        {
            float tmp = ((float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
            if (tmp <= 1)
            {
                return tmp;
            }
            else
            {
                return tmp / 100;
            }
        }
        else
        {
            return valeurDmx / limiteMax;
        }
    }



    public void ModifierLentille(Color c)
    {
        if (projecteur.lentilleMesh != null)
        {
            // Lens colours keep alpha 0; the same colour goes to slot indiceMat and to every index
            // in autreIndiceMat.
            projecteur.lentilleMesh.materials[projecteur.indiceMat].color = new Color(c.r, c.g, c.b, 0);

            if (projecteur.autreIndiceMat.Count > 0)
            {
                foreach (int indiceMateriel in projecteur.autreIndiceMat)
                {
                    projecteur.lentilleMesh.materials[indiceMateriel].color = new Color(c.r, c.g, c.b, 0);
                }
            }

        }
    }


    /// <summary>
    /// Utilisé pour les projecteurs de type glow pour écraser couleurs.
    /// </summary>
    public void dimmerForGlow()
    {
        // Glow path: the dimmer colour blended with the base colour is stored in coul, the mixer
        // is rerun and its colorRes written to pixel (0,0) of the LED texture; Apply uploads the
        // change. Nothing happens without matForGlow.
        if (projecteur.matForGlow != null)
        {

            Color col1 = new Color(projecteur.coulRGBW[0].x, projecteur.coulRGBW[0].y, projecteur.coulRGBW[0].z);
            coul = melangeCouleur(col1, getColor());

            melangeur.melangerAll();
            Color add = melangeur.colorRes;

            if (surfaceled != null)
            {
                Texture2D textureRtt = surfaceled.texDyn;
                textureRtt.SetPixel(0, 0, add);
                textureRtt.Apply();
            }

        }

    }


    public Color getColor()
    {
        if (mPreset != null)
        {
            // Scales each channel of couleur1 by the normalised value, e.g. 0.5 on red (1,0,0)
            // gives (0.5,0,0).
            float valeur = getValeur(valeurCourante);
            return new Color(mPreset.couleur1.r * valeur, mPreset.couleur1.g * valeur, mPreset.couleur1.b * valeur);
        }
        return Color.black;
    }

    public Color melangeCouleur(Color src1, Color src2)
    {
        // On a 0–255 scale each channel becomes 0.75 × (larger + average) of the two inputs,
        // truncated to int; if the brightest channel exceeds 255, all three are scaled by 255/max
        // to keep the hue. Example: pure red with pure blue gives 286, 0, 286, then 255, 0, 255.
        float echelle = 255.0f;
        int coulR = (int)(0.75f * (Mathf.Max(src1.r * echelle, src2.r * echelle) + ((src1.r * echelle + src2.r * echelle) / 2.0f)));
        int coulV = (int)(0.75f * (Mathf.Max(src1.g * echelle, src2.g * echelle) + ((src1.g * echelle + src2.g * echelle) / 2.0f)));
        int coulB = (int)(0.75f * (Mathf.Max(src1.b * echelle, src2.b * echelle) + ((src1.b * echelle + src2.b * echelle) / 2.0f)));

        int maxlum = Mathf.Max(coulR, coulV);
        maxlum = Mathf.Max(maxlum, coulB);

        if (maxlum > 255)
        {
            coulR = (coulR * 255) / maxlum;
            coulV = (coulV * 255) / maxlum;
            coulB = (coulB * 255) / maxlum;
        }
        return new Color(coulR / 255.0f, coulV / 255.0f, coulB / 255.0f);
    }



}

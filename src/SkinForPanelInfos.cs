/*
 * Re-skins the object information panel. ModifierSkin swaps the sprites of the transform, edit,
 * group, undo and placement buttons, tints the window background and whitens the close cross. It
 * reads config.windowTransparente on each call, so the window's transparency matches the setting
 * in force whenever the skin is reapplied.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelInfos : SkinGeneric
{

    public Image imFondWindow;
    public Image imCroixFermer;
    public Image imButtonPosition;
    public Image imButtonRotation;
    public Image imButtonScale;
    public Image imButtonProportion;
    public Image imButtonSupprimer;
    public Image imButtonDupliquer;
    public Image imButtonGrouper;
    public Image imButtonDegrouper;
    public Image imButtonAnnuler;
    public Image imButtonPlacementHor;
    public Image imButtonPlacementVert;
    public Image imButtonPlacementProf;
    public Image imButtonPlacementCercle;
    public Image imButtonPlacementMatrix;
    public Image imZone1;
    public Image imZone2;

    public Color fondWindow;
    public Sprite ButtonPosition;
    public Sprite ButtonRotation;
    public Sprite ButtonScale;
    public Sprite ButtonProportion;
    public Sprite ButtonSupprimer;
    public Sprite ButtonDupliquer;
    public Sprite ButtonGrouper;
    public Sprite ButtonDegrouper;
    public Sprite ButtonAnnuler;
    public Sprite ButtonPlacementHor;
    public Sprite ButtonPlacementVert;
    public Sprite ButtonPlacementProf;
    public Sprite ButtonPlacementCercle;
    public Sprite ButtonPlacementMatrix;

    /// <summary>
    /// This must be assigned. ModifierSkin dereferences it before touching any Image, so a missing
    /// reference leaves the whole panel unskinned.
    /// </summary>
    public ConfigManager config;

    void Awake()
    {
    }

    public override void ModifierSkin()
    {
        // This works on a copy of the Color struct. With transparency on, alpha becomes 0.3 while
        // fondWindow keeps its own alpha for the next call.
        Color fond = fondWindow;
        if (config.windowTransparente == true)
            fond.a = 0.3f;
        imButtonPosition.sprite = ButtonPosition;
        imButtonRotation.sprite = ButtonRotation;
        imButtonScale.sprite = ButtonScale;
        imButtonProportion.sprite = ButtonProportion;
        // Proportion is the only button that is also tinted white, so its new sprite shows in its
        // own colors.
        imButtonProportion.color = Color.white;
        imButtonSupprimer.sprite = ButtonSupprimer;
        imButtonDupliquer.sprite = ButtonDupliquer;
        imButtonGrouper.sprite = ButtonGrouper;
        imButtonDegrouper.sprite = ButtonDegrouper;
        imButtonAnnuler.sprite = ButtonAnnuler;
        imButtonPlacementHor.sprite = ButtonPlacementHor;
        imButtonPlacementVert.sprite = ButtonPlacementVert;
        imButtonPlacementProf.sprite = ButtonPlacementProf;
        imButtonPlacementCercle.sprite = ButtonPlacementCercle;
        imButtonPlacementMatrix.sprite = ButtonPlacementMatrix;
        imFondWindow.color = fond;
        imCroixFermer.color = Color.white;
        // Both zone images take the scale button sprite, because the panel has no dedicated zone
        // sprites.
        imZone1.sprite = ButtonScale;
        imZone2.sprite = ButtonScale;

    }
}

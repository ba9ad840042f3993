/*
 * Re-skins the environment panel. ModifierSkin swaps the scale button sprite, whitens the close
 * cross, and colors the window background, lowering its alpha to 0.3 when
 * config.windowTransparente is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelEnv : SkinGeneric
{

    public Image imButtonScale;
    public Image imFondWindow;
    public Image imCroixFermer;
    public Sprite ButtonScale;

    public Color FondWindow;

    public ConfigManager config;

    void Awake()
    {
    }

    public override void ModifierSkin()
    {
        // Color is a struct, so fond is a copy. Lowering its alpha never changes FondWindow, and
        // repeated calls do not compound.
        Color fond = FondWindow;
        if (config.windowTransparente == true)
            fond.a = 0.3f;
        imButtonScale.sprite = ButtonScale;
        imFondWindow.color = fond;
        imCroixFermer.color = Color.white;
    }
}

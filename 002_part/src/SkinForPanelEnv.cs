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
        if (config.windowTransparente == true)
            FondWindow.a = 0.3f;
        imButtonScale.sprite = ButtonScale;
        imFondWindow.color = FondWindow;
        imCroixFermer.color = Color.white;
    }
}

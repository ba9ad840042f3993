/*
 * Re-skins the camera capture panel. ModifierSkin recolors the window and capture backgrounds,
 * resets the close cross and the add button to white, and swaps the sprites of the add, play,
 * pause, loop toggle, duration and wait controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelCamera : SkinGeneric
{

    public Image imFondWindow;
    public Image imCroixFermer;
    public Image imFondForCapture;
    public Image imButtonPlus;
    public Image imButtonPlay;
    public Image imButtonPause;
    public Image imToggleBoucle;
    public Image imDuree;
    public Image imAttente;

    public Sprite ButtonPlus;
    public Sprite ButtonPlay;
    public Sprite ButtonPause;
    public Sprite ToggleBoucle;
    public Sprite Duree;
    public Sprite Attente;

    public Color fondWindow;
    public Color fondForCapture;

    void Awake()
    {
    }

    public override void ModifierSkin()
    {
        imFondWindow.color = fondWindow;
        imCroixFermer.color = Color.white;
        imFondForCapture.color = fondForCapture;
        // An Image's color multiplies its sprite, so the white tint lets the new add-button sprite
        // show in its own colors.
        imButtonPlus.color = Color.white;
        imButtonPlus.sprite = ButtonPlus;
        imButtonPlay.sprite = ButtonPlay;
        imButtonPause.sprite = ButtonPause;
        imToggleBoucle.sprite = ToggleBoucle;
        imDuree.sprite = Duree;
        imAttente.sprite = Attente;
    }
}

/*
 * Turns the H, S and V sliders into currentColor on every slider change and shows it in apercu;
 * unlike HSVPicker it touches no material and has no cancel.
 */
using UnityEngine;
using UnityEngine.UI;

// selecteur de couleur HSV simple (couleur des dimmers)
public class HSVPickerSimple : MonoBehaviour
{
    public Color currentColor = Color.white;
    public Slider sliderH;
    public Slider sliderS;
    public Slider sliderV;
    public Image apercu;

    void Awake()
    {
        if (sliderH != null) sliderH.onValueChanged.AddListener(delegate (float v) { ChangerHSV(); });
        if (sliderS != null) sliderS.onValueChanged.AddListener(delegate (float v) { ChangerHSV(); });
        if (sliderV != null) sliderV.onValueChanged.AddListener(delegate (float v) { ChangerHSV(); });
    }

    void ChangerHSV()
    {
        // All three sliders are needed to build the colour, so any change is ignored while one is
        // missing.
        if (sliderH == null || sliderS == null || sliderV == null)
        {
            return;
        }
        currentColor = Color.HSVToRGB(sliderH.value, sliderS.value, sliderV.value);
        if (apercu != null)
        {
            apercu.color = currentColor;
        }
    }
}

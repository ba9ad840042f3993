using UnityEngine;
using UnityEngine.UI;

// Une ligne de la fenetre des layers (LayerManager)
public class StructLayer : MonoBehaviour
{
    /// <summary>
    /// Only references to this row's widgets and its index; no behaviour here.
    /// </summary>
    public InputField nameLayer;
    public Toggle visible;
    public Toggle filaire;
    public Image color;
    public Button colorButton;
    public Button supprimer;
    public int index;
}

/*
 * Holds the references of one dimension line of the plot; myCotation defaults to this object when
 * left unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

//une cotation du plan de feu
public class Cotation : MonoBehaviour
{
    public GameObject myCotation;
    public RectTransform panelCot;
    public Image imageCot;
    public int indexColor;

    void Awake()
    {
        if (myCotation == null)
        {
            myCotation = gameObject;
        }
    }
}

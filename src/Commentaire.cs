/*
 * Holds the references of one comment on the plot; myCommentaire defaults to this object when left
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

//un commentaire du plan de feu
public class Commentaire : MonoBehaviour
{
    public GameObject myCommentaire;
    public InputField inputTexte;
    public RectTransform RectTexte;
    public int indexColor;

    void Awake()
    {
        if (myCommentaire == null)
        {
            myCommentaire = gameObject;
        }
    }
}

using UnityEngine;

// figure affichee par l'IldaManager
public class GlLines : MonoBehaviour
{
}

using UnityEngine;

// Cone du faisceau d'un projecteur : Prisme et Trichromie lisent sa position, GizmoSelect l'affiche ou le cache
public class CreateCone : MonoBehaviour
{
}

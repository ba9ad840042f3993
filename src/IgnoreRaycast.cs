using UnityEngine;

// L'icone que l'on fait glisser ne doit pas cacher la cible du dépôt aux rayons de l'interface
public class IgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
{
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Always false, so this graphic never takes UI rays and the drop target beneath it
        // receives them.
        return false;
    }
}

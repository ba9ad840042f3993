using UnityEngine;

// La sphère de la poignée de rotation X : un clic dessus démarre la rotation
public class triggerForRotationX : MonoBehaviour
{
    public RotationXobjet scriptRotation;

    private void OnMouseDown()
    {
        // Stops the background click from clearing the selection as the rotation starts.
        scriptRotation.selectionPanel.Selectionnable = false;
        scriptRotation.selection();
    }
}

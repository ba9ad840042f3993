using UnityEngine;

// rotation du pattern laser autour de Y
public class RotationY : RotationX
{
    public override void Awake()
    {
        // Base Awake runs first, so the name and axis set here win.
        base.Awake();
        nameEffets = "RotationY";
        axe = 1;
    }
}

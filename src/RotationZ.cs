using UnityEngine;

// rotation du pattern laser autour de Z
public class RotationZ : RotationX
{
    public override void Awake()
    {
        // Base Awake runs first, so the name and axis set here win.
        base.Awake();
        nameEffets = "RotationZ";
        axe = 2;
    }
}

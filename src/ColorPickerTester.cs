/*
 * Component with an empty Start and no other members, so it does nothing at runtime.
 */
using UnityEngine;
public class ColorPickerTester: MonoBehaviour
{
    void Start()
    {
    }
}

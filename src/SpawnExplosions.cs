/*
 * Unity component whose Update, called each frame while enabled, does nothing.
 */
using UnityEngine;

public class SpawnExplosions : MonoBehaviour
{
   void Update() {
   }
}

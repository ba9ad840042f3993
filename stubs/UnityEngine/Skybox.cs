// Stand-in for Unity's Skybox component: the sky material of a camera.
namespace UnityEngine
{
    public class Skybox : Behaviour
    {
        public Material material { get; set; }
    }
}

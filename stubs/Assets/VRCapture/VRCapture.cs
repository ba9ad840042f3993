// Stand-in for the VR Capture asset (RockVR, namespace VRCapture): the video recorder; nothing is rendered here, so it keeps whether it is capturing.
using UnityEngine;

namespace VRCapture
{
    public class VRCapture : MonoBehaviour
    {
        public enum StatusCode { Success, NotStarted, AlreadyStarted }

        static VRCapture instance;

        public static VRCapture Instance
        {
            get
            {
                if (instance == null) instance = new GameObject("VRCapture").AddComponent<VRCapture>();
                return instance;
            }
        }

        public bool enCapture;

        void Awake()
        {
            if (instance == null) instance = this;
        }

        public StatusCode StartCapture()
        {
            if (enCapture) return StatusCode.AlreadyStarted;
            enCapture = true;
            return StatusCode.Success;
        }

        public StatusCode StopCapture()
        {
            if (!enCapture) return StatusCode.NotStarted;
            enCapture = false;
            return StatusCode.Success;
        }
    }
}

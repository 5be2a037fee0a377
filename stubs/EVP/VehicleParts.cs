// Stand-in for EVP (a vehicle physics kit): the audio, input, effects and camera components, inert here.
using System;
using UnityEngine;

namespace EVP
{
    public class VehicleAudio : MonoBehaviour
    {
        [Serializable]
        public class EngineExtras
        {
            public float turboDumpVolume;
        }

        public EngineExtras engineExtras = new EngineExtras();
    }

    public class VehicleStandardInput : MonoBehaviour { }

    public class VehicleVisualEffects : MonoBehaviour { }

    public class VehicleViewConfig : MonoBehaviour { }

    public class VehicleTireEffects : MonoBehaviour { }
}

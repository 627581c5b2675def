namespace MelreDor
{
    using UnityEngine;

    /// <summary>
    /// Lives across scenes and hands the device's answers to the game from the main loop.
    /// </summary>
    public class Controller : MonoBehaviour
    {
        public static Controller Instance;
        public Native Native;
        public ControllerState State;

        void Awake()
        {
            Instance = this;
            Native = Native.Device;
            DontDestroyOnLoad( gameObject );
        }

        void Update()
        {
            Native.DeliverAnswers();
        }

        void OnDestroy()
        {
            if ( Instance == this ) Instance = null;
        }
    }
}

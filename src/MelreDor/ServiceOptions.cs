/*
 * Component holding the ServiceMode, which Reset sets to Local whenever the component is added or
 * reset in the editor.
 */
namespace MelreDor
{
    using UnityEngine;

    public class ServiceOptions : MonoBehaviour
    {
        [SerializeField]
        public ServiceMode Mode;

        private void Reset()
        {
            this.Mode = ServiceMode.Local;
        }
    }
}

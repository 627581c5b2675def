/*
 * Inspector component holding two URL strings and an enabled flag; Reset leaves the serialized
 * defaults as they are.
 */
namespace MelreDor
{
    using UnityEngine;

    public class ParentsOptions : MonoBehaviour
    {
        [SerializeField]
        public string AppUrl;
        [SerializeField]
        public string BrowserUrl;
        [SerializeField]
        public bool IsEnabled = true;

        private void Reset()
        {
        }
    }
}

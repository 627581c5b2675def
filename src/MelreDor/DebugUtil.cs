/*
 * Writes service messages to Unity's console under the prefix "MelreDor: ".
 */
namespace MelreDor
{
    using UnityEngine;

    public static class DebugUtil
    {
        public static void Log( string message )
        {
            Debug.Log( "MelreDor: " + message );
        }
    }
}

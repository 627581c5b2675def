/*
 * Component whose TurnContentOn and TurnContentOff log the request and then show or hide the
 * settings tile through Controller.Instance.Native; the animated flag only changes the logged
 * text.
 */
namespace MelreDor
{
    using UnityEngine;

    public class Settings : MonoBehaviour
    {
        public void Awake()
        {
        }

        public void Clear()
        {
            // Stops every coroutine started on this component.
            this.StopAllCoroutines();
        }

        public delegate void SettingsChangedCallback();

        public void TurnContentOn( bool animated )
        {
            DebugUtil.Log( "Settings -> Turn Content on " + ( animated ? "animated" : string.Empty ) ); 
            Controller.Instance.Native.ShowSettingsTile();
        }

        public void TurnContentOff( bool animated )
        {
            DebugUtil.Log( "Parents -> Turn Content off " + ( animated ? "animated" : string.Empty ) );
            Controller.Instance.Native.HideSettingsTile();
        }
    }
}

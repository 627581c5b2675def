namespace MelreDor
{
    using System.Collections.Generic;
    using NorvoRa;
    using UnityEngine;

    /// <summary>
    /// The game's door to the services and the device's native side.
    /// </summary>
    public static class Facade
    {
        public delegate void WebViewEvent();
        public static event WebViewEvent OnWebViewWillAppear;
        public static event WebViewEvent OnWebViewDidDisappear;
        public static event WebViewEvent OnParentsWebViewWillAppear;
        public static event WebViewEvent OnParentsWebViewDidDisappear;

        static Native Native { get { return Controller.Instance.Native; } }

        /// <summary>
        /// Starts the services once: the controller lives from here on, across scenes.
        /// </summary>
        public static void OnApplicationStart()
        {
            if ( Controller.Instance == null )
            {
                GameObject services = new GameObject( "MelreDor" );
                services.AddComponent<Controller>();
                services.AddComponent<Settings>();
            }
            Controller.Instance.State = ControllerState.Started;
            Native.Call( "application start" );
        }

        public static void PlayIntroMovie( string movieName )
        {
            Native.PlayMovie( movieName );
        }

        public static void PlayMovieWithProperties( string path, Color background, float delay, VideoAspectMode aspect, bool showControls, bool skippable, bool loop, bool muteMusic, bool showBranding )
        {
            Native.PlayMovie( path );
        }

        /// <summary>
        /// Shows the title screen's own GUI: the grow tool (without its promo tile when sansPromo),
        /// the settings tile, and the for-parents and settings buttons.
        /// </summary>
        public static void ShowGUI( bool animated, bool sansPromo )
        {
            Controller.Instance.State = sansPromo ? ControllerState.SansPromoVisible : ControllerState.Visible;
            Native.Call( "show grow tool" + ( sansPromo ? " sans promo" : "" ) );
            Controller.Instance.GetComponent<Settings>().TurnContentOn( animated );
            ForParents forParents = Object.FindObjectOfType<ForParents>();
            if ( forParents != null ) forParents.Show( animated ? 0.5f : 0f );
            TSSettingsButton settingsButton = Object.FindObjectOfType<TSSettingsButton>();
            if ( settingsButton != null ) settingsButton.Show();
        }

        public static void HideGUI( bool animated )
        {
            Controller.Instance.State = ControllerState.Hidden;
            Native.Call( "hide grow tool" );
            Controller.Instance.GetComponent<Settings>().TurnContentOff( animated );
            ForParents forParents = Object.FindObjectOfType<ForParents>();
            if ( forParents != null ) forParents.Hide();
            TSSettingsButton settingsButton = Object.FindObjectOfType<TSSettingsButton>();
            if ( settingsButton != null ) settingsButton.Hide();
        }

        public static bool IsParentalLockVisible()
        {
            return ParentalLock.visible;
        }

        /// <summary>
        /// On unless the promo toggle is 0.
        /// </summary>
        public static bool IsCrossPromoEnabled()
        {
            return PlayerPrefs.GetInt( Promo.PromoPrefsKey, 1 ) != 0;
        }

        public static bool IsAppInstalled( string bundleId )
        {
            return Native.IsAppInstalled( bundleId );
        }

        public static Platform GetActivePlatform()
        {
            return Native.Platform;
        }

        /// <summary>
        /// Opens a web view behind the parental gate already passed; the events tell when it
        /// appears and when the device closes it.
        /// </summary>
        public static void OpenParentalLockedWebView( string url )
        {
            if ( OnParentsWebViewWillAppear != null ) OnParentsWebViewWillAppear();
            Native.OpenWebView( url, delegate {
                if ( OnParentsWebViewDidDisappear != null ) OnParentsWebViewDidDisappear();
            } );
        }

        /// <summary>
        /// The parameters are copied, so the caller may reuse its dictionary.
        /// </summary>
        public static void TrackEvent( string eventName, Dictionary<string, object> parameters, bool timed )
        {
            Native.TrackEvent( eventName, parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>( parameters ) );
        }
    }
}

// Stand-in for the device's native side that the services call: movie player, web views, the
// parental gate screen, the settings screen and its tile, the installed-app query, analytics.
// It prints and records each call ("device ..."), and answers from settings that the host or a
// test sets; answers that a person gives on the device wait until the host gives them.
namespace MelreDor
{
    using System;
    using System.Collections.Generic;
    using NorvoRa;
    using UnityEngine;

    public class Native
    {
        public static readonly Native Device = new Native();

        public readonly List<string> Calls = new List<string>();
        public readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();
        public readonly HashSet<string> InstalledApps = new HashSet<string>();
        public Platform Platform = Platform.GooglePlay;
        public bool ForParentsAvailable = true;
        /// <summary>What the user answers when a setting asks to be confirmed.</summary>
        public bool AlertAnswer = true;

        Action<bool> gate;
        Action webViewClosed;
        readonly Queue<Action> answers = new Queue<Action>();

        /// <summary>Forgets every call, setting and open screen (a fresh device).</summary>
        public void Reset()
        {
            Calls.Clear(); Events.Clear(); InstalledApps.Clear(); answers.Clear();
            Platform = Platform.GooglePlay; ForParentsAvailable = true; AlertAnswer = true;
            gate = null; webViewClosed = null;
        }

        public void Call( string what )
        {
            Calls.Add( what );
            Host.Print( "device " + what );
        }

        public void PlayMovie( string path ) { Call( "play movie " + path ); }
        public void ShowSettingsTile() { Call( "show settings tile" ); }
        public void HideSettingsTile() { Call( "hide settings tile" ); }
        public void ShowSetting( string key, bool value ) { Call( "setting " + key + " " + ( value ? 1 : 0 ) ); }
        public bool ConfirmAlert( string key ) { Call( "confirm " + key + " " + ( AlertAnswer ? "yes" : "no" ) ); return AlertAnswer; }
        public bool IsAppInstalled( string bundleId ) { return InstalledApps.Contains( bundleId ); }

        public void TrackEvent( string name, Dictionary<string, object> parameters )
        {
            Events.Add( new KeyValuePair<string, Dictionary<string, object>>( name, parameters ) );
            var text = new List<string>();
            foreach ( var p in parameters ) text.Add( p.Key + "=" + p.Value );
            Call( "track " + name + " {" + string.Join( ", ", text ) + "}" );
        }

        public void ShowParentalGate( Action<bool> answer )
        {
            gate = answer;
            Call( "parental gate shown" );
        }

        public void OpenWebView( string url, Action closed )
        {
            webViewClosed = closed;
            Call( "web view " + url );
        }

        // ---- the person at the device (the host) ----

        public bool GateShown { get { return gate != null; } }

        /// <summary>The person answers the parental gate; the game hears it on its next frame.</summary>
        public void AnswerGate( bool passed )
        {
            Action<bool> answer = gate;
            gate = null;
            if ( answer != null ) answers.Enqueue( delegate { answer( passed ); } );
        }

        /// <summary>The person closes the web view.</summary>
        public void CloseWebView()
        {
            Action closed = webViewClosed;
            webViewClosed = null;
            if ( closed != null ) answers.Enqueue( closed );
        }

        /// <summary>Called from the main loop: hands over the answers given since the last frame.</summary>
        public void DeliverAnswers()
        {
            while ( answers.Count > 0 ) answers.Dequeue()();
        }
    }
}

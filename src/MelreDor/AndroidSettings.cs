namespace MelreDor
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Toggles shown in the device's settings screen. Each is a PlayerPrefs int, 0 or 1, under
    /// exactly its key; a missing key means its default.
    /// </summary>
    public class AndroidSettings
    {
        public abstract class Setting
        {
            public readonly string Key;
            public readonly bool Default;

            protected Setting( string key, bool defaultValue )
            {
                Key = key;
                Default = defaultValue;
            }

            public bool Value
            {
                get { return PlayerPrefs.GetInt( Key, Default ? 1 : 0 ) != 0; }
            }

            /// <summary>
            /// Called when the user changes the toggle in the device's settings screen.
            /// </summary>
            public virtual void Change( bool value )
            {
                PlayerPrefs.SetInt( Key, value ? 1 : 0 );
            }
        }

        public class ToggleSetting : Setting
        {
            public ToggleSetting( string key, bool defaultValue ) : base( key, defaultValue ) {}
        }

        /// <summary>
        /// Turning it on asks the user to confirm first.
        /// </summary>
        public class ToggleAlertSetting : Setting
        {
            public ToggleAlertSetting( string key, bool defaultValue ) : base( key, defaultValue ) {}

            public override void Change( bool value )
            {
                if ( !value || Native.Device.ConfirmAlert( Key ) )
                {
                    base.Change( value );
                }
            }
        }

        static readonly Dictionary<string, Setting> settings = new Dictionary<string, Setting>();

        public static void RegisterSetting( Setting setting )
        {
            settings[ setting.Key ] = setting;
            Native.Device.ShowSetting( setting.Key, setting.Value );
        }

        /// <summary>
        /// The device's settings screen hands a change here; unregistered keys are ignored.
        /// </summary>
        public static bool Change( string key, bool value )
        {
            Setting setting;
            if ( !settings.TryGetValue( key, out setting ) ) return false;
            setting.Change( value );
            return true;
        }
    }
}

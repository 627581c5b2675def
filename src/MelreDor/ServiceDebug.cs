/*
 * Resolves the service base URL, using a value stored in PlayerPrefs under playerPrefsBaseUrl when
 * that key exists and BaseUrlDefault otherwise, and builds the config and promo endpoint URLs from
 * it.
 */
namespace MelreDor
{
    using UnityEngine;

    public static class ServiceDebug
    {
        public static string playerPrefsBaseUrl = "MelreDorBaseUrl";
        public static string BaseUrlDefault = "https://crosspromo-api-stage.example";

        public static string BaseUrl
        {
            get
            {
                if ( PlayerPrefs.HasKey( playerPrefsBaseUrl ) )
                {
                    return PlayerPrefs.GetString( playerPrefsBaseUrl );
                }

                return BaseUrlDefault;
            }
            set
            {
                // Once stored, the value is used by BaseUrl, ConfigUrl and PromoUrl from then on.
                PlayerPrefs.SetString( playerPrefsBaseUrl, value );
            }
        }

        public static string ConfigUrl { get { return BaseUrl + "/api/appList"; } }
        public static string PromoUrl  { get { return BaseUrl + "/api/titleTile"; } }
    }
}

namespace MelreDor
{
    using System.Collections.Generic;

    // service API returns the following struct:
    // { "apps": [ { "bundle_id": "1337c0d3", "name": "Woooordz" } ] }
    // Unity's "JSONUtility" will only parse simple structures (no containers).

    public class ServiceConfigData
    {
        /// <summary>
        /// Null if the response has no matching key, because Newtonsoft leaves members it doesn't
        /// find at their default.
        /// </summary>
        public List<App> Apps { get; set; }
    }

    // promo
    public class ServicePromoData
    {
        /// <summary>
        /// All promo values are strings and stay null when the response omits them.
        /// </summary>
        public string ImageUrl { get; set; }
        public string PageUrl { get; set; }
        public string CampaignId { get; set; }
        public string CampaignName { get; set; }
        public string PromoId { get; set; }
    }

    public class App
    {
        /// <remarks>For clean Newtonsoft.Json reflection, it is best to use fields instead of properties.</remarks>
        public string BundleId;
        public string Name;
        /// <summary>
        /// These three are not in the sample response above, so they stay false or null when
        /// absent.
        /// </summary>
        public bool Installed;
        public string UrlScheme;
        public string CompanyName;
    }
}

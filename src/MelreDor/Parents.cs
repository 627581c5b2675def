namespace MelreDor
{
    /// <summary>
    /// The for-parents section; its toggle is a PlayerPrefs int under this key.
    /// </summary>
    public static class Parents
    {
        public const string ParentsPrefsKey = "MelreDorParents";
    }

    /// <summary>
    /// Cross-promotion; its toggle is a PlayerPrefs int under this key.
    /// </summary>
    public static class Promo
    {
        public const string PromoPrefsKey = "MelreDorPromo";
    }
}

namespace MelreDor
{
    using Newtonsoft.Json.Serialization;

    public class UnderscoreLowerCasePropertyNameContractResolver : DefaultContractResolver
    {
        public UnderscoreLowerCasePropertyNameContractResolver() : base() {}
        protected override string ResolvePropertyName( string propertyName )
        {
            // Each member name goes through PascalToUnderscoreCase to form its JSON key.
            return ServiceUtils.PascalToUnderscoreCase( propertyName );
        }
    }
}

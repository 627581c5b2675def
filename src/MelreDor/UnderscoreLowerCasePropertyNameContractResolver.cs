namespace MelreDor
{
    using Newtonsoft.Json.Serialization;

    public class UnderscoreLowerCasePropertyNameContractResolver : DefaultContractResolver
    {
        public UnderscoreLowerCasePropertyNameContractResolver() : base( true ) {}
        protected override string ResolvePropertyName( string propertyName )
        {
            // Each member name goes through PascalToUnderscoreCase to form its JSON key;
            // base(true) shares the contract cache.
            return ServiceUtils.PascalToUnderscoreCase( propertyName );
        }
    }
}

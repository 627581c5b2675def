namespace MelreDor
{
    using Newtonsoft.Json.Serialization;

    public class PascalCasePropertyNameContractResolver : DefaultContractResolver
    {
        /// <summary>
        /// base(true) shares Newtonsoft's contract cache between instances of this resolver.
        /// </summary>
        public PascalCasePropertyNameContractResolver() : base( true ) {}
        protected override string ResolvePropertyName(string propertyName)
        {
            // Each member name goes through UnderscoreWordsToPascalCase to form its JSON key.
            return ServiceUtils.UnderscoreWordsToPascalCase(propertyName);
        }
    }
}

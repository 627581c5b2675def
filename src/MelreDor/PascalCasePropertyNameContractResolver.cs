/*
 * Newtonsoft.Json contract resolver that maps each member name to its JSON key through
 * ServiceUtils.UnderscoreWordsToPascalCase.
 */
namespace MelreDor
{
    using Newtonsoft.Json.Serialization;

    public class PascalCasePropertyNameContractResolver : DefaultContractResolver
    {
        public PascalCasePropertyNameContractResolver() : base() {}
        protected override string ResolvePropertyName(string propertyName)
        {
            return ServiceUtils.UnderscoreWordsToPascalCase(propertyName);
        }
    }
}

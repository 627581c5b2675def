/*
 * Json.NET setting for whether a non-public default constructor may be used.
 */
namespace Newtonsoft.Json
{
  public enum ConstructorHandling
  {
    Default = 0,
    AllowNonPublicDefaultConstructor = 1,
  }
}

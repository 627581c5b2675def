/*
 * Json.NET levels for how strictly a member's presence and non-null value are required.
 */
namespace Newtonsoft.Json
{
  public enum Required
  {
    Default,
    AllowNull,
    Always,
  }
}

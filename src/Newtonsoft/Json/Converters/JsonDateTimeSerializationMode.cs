/*
 * Selects how date-time values are treated: local, UTC, unspecified or round-tripping kind.
 */
namespace Newtonsoft.Json.Converters
{
  public enum JsonDateTimeSerializationMode
  {
    Local = 0,
    Utc = 1,
    Unspecified = 2,
    RoundtripKind = 3,
  }
}

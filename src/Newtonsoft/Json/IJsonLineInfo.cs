/*
 * Exposes line and column position, with HasLineInfo to check whether position data exists.
 */
namespace Newtonsoft.Json
{
  public interface IJsonLineInfo
  {
    int LinePosition { get; }

    bool HasLineInfo();

    int LineNumber { get; }
  }
}

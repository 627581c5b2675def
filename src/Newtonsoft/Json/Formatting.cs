/*
 * Chooses between compact JSON output and indented output.
 */
namespace Newtonsoft.Json
{
  public enum Formatting
  {
    None,
    Indented,
  }
}

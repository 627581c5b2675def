/*
 * Chooses whether null-valued members are written out or skipped.
 */
namespace Newtonsoft.Json
{
  public enum NullValueHandling
  {
    Include,
    Ignore,
  }
}

/*
 * Chooses whether a self-referencing loop raises an error, is skipped, or is serialized.
 */
namespace Newtonsoft.Json
{
  public enum ReferenceLoopHandling
  {
    Error,
    Ignore,
    Serialize,
  }
}

/*
 * Chooses whether unknown members in the input are ignored or raise an error.
 */
namespace Newtonsoft.Json
{
  public enum MissingMemberHandling
  {
    Ignore,
    Error,
  }
}

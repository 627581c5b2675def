/*
 * Chooses whether existing objects are reused, replaced, or decided automatically when
 * deserializing.
 */
namespace Newtonsoft.Json
{
  public enum ObjectCreationHandling
  {
    Auto = 0,
    Reuse = 1,
    Replace = 2,
  }
}

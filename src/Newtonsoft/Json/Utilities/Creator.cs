/*
 * Parameterless factory delegate that returns a value of type T.
 */
namespace Newtonsoft.Json.Utilities
{
  internal delegate T Creator<T>();
}

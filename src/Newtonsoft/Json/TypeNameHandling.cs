/*
 * Flags for emitting type names; All is 3 (Objects plus Arrays) and does not include Auto, which
 * is 4.
 */
using System;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json
{
  [Flags]
  public enum TypeNameHandling
  {
    None = 0,
    Objects = 1,
    Arrays = 2,
    Auto = 4,
    All = Arrays | Objects,
  }
}

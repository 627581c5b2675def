/*
 * A non-generic dictionary view that also exposes the dictionary it wraps.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
  internal interface IWrappedDictionary : ICollection, IDictionary, IEnumerable
  {
    object UnderlyingDictionary { get; }
  }
}

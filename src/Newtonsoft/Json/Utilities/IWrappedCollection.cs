/*
 * A non-generic list view that also exposes the collection it wraps.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
  internal interface IWrappedCollection : ICollection, IEnumerable, IList
  {
    object UnderlyingCollection { get; }
  }
}

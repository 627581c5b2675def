/*
 * A sequence of JToken-derived items that can be indexed by key to yield another token sequence.
 */
using System.Collections;
using System.Collections.Generic;

namespace Newtonsoft.Json.Linq
{
  public interface IJEnumerable<T> : IEnumerable<T>, IEnumerable where T : JToken
  {
    IJEnumerable<JToken> this[object key] { get; }
  }
}

/*
 * Exposes a Type through MetadataClassType for attributes that carry one.
 */
using System;

namespace Newtonsoft.Json.Serialization
{
  internal interface IMetadataTypeAttribute
  {
    Type MetadataClassType { get; }
  }
}

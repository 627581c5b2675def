/*
 * Chooses how a schema without an id gets one: none, type name, or assembly-qualified name.
 */
namespace Newtonsoft.Json.Schema
{
  public enum UndefinedSchemaIdHandling
  {
    None,
    UseTypeName,
    UseAssemblyQualifiedName,
  }
}

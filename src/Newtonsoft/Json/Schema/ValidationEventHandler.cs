/*
 * Handler signature for schema validation events that carry ValidationEventArgs.
 */
namespace Newtonsoft.Json.Schema
{
  public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}

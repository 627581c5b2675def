/*
 * Abstracts an XML element that can attach attribute nodes and resolve namespace prefixes.
 */
namespace Newtonsoft.Json.Converters
{
  internal interface IXmlElement : IXmlNode
  {
    void SetAttributeNode(IXmlNode attribute);

    string GetPrefixOfNamespace(string namespaceURI);
  }
}

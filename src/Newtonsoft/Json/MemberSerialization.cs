/*
 * Chooses whether members are serialized unless excluded, or only when opted in.
 */
namespace Newtonsoft.Json
{
  public enum MemberSerialization
  {
    OptOut,
    OptIn,
  }
}

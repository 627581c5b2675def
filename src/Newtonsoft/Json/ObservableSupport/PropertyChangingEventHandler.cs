/*
 * Handler signature for property-changing events that carry PropertyChangingEventArgs.
 */
namespace Newtonsoft.Json.ObservableSupport
{
  public delegate void PropertyChangingEventHandler(
    object sender,
    PropertyChangingEventArgs e);
}

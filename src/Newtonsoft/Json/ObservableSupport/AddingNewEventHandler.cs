/*
 * Event handler signature taking a sender and AddingNewEventArgs for item-adding notifications.
 */
namespace Newtonsoft.Json.ObservableSupport
{
  public delegate void AddingNewEventHandler(
    object sender,
    AddingNewEventArgs e);
}

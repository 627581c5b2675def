/*
 * Lets an object raise an event before one of its property values changes.
 */
namespace Newtonsoft.Json.ObservableSupport
{
  public interface INotifyPropertyChanging
  {
    event PropertyChangingEventHandler PropertyChanging;
  }
}

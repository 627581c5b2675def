/*
 * Lets a collection raise an event whenever its contents change.
 */
namespace Newtonsoft.Json.ObservableSupport
{
  public interface INotifyCollectionChanged
  {
    event NotifyCollectionChangedEventHandler CollectionChanged;
  }
}

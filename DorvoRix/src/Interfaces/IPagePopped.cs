/*
 * Callback for when a page is popped from navigation.
 */
namespace DorvoRix.Interfaces
{
  public interface IPagePopped
  {
    void OnPopped();
  }
}

/*
 * Back-button hook returning a bool, the same shape as Xamarin.Forms Page.OnBackButtonPressed.
 */
namespace DorvoRix.Interfaces
{
  public interface IPageBack
  {
    bool OnBackButtonPressed();
  }
}

/*
 * Builds the group header template for this page's grouped list. Each header is a bold label bound
 * to the group's GroupTitle and wrapped in a ViewCell. Its background follows the app's light or
 * dark theme, using colors looked up through FindColor.
 */
using DorvoRix.Views.Base;
using Time.ViewModels.PersonSection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.PersonSection
{
  /// <summary>
  /// Logique d'interaction pour MemberDeviceRegistrationView.xaml
  /// </summary>
  public partial class MemberDeviceRegistrationView : PreferredOrientationContentPage
  {
    private DataTemplate CreateGroupHeaderTemplate()
    {
      return new DataTemplate(() =>
      {
        var label = new Label
        {
          FontFamily = "BoldFont",
          VerticalTextAlignment = TextAlignment.Center,
          Margin = new Thickness(0),
          Padding = new Thickness(0)
        };
        label.SetBinding(Label.TextProperty, "GroupTitle");
        // The factory runs once per header cell, so both theme colors are looked up again for each
        // new header.
        label.SetAppThemeColor(
          VisualElement.BackgroundColorProperty,
          FindColor("SecondaryContentPageBackground"),
          FindColor("DarkSecondaryContentPageBackground"));

        return new ViewCell { View = label };
      });
    }

    private Color FindColor(string key)
    {
      // Page resources win over application resources. A key that is missing, or that holds
      // something other than a Color, falls through to the next source and finally to
      // Color.Default.
      if (Resources != null && Resources.TryGetValue(key, out var value) && value is Color localColor)
        return localColor;
      if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value) && value is Color appColor)
        return appColor;
      return Color.Default;
    }
  }
}

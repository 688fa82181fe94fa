/*
 * Builds a popup page whose view model receives the given texts, icon and callbacks, with the icon
 * color looked up by name in the application's resources.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Eco.ViewModels.Popups;


namespace Eco.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupBaseView : PopupPage
    {
        public PopupBaseView(string title = null,
            string subTitle = null,
            string confirmButtonText = null,
            string cancelButtonText = null,
            string icon = null,
            string iconColor = null,
            Action onConfirm = null,
            Action onCancel = null)
        {
            InitializeComponent();

            // Only the icon color is converted here; an unknown or missing name reaches the view
            // model as default Color.
            BindingContext = new PopupBaseViewModel(
                title,
                subTitle,
                confirmButtonText,
                cancelButtonText,
                icon,
                GetStatusColor(iconColor),
                onConfirm,
                onCancel);
        }

        public Color GetStatusColor(string resourceName)
        {
            // A null or empty name skips the resource lookup.
            if (string.IsNullOrEmpty(resourceName)) return default;

            try
            {
                // A key holding a non-Color value also falls through to default.
                if (Application.Current.Resources.TryGetValue(resourceName, out var resource) && resource is Color color) return color;

                return default;
            }
            catch
            {
                // Any lookup exception, such as when Application.Current is null, yields default
                // instead of propagating.
                return default;
            }
        }
    }
}

/*
 * Builds a popup whose content binds to a PopupBaseViewModel made from the constructor's optional
 * texts, icon, callbacks and logout flag. The icon colour name is resolved once, at construction,
 * into a Style from the application resources. The layout hooks stack the buttons vertically in
 * portrait and horizontally in landscape, after the base layout runs.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Interfaces.Animations;
using Time.ViewModels.Popups;
using DorvoRix.Views.PopUps;

namespace Time.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupBaseView : PreferedOrientationPopup
    {
        public PopupBaseView(
            string title = null,
            string subTitle = null,
            string confirmButtonText = null,
            string cancelButtonText = null,
            string icon = null,
            string iconColor = null,
            Action onConfirm = null,
            Action onCancel = null,
            bool logout = false,
            Action<bool> onDelete = null,
            Action onOtherConfirm = null,
            string otherConfirmButtonText = null)
        {
            InitializeComponent();

            // iconColor is a resource key, not a colour value, so an unknown key passes null to
            // the view model.
            BindingContext = new PopupBaseViewModel(
                title,
                subTitle,
                confirmButtonText,
                cancelButtonText,
                icon,
                GetStatusColor(iconColor),
                onConfirm,
                onCancel,
                logout,
                onDelete,
                onOtherConfirm,
                otherConfirmButtonText);
        }

        protected override void SetupPortraitLayout()
        {
            base.SetupPortraitLayout();
            // Skips the change if SL_Buttons has not been created yet, for example if the hook
            // runs before InitializeComponent.
            if (SL_Buttons != null)
            {
                SL_Buttons.Orientation = StackOrientation.Vertical;
            }
        }

        protected override void SetupLandscapeLayout()
        {
            base.SetupLandscapeLayout();
            if (SL_Buttons != null)
            {
                SL_Buttons.Orientation = StackOrientation.Horizontal;
            }
        }

        public Style GetStatusColor(string resourceName)
        {
            // A null or empty key returns null at once, without a resource lookup.
            if (string.IsNullOrEmpty(resourceName))
            {
                return null;
            }

            try
            {
                // Intentar obtener el recurso con el nombre proporcionado
                if (Application.Current.Resources.TryGetValue(resourceName, out var result)
                    && result is Style color)
                {
                    return color;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
    }
}

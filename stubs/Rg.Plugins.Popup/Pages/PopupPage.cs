// Stand-in for the Rg.Plugins.Popup package (Rg.Plugins.Popup.Pages.PopupPage), which no feed here serves.
using Rg.Plugins.Popup.Interfaces.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// A page shown over the current page by <see cref="Services.PopupNavigation"/>, not by the
    /// page navigation.
    /// </summary>
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage));

        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty = BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        /// <summary>
        /// Set by the XAML; nothing is drawn here, so it is never run.
        /// </summary>
        public IPopupAnimation Animation
        {
            get { return (IPopupAnimation)GetValue(AnimationProperty); }
            set { SetValue(AnimationProperty, value); }
        }

        public bool CloseWhenBackgroundIsClicked
        {
            get { return (bool)GetValue(CloseWhenBackgroundIsClickedProperty); }
            set { SetValue(CloseWhenBackgroundIsClickedProperty, value); }
        }

        /// <summary>
        /// Called when the area around the popup is tapped. Returning true lets the plugin close
        /// the popup.
        /// </summary>
        protected virtual bool OnBackgroundClicked()
        {
            return CloseWhenBackgroundIsClicked;
        }

        /// <summary>
        /// Returning false lets the plugin close the popup on the back button; returning true
        /// keeps it open.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        internal bool SendBackgroundClick()
        {
            return OnBackgroundClicked();
        }
    }
}

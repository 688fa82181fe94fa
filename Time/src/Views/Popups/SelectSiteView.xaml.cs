/*
 * Shows a popup for choosing a site, bound to a SelectSiteViewModel that holds the caller's
 * confirm callback. Page appear and disappear events are passed on to the view model when it
 * implements IPageAppearing. Layout hooks from PreferedOrientationPopup switch between portrait
 * and landscape elements.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorvoRix.Interfaces;
using DorvoRix.Models;
using Rg.Plugins.Popup.Pages;
using Time.ViewModels.Popups;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.Views.PopUps;
using Time.Models;

namespace Time.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectSiteView : PreferedOrientationPopup
    {
        /// <summary>
        /// The callback goes straight to the view model, and this view never calls it.
        /// </summary>
        public SelectSiteView(Action<TemplateSite> onConfirm)
        {
            InitializeComponent();
            BindingContext = new SelectSiteViewModel(onConfirm);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The base class runs first, so the view model is told only after the popup itself has
            // appeared.
            if (BindingContext is IPageAppearing viewModelAppearing)
            {
                viewModelAppearing.OnAppearing();
            }
        }

        protected override void OnDisappearing()
        {
            // The view model is told before base teardown, which reverses the order used in
            // OnAppearing.
            if (BindingContext is IPageAppearing viewModelAppearing)
            {
                viewModelAppearing.OnDisappearing();
            }

            base.OnDisappearing();
        }

        #region Configuration
        protected override void SetupPortraitLayout()
        {
            base.SetupPortraitLayout();

            // Each control is null-checked, so any control not yet assigned is skipped rather than
            // throwing.
            if (BoxViewPortrait != null) BoxViewPortrait.IsVisible = true;
            if (BoxViewLandscape != null) BoxViewLandscape.IsVisible = false;

            if (SLHeader != null) SLHeader.Orientation = StackOrientation.Vertical;
            if (SLClosePortrait != null) SLClosePortrait.IsVisible = true;
            if (SLCloseLandscape != null) SLCloseLandscape.IsVisible = false;
        }

        protected override void SetupLandscapeLayout()
        {
            base.SetupLandscapeLayout();

            if (BoxViewPortrait != null) BoxViewPortrait.IsVisible = false;
            if (BoxViewLandscape != null) BoxViewLandscape.IsVisible = true;

            // This is the portrait setup reversed: the header lays out side by side and only the
            // landscape close area shows.
            if (SLHeader != null) SLHeader.Orientation = StackOrientation.Horizontal;
            if (SLClosePortrait != null) SLClosePortrait.IsVisible = false;
            if (SLCloseLandscape != null) SLCloseLandscape.IsVisible = true;
        }
        #endregion
    }
}

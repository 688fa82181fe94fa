/*
 * Presents a popup page from compiled XAML and binds it to a view model built from the given time
 * and scores.
 */
using Eco.ViewModels.Popups;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Enums;
using Xamarin.CommunityToolkit.UI.Views;
using Rg.Plugins.Popup.Contracts;
using Eco.ViewModels;
using Eco.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorvoRix.BralaVo.Contracts;
using System;

namespace Eco.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreInfoPopup : PopupPage
    {


        public MoreInfoPopup(DateTime time, EcoScoresResponse scores)
        {
            InitializeComponent();
            // Each popup gets a fresh view model from its constructor arguments, and the page's
            // XAML bindings resolve against it.
            BindingContext = new MoreInfoViewModel(time, scores);
        }
    }
}

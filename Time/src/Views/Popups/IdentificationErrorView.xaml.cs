/*
 * Shows a popup whose XAML is compiled at build time, and passes the confirm callback and
 * identification id list straight to a view model that becomes its binding context.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Time.ViewModels.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdentificationErrorView : PopupPage
    {
        public IdentificationErrorView(Action onConfirm, List<string> IdentificationIds)
        {
            InitializeComponent();


            // The page stores neither argument itself, so any confirm handling or list display
            // goes through the bindings to this view model.
            BindingContext = new IdentificationErrorViewModel(onConfirm, IdentificationIds);
        }
    }
}

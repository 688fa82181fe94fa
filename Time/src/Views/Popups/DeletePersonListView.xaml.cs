/*
 * Popup page that wraps a member list and a confirm callback in its view model, and passes the
 * page's appearing and disappearing events on to that view model whenever it implements
 * IPageAppearing.
 */
using System;
using System.Collections.ObjectModel;
using DorvoRix.Interfaces;
using Time.Models;
using Time.ViewModels.Popups;
using Xamarin.Forms.Xaml;

namespace Time.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeletePersonListView
    {
        public DeletePersonListView(ObservableCollection<PersonModel> members, Action onConfirm)
        {
            InitializeComponent();
            BindingContext = new DeletePersonListViewModel(members, onConfirm);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view model is told only after the base page has finished appearing.
            if (BindingContext is IPageAppearing page) page.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // The view model is told before base teardown, which reverses the order used when the
            // page appears.
            if (BindingContext is IPageAppearing page) page.OnDisappearing();
            base.OnDisappearing();
        }
    }
}

/*
 * Base page that gets the navigation service from the container. It sends the popped and
 * back-button events to a view model that implements the matching interface, and its home command
 * pops back to the root page.
 */
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.IoCContainer;
using DorvoRix.Interfaces;
using DorvoRix.Services.Navigation;
using DorvoRix.Styles;
using DorvoRix.ViewModels.Base;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvoRix.Views.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeButtonContentPage : PreferredOrientationContentPage
    {
        private readonly INavigationService navigationService;

        public HomeButtonContentPage()
        {
            InitializeComponent();

            navigationService = Container.GetRequiredService<INavigationService>();
        }

        internal void OnPopped() {
            // Does nothing unless the binding context implements IPagePopped.
            var vm = this.BindingContext as IPagePopped;
            if (vm != null) {
                vm.OnPopped();
            }
        }

        protected override bool OnBackButtonPressed() {

            var vm = this.BindingContext as IPageBack;
            if(vm!= null) {
                // The view model's result decides. In Xamarin.Forms, returning true stops the
                // default back navigation.
                return vm.OnBackButtonPressed();
            }

            return base.OnBackButtonPressed();
        }


        /// <summary>
        /// A new Command is made on each read, and each one calls PopToRootAsync.
        /// </summary>
        public ICommand GoHomeCommand
        {
            get
            {
                return new Command(async () =>
                {
                        await navigationService.PopToRootAsync();
                });
            }
        }


    }
}

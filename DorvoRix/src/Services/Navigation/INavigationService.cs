/*
 * View-model-first navigation: pages are addressed by their BaseViewModel type, optionally with a
 * parameter, and CreatePage builds the page for such a type. It also trims the back stack, pops to
 * root, goes back, and shows and closes popups.
 */
using System;
using System.Threading.Tasks;
using MvvmHelpers;
using Xamarin.Forms;

namespace DorvoRix.Services.Navigation
{
    public interface INavigationService
    {
        BaseViewModel PreviousPageViewModel { get; }

        void Initialize();

        Task NavigateToAsync<TViewModel>(bool keepLastFromBackStack) where TViewModel : BaseViewModel;

        Task NavigateToAsync<TViewModel>(bool keepLastFromBackStack, object parameter) where TViewModel : BaseViewModel;

        Task RemoveLastFromBackStackAsync(Type previousType = null);

        Task RemoveBackStackAsync();

        Task PopToRootAsync();

        bool DoesNavStackContainViewModel(Type viewModelType);

        /// <summary>
        /// Takes a parameter named viewType, unlike the view model type that
        /// DoesNavStackContainViewModel receives.
        /// </summary>
        bool DoesPopUpNavStackContainViewModel(Type viewType);

        Task GoBack(Type previousType = null);

        Task ShowPopupAsync<TViewModel>() where TViewModel : BaseViewModel;

        Task ShowPopupAsync<TViewModel>(object parameter) where TViewModel : BaseViewModel;

        Task ClosePopupsAsync();

        Page CreatePage(Type viewModelType, object parameter);
    }
}

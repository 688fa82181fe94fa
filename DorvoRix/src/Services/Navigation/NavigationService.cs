using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmHelpers;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace DorvoRix.Services.Navigation
{
    /// <summary>
    /// View-model-first navigation. The page of a view model is the type named like the view model
    /// with "Model" left out (Enrollment.ViewModels.MainViewModel → Enrollment.Views.MainView), in
    /// the view model's assembly. A page that gets no view model from its XAML gets one from the
    /// container; the navigation parameter goes to the page's NavigationContext.Param, which the
    /// page binds to its view model.
    /// </summary>
    public class NavigationService : INavigationService
    {
        public BaseViewModel PreviousPageViewModel
        {
            get
            {
                IReadOnlyList<Page> stack = Navigation?.NavigationStack;
                if (stack == null || stack.Count < 2)
                {
                    return null;
                }

                return stack[stack.Count - 2].BindingContext as BaseViewModel;
            }
        }

        private INavigation Navigation => (Application.Current?.MainPage as NavigationPage)?.Navigation;

        public void Initialize()
        {
            Application.Current.MainPage = new NavigationPage();
        }

        public Task NavigateToAsync<TViewModel>(bool keepLastFromBackStack) where TViewModel : BaseViewModel
        {
            return NavigateToAsync<TViewModel>(keepLastFromBackStack, null);
        }

        public async Task NavigateToAsync<TViewModel>(bool keepLastFromBackStack, object parameter) where TViewModel : BaseViewModel
        {
            Page page = CreatePage(typeof(TViewModel), parameter);

            if (!(Application.Current.MainPage is NavigationPage navigationPage))
            {
                Application.Current.MainPage = new NavigationPage(page);
                return;
            }

            Page previous = navigationPage.CurrentPage;
            await navigationPage.PushAsync(page);

            if (!keepLastFromBackStack && previous != null && navigationPage.Navigation.NavigationStack.Contains(previous))
            {
                navigationPage.Navigation.RemovePage(previous);
            }
        }

        /// <summary>
        /// Removes the page below the current one; with previousType, the nearest page below the
        /// current one whose view model is of that type (none: nothing is removed).
        /// </summary>
        public Task RemoveLastFromBackStackAsync(Type previousType = null)
        {
            INavigation navigation = Navigation;
            if (navigation == null)
            {
                return Task.CompletedTask;
            }

            IReadOnlyList<Page> stack = navigation.NavigationStack;
            for (int i = stack.Count - 2; i >= 0; i--)
            {
                if (previousType == null || stack[i].BindingContext?.GetType() == previousType)
                {
                    navigation.RemovePage(stack[i]);
                    break;
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Removes every page below the current one, so back leaves the app.
        /// </summary>
        public Task RemoveBackStackAsync()
        {
            INavigation navigation = Navigation;
            if (navigation == null)
            {
                return Task.CompletedTask;
            }

            foreach (Page page in navigation.NavigationStack.Take(navigation.NavigationStack.Count - 1).ToList())
            {
                navigation.RemovePage(page);
            }

            return Task.CompletedTask;
        }

        public async Task PopToRootAsync()
        {
            INavigation navigation = Navigation;
            if (navigation != null)
            {
                await navigation.PopToRootAsync();
            }
        }

        public bool DoesNavStackContainViewModel(Type viewModelType)
        {
            IReadOnlyList<Page> stack = Navigation?.NavigationStack;
            return stack != null && stack.Any(page => page.BindingContext?.GetType() == viewModelType);
        }

        public bool DoesPopUpNavStackContainViewModel(Type viewType)
        {
            return PopupNavigation.Instance.PopupStack.Any(page => page.GetType() == viewType || page.BindingContext?.GetType() == viewType);
        }

        /// <summary>
        /// Goes back one page; with previousType, back past the nearest page whose view model is of
        /// that type (the pages above it go too).
        /// </summary>
        public async Task GoBack(Type previousType = null)
        {
            INavigation navigation = Navigation;
            if (navigation == null || navigation.NavigationStack.Count < 2)
            {
                return;
            }

            IReadOnlyList<Page> stack = navigation.NavigationStack;
            int target = stack.Count - 1;
            if (previousType != null)
            {
                for (int i = stack.Count - 1; i >= 1; i--)
                {
                    if (stack[i].BindingContext?.GetType() == previousType)
                    {
                        target = i;
                        break;
                    }
                }
            }

            // The pages between the target and the current page go without animation, then the
            // current page is popped, which shows the page below the target.
            for (int i = stack.Count - 2; i >= target; i--)
            {
                navigation.RemovePage(stack[i]);
            }

            await navigation.PopAsync();
        }

        public Task ShowPopupAsync<TViewModel>() where TViewModel : BaseViewModel
        {
            return ShowPopupAsync<TViewModel>(null);
        }

        public async Task ShowPopupAsync<TViewModel>(object parameter) where TViewModel : BaseViewModel
        {
            if (!(CreatePage(typeof(TViewModel), parameter) is PopupPage popup))
            {
                throw new InvalidOperationException($"The view of {typeof(TViewModel).FullName} is not a popup page.");
            }

            await PopupNavigation.Instance.PushAsync(popup);
        }

        public async Task ClosePopupsAsync()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAllAsync();
            }
        }

        public Page CreatePage(Type viewModelType, object parameter)
        {
            Type pageType = GetPageTypeForViewModel(viewModelType);
            if (pageType == null)
            {
                throw new InvalidOperationException($"No view found for {viewModelType.FullName}.");
            }

            var page = (Page)Activator.CreateInstance(pageType);

            if (page.BindingContext == null)
            {
                page.BindingContext = IoCContainer.Container.ServiceProvider?.GetService(viewModelType);
            }

            // Only a given parameter is handed on: pushing null through a page's two-way Param
            // binding would overwrite what its view model holds.
            if (parameter != null)
            {
                NavigationContext.SetParam(page, parameter);
            }

            return page;
        }

        private static Type GetPageTypeForViewModel(Type viewModelType)
        {
            string viewName = viewModelType.FullName.Replace("Model", string.Empty);
            Type viewType = viewModelType.Assembly.GetType(viewName);
            return viewType != null && typeof(Page).IsAssignableFrom(viewType) ? viewType : null;
        }
    }
}

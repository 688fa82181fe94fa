/*
 * Backs the app shell flyout. ReloadSession copies the signed-in login held by the session service
 * into bindable properties for name, avatar, theme, token and unit switching, and the commands act
 * on the shell. The theme commands work as a pair: SwitchDarkTheme flips DarkTheme, and
 * ToggledDarkTheme writes the current value onto the login, applies it to the app and saves it
 * through LoginDao. Logout and vehicle selection close the flyout first, then navigate. The
 * properties stay empty until ReloadSession runs, and they keep their old values when no login is
 * present.
 */
using MvvmHelpers;

using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;

using Microsoft.Extensions.DependencyInjection;

using Rg.Plugins.Popup.Services;

using Time.Database.Daos;
using Time.Models;
using Time.Services.Session;
using Time.Views.Popups;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace Time.ViewModels
{
    public class AppShellViewModel : BaseViewModel
    {
        private readonly ISessionService session;
        private readonly LoginDao loginDao;

        private string name;
        private bool darkTheme;
        private bool isVehicle;
        private string vehicleCategory;
        private string version;
        private ImageSource avatar;
        private string applicationToken;
        private bool switchUnit;

        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        public bool DarkTheme
        {
            get => darkTheme;
            set => SetProperty(ref darkTheme, value);
        }

        public bool IsVehicle
        {
            get => isVehicle;
            set => SetProperty(ref isVehicle, value);
        }

        public string VehicleCategory
        {
            get => vehicleCategory;
            set => SetProperty(ref vehicleCategory, value);
        }

        public string Version
        {
            get => version;
            set => SetProperty(ref version, value);
        }

        public ImageSource Avatar
        {
            get => avatar;
            set => SetProperty(ref avatar, value);
        }

        public string ApplicationToken
        {
            get => applicationToken;
            set => SetProperty(ref applicationToken, value);
        }

        public bool SwitchUnit
        {
            get => switchUnit;
            set => SetProperty(ref switchUnit, value);
        }

        public AppShellViewModel()
        {
            // Resolved from the app's service provider, which must be built before this view model
            // is created; GetRequiredService throws if no ISessionService is registered.
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            loginDao = new LoginDao();
        }

        /// <summary>
        /// Each read of this and the other command properties builds a new Command instance.
        /// </summary>
        public ICommand LogOutCommand =>
             new Command(async () =>
            {
                await Logout();
            });

        public ICommand ToggledDarkThemeCommand =>
            new Command(async () =>
            {
                await ToggledDarkTheme();
            });

        public ICommand SwitchDarkThemeCommand =>
            new Command(async () =>
            {
                await SwitchDarkTheme();
            });

        public ICommand SelectVehicleCommand =>
             new Command( async () =>
             {
                 await SelectVehicle();
             });

        public ICommand CloseFlyoutCommand => new Command(CloseFlyout);

        private void CloseFlyout(object obj)
        {
            Shell.Current.FlyoutIsPresented = false;
        }

        private async Task SelectVehicle()
        {
            Shell.Current.FlyoutIsPresented = false;
            // The bool is interpolated through its ToString value, so the route becomes
            // SelectVehicleView?QPFilterAppToken=True.
            await Shell.Current.GoToAsync($"SelectVehicleView?QPFilterAppToken={ true }");
        }

        private async Task SwitchDarkTheme()
        {
            // Changes only the bound property; the login is updated and saved when
            // ToggledDarkTheme runs.
            DarkTheme = !DarkTheme;
        }

        private async Task ToggledDarkTheme()
        {
            // Skipped when no login exists, so the theme choice is then neither applied nor
            // stored.
            if (session.Login != null)
            {
                session.Login.DarkTheme = darkTheme;
                Application.Current.UserAppTheme = DarkTheme ? OSAppTheme.Dark : OSAppTheme.Light;
                await loginDao.Update(session.Login);
            }
        }

        private async Task Logout()
        {
            Shell.Current.FlyoutIsPresented = false;

            // The popup calls this with the user's choice of whether to delete local data; the
            // session is ended before navigating to the commissioning route and clearing the
            // navigation stack.
            Action<bool> logoutCallback = async (bool deleteData) =>
            {
                await session.Logout(deleteData);

                await Shell.Current.GoToAsync("//CommisioningCodeView");
                await Shell.Current.Navigation.PopToRootAsync();
            };

            LogoutView logoutView = new LogoutView(logoutCallback);
            await PopupNavigation.Instance.PushAsync(logoutView);
        }

        public void ReloadSession()
        {
            // Version is refreshed even when no login exists; in that case everything below keeps
            // its previous values.
            Version = AppInfo.VersionString;

            if (session.Login != null)
            {
                // A stored preference wins; without one the flag follows the theme the system
                // currently requests.
                if (session.Login.DarkTheme.HasValue)
                    DarkTheme = session.Login.DarkTheme.Value;
                else
                {
                    OSAppTheme currentTheme = Application.Current.RequestedTheme;
                    DarkTheme = currentTheme == OSAppTheme.Dark ? true : false;
                }

                // PERSONAL means a person is signed in; any other view shows the vehicle instead.
                // VehicleCategory is not cleared for a person.
                if (session.Login.AppView == TimeAppView.PERSONAL)
                {
                    IsVehicle = false;
                    Name = session.Login.RelatedPersonName;

                    // The stream factory reads the byte array from the session's login each time
                    // the image source opens it, giving a fresh MemoryStream per load.
                    if (session.Login.RelatedPersonAvatarByteArr != null)
                        Avatar = ImageSource.FromStream(() => new MemoryStream(session.Login.RelatedPersonAvatarByteArr));
                    else
                        Avatar = null;
                }
                else
                {
                    IsVehicle = true;
                    VehicleCategory = session.Login.RelatedUnitCategory;
                    Name = session.Login.RelatedUnitName;

                    if (session.Login.RelatedUnitAvatarByteArr != null)
                        Avatar = ImageSource.FromStream(() => new MemoryStream(session.Login.RelatedUnitAvatarByteArr));
                    else
                        Avatar = null;
                }

                // The token is exposed only for application-token logins and cleared otherwise, so
                // it never carries another kind of login value.
                if (session.Login.ValueType == LoginValueType.APPLICATION_TOKEN)
                {
                    ApplicationToken = session.Login.Value;
                }
                else
                {
                    ApplicationToken = null;
                }

                // A missing value counts as false.
                if (session.Login.SwitchUnit.HasValue)
                    SwitchUnit = session.Login.SwitchUnit.Value;
                else
                    SwitchUnit = false;
            }
        }
    }
}

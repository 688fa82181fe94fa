/*
 * Builds a list of people allowed to drive and handles picking one of them, or picking nobody. The
 * list holds the session user first, then any selected persons, each passing the same eligibility
 * check. When the page is opened with the go-back query value set, a pick only navigates back with
 * the chosen person id. Otherwise the pick goes to the gateway as a driver change for the
 * session's unit. On success it is copied into the local driver table and the session lists, which
 * also resets their driver, selection and passenger-badge flags. Error replies lead to a
 * wrong-unit flow, a driver reset for a person without status, or a retry screen that runs the
 * same method again.
 */
namespace Time.ViewModels.VehicleSection
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Database.Daos;
    using Database.Tables;
    using Microsoft.Extensions.DependencyInjection;
    using MvvmHelpers;
    using Rg.Plugins.Popup.Services;
    using Services.Location;
    using DorvoRix.Services.Logging;
    using DorvoRix.BralaVo;
    using DorvoRix.BralaVo.Contracts;
    using Time.Models;
    using Time.Services.Session;
    using Time.Views.Popups;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    /// <summary>
    /// Shell fills QPGoBack from the navigation query parameter of the same name.
    /// </summary>
    [QueryProperty(nameof(QPGoBack), nameof(QPGoBack))]
    public class SelectDriverViewModel : BaseViewModel
    {
        private readonly ISessionService session;
        private readonly IBralaVoService gateway;
        private readonly ILogService logService;
        /// <summary>
        /// Decides in SelectDriver whether a pick is only handed back to the previous page or
        /// committed through the gateway.
        /// </summary>
        private bool goBack;

        public ObservableCollection<PersonModel> DriverList { get; set; }

        public string QPGoBack
        {
            get => goBack.ToString();

            set
            {
                // The value is unescaped before parsing, and anything that does not parse as a
                // bool, such as "yes", sets goBack to false.
                value = Uri.UnescapeDataString(value);
                if (bool.TryParse(value, out var isValueSet))
                {
                    SetProperty(ref goBack, isValueSet, nameof(QPGoBack));
                }
                else
                {
                    SetProperty(ref goBack, false, nameof(QPGoBack));
                }
            }
        }

        /// <summary>
        /// Passing null means no driver. Back-navigation then reports -1, and the gateway request
        /// carries a null person id.
        /// </summary>
        public ICommand AllPassengersCommand => new Command(async () => await SelectDriver(null));

        public ICommand SelectDriverCommand => new Command<PersonModel>(
            async (item) => await SelectDriver(item));

        public SelectDriverViewModel()
        {
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            logService = App.ServiceProvider.GetRequiredService<ILogService>();

            DriverList = new ObservableCollection<PersonModel>();

            // The session user is added before the selected persons, and no duplicate check is
            // made between them.
            if (this.IsAllowedToBeDriver(session.User))
            {
                DriverList.Add(session.User);
            }

            foreach (var item in session.SelectedPersons)
            {
                if (this.IsAllowedToBeDriver(item))
                {
                    DriverList.Add(item);
                }
            }
        }

        private bool IsAllowedToBeDriver(PersonModel person)
        {
            // A person qualifies only when non-null, marked CanBeDriver, and carrying neither
            // PassengerBadge nor NeverDriver.
            return person != null && person.CanBeDriver && !person.PassengerBadge && !person.NeverDriver;
        }

        private async Task SelectDriver(PersonModel obj)
        {
            IsBusy = true;

            if (goBack)
            {
                // For example, picking person 42 navigates to "..?QPSelectedDriver=42", while a
                // null pick sends -1.
                await Shell.Current.GoToAsync($"..?QPSelectedDriver={obj?.PersonId ?? -1}");
            }
            else
            {
                var driverDao = new DriverDao();
                // When this returns null, no request is sent and the method only clears IsBusy.
                var activeDrivers = await driverDao.SelectDrivers((long)session.Login.RelatedUnit, true);
                if (activeDrivers != null)
                {
                    // The location is optional. When it is null, the request is sent without a
                    // Coordinate.
                    var coordinate = await App.ServiceProvider.GetRequiredService<ILocationService>().GetGpsLocationAsync();
                    var response = await gateway.PostChangeDriver(new PersonDriverRequest()
                    {
                        Person = new PersonIdentificationMo()
                        {
                            Person = obj?.PersonId
                        },
                        Unit = (long)session.Login.RelatedUnit,
                        Coordinate = coordinate == null ? null : new DorvoRix.BralaVo.Contracts.Coordinate()
                        {
                            Latitude = coordinate.Latitude,
                            Longitude = coordinate.Longitude
                        }
                    });
                    if (response.Item1.Success)
                    {
                        // Every stored driver currently marked is cleared and the chosen person is
                        // marked, so at most one remains a driver. A chosen person who was already
                        // driver is updated twice, first cleared and then set.
                        foreach (var activeDriver in activeDrivers)
                        {
                            if (activeDriver.IsDriver)
                            {
                                activeDriver.IsDriver = false;
                                await driverDao.Update(activeDriver);
                            }

                            if (obj != null && activeDriver.PersonId == obj.PersonId)
                            {
                                activeDriver.IsDriver = true;
                                await driverDao.Update(activeDriver);
                            }
                        }

                        session.DriverList.ForEach(x =>
                        {
                            x.IsDriver = false;
                            x.IsSelected = false;
                            x.PassengerBadge = false;
                        });
                        // Clearing SelectedPersons means a later driver list built from the
                        // session holds at most the user.
                        session.SelectedPersons.Clear();
                        if (obj != null)
                        {
                            // The flag is set in both the session list and this page's list, so
                            // views bound to either show the new driver.
                            session.DriverList.FirstOrDefault(x => x.PersonId == obj.PersonId).IsDriver = true;
                            DriverList.FirstOrDefault(x => x.PersonId == obj.PersonId).IsDriver = true;

                            // The timer callback returns false, so the page is popped once after
                            // 0.2 seconds. With a null pick the page stays open.
                            Device.StartTimer(TimeSpan.FromSeconds(0.2), () =>
                            {
                                Shell.Current.Navigation.PopAsync();
                                return false;
                            });
                        }
                    }
                    else if (session.Login.AppView.Equals(TimeAppView.VEHICLE) &&
                        response.Item1?.Content != null &&
                        response.Item1.Content.Contains(ReasonPhrase.WRONG_ASSOCIATION.ToString()))
                    {
                        // This branch applies only in the vehicle app view when the reply names a
                        // wrong association. It logs the unit value, returns to the root page,
                        // opens vehicle selection with the app-token filter, and then shows a
                        // popup.
                        logService.LogError(new Exception("Wrong unit association"), new()
                        {
                            { "VALUE", session.Login.RelatedUnit.ToString() }
                        });

                        await Shell.Current.Navigation.PopToRootAsync();
                        await Shell.Current.GoToAsync($"SelectVehicleView?QPFilterAppToken={true}");

                        await PopupNavigation.Instance.PushAsync(new WrongUnitAssociation());
                    }
                    else
                    {
                        // A person without status resets all stored drivers and session flags,
                        // much like the success path but with no new driver marked.
                        if (response.Item1?.Content != null &&
                            response.Item1.Content.Contains(ReasonPhrase.ERROR_PERSON_WITHOUT_STATUS.ToString()))
                        {
                            foreach (var item in activeDrivers)
                            {
                                if (item.IsDriver)
                                {
                                    item.IsDriver = false;
                                    await driverDao.Update(item);
                                }
                            }

                            session.DriverList.ForEach(x =>
                            {
                                x.IsDriver = false;
                                x.IsSelected = false;
                                x.PassengerBadge = false;
                            });
                            session.SelectedPersons.Clear();

                            await PopupNavigation.Instance.PushAsync(new DriverWithoutStatusPopup());
                            await Shell.Current.Navigation.PopAsync();
                        }
                        else
                        {
                            // Any other failure shows a retry screen whose callback reruns
                            // SelectDriver with the same person, which reloads the drivers and
                            // resends the request.
                            await SaveFailedErrorView.Show(
                            async () =>
                            {
                                await SelectDriver(obj);
                            });
                        }
                    }
                }

                driverDao = null;
                activeDrivers = null;
            }

            // Reached after every branch, including the go-back path and a null driver list.
            IsBusy = false;
        }
    }
}

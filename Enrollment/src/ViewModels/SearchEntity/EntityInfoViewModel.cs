/*
 * Fills an entity info screen from an EntityInfoDataModel. Assigning EntityInfo starts Init, which
 * reads the unit or, failing that, the consumable to set the title and type name. For a unit it
 * also decodes an IXDALIN identifier into a bare tool number and serial number. It then rebuilds
 * AttributesStackLayout from the sorted custom fields. Loading is true from construction until an
 * Init run reaches its end, and EditInfo passes the same EntityInfo object on to the edit screen.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Extensions;
using Enrollment.Utils.Comparer;
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Navigation;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.Utils.Ixdalin;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Enrollment.ViewModels.SearchEntity
{
    /// <summary>
    /// The constructor does not supply the data. It arrives through the EntityInfo setter, so the
    /// screen stays in the loading state until a model is assigned.
    /// </summary>
    public class EntityInfoViewModel : BaseViewModel
    {
        private readonly INavigationService navigationService;
        /// <summary>
        /// Guards AttributesStackLayout.Children while Init clears and refills it. One instance is
        /// created per view model in the constructor.
        /// </summary>
        readonly object lockObject;

        private EntityInfoDataModel entityInfo;
        public EntityInfoDataModel EntityInfo
        {
            get => entityInfo;
            set
            {
                // A null value is ignored and leaves the current info, title and attributes as
                // they were.
                if (value == null)
                    return;

                // Assigning an equal model does not rerun Init, so the attributes are not rebuilt.
                // Whether two distinct models count as equal depends on EntityInfoDataModel's
                // Equals.
                if (value.Equals(entityInfo))
                    return;

                SetProperty(ref entityInfo, value);
                // Init is async void and is not awaited. The unit and consumable paths contain no
                // await, so they finish before the setter returns. In the case with neither, the
                // setter returns at the dialog await.
                Init();
            }
        }

        /// <summary>
        /// Starts true so the screen shows as loading until the first Init finishes.
        /// </summary>
        private bool loading = true;
        public bool Loading
        {
            get => loading;
            set => SetProperty(ref loading, value);
        }

        private string entityTypeName;
        public string EntityTypeName
        {
            get => entityTypeName;
            set => SetProperty(ref entityTypeName, value);
        }

        /// <summary>
        /// One layout instance is kept for the view model's lifetime, and its children are replaced
        /// in place. The view learns of changes through the explicit OnPropertyChanged calls in
        /// Init.
        /// </summary>
        public StackLayout AttributesStackLayout { get; set; }

        /// <summary>
        /// Only Init sets this, and only to true. A later model without an IXDALIN identifier
        /// leaves the earlier value in place.
        /// </summary>
        private bool isIxdalin;
        public bool IsIxdalin
        {
            get => isIxdalin;
            set => SetProperty(ref isIxdalin, value);
        }

        private string bareToolNumber;
        public string BareToolNumber
        {
            get => bareToolNumber;
            set => SetProperty(ref bareToolNumber, value);
        }

        private string serialNumber;
        public string SerialNumber
        {
            get => serialNumber;
            set => SetProperty(ref serialNumber, value);
        }

        /// <summary>
        /// A new Command is created each time this property is read.
        /// </summary>
        public ICommand EditInfoCommand => new Command(async () => await EditInfo());
        public EntityInfoViewModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
            AttributesStackLayout = new StackLayout();
            lockObject = new object();
        }

        /// <summary>
        /// The screen is rebuilt from EntityInfo. A unit takes precedence over a consumable, and
        /// when both are null a warning dialog is shown instead.
        /// </summary>
        async void Init()
        {
            // Set again here because Init runs once for every new model assigned, not only the
            // first.
            Loading = true;
            if (EntityInfo?.Unit != null)
            {
                Title = EntityInfo.Unit.Name;
                EntityTypeName = EntityInfo.Unit.EntityTypeDescription;

                if (EntityInfo.Unit.Identifiers != null)
                {
                    // Only the first identifier of IXDALIN type is decoded, into a bare tool number
                    // and a serial number.
                    if (EntityInfo.Unit.Identifiers.Any(id => IdentifierType.LINKED_IXDALIN_IDENTIFIER.Equals(id.Type)))
                    {
                        var identifier = EntityInfo.Unit.Identifiers.First(id => IdentifierType.LINKED_IXDALIN_IDENTIFIER.Equals(id.Type));
                        // An identifier with a null or empty value is skipped, so IsIxdalin,
                        // BareToolNumber and SerialNumber keep whatever values they had.
                        if (!String.IsNullOrEmpty(identifier?.Value))
                        {
                            var ixdalin = new DorvoRix.Utils.Ixdalin.Ixdalin(identifier.Value);

                            IsIxdalin = true;
                            BareToolNumber = ixdalin.Identification.bareToolNumber;
                            SerialNumber = ixdalin.Identification.serialNumber;
                        }
                    }
                }


                if (EntityInfo.Unit.CustomFields != null)
                {
                    // The lock stops two Init runs from clearing and refilling the same
                    // StackLayout at the same time.
                    lock (lockObject)
                    {
                        // Clearing first means a repeated Init replaces the attributes rather than
                        // appending to them.
                        AttributesStackLayout.Children.Clear();
                        // The list is sorted in place, which changes the order of the model's own
                        // CustomFields.
                        EntityInfo.Unit.CustomFields.Sort(new CustomFieldComparer());

                        try
                        {
                            // If a conversion throws InvalidOperationException, the catch below
                            // ends the loop. Views already added stay, and the remaining fields
                            // are not shown.
                            for (int i = 0; i < EntityInfo.Unit.CustomFields.Count; i++)
                            {
                                // Null fields and fields with empty values are skipped, so only
                                // filled attributes are shown.
                                if (EntityInfo.Unit.CustomFields[i] != null)
                                {
                                    if (!String.IsNullOrEmpty(EntityInfo.Unit.CustomFields[i].Value))
                                    {
                                        var view = EntityInfo.Unit.CustomFields[i].ToDynamicEntry(editable: false);
                                        AttributesStackLayout.Children.Add(view);
                                    }
                                }
                            }
                        }
                        catch (InvalidOperationException ex)
                        {
                            // The logger is resolved from the app's service provider at this point
                            // because the constructor does not inject it.
                            var _logSvc = App.ServiceProvider.GetRequiredService<ILogService>();

                            // The code ENTITYINFO0001 tags this failure in the log so it can be
                            // told apart from other entries.
                            _logSvc.LogError(ex, _logSvc.DefaultProperties("ENTITYINFO0001", "failed to parse custom fields"));
                        }

                        // If no attribute survives the filtering, a "no attributes" label is shown
                        // instead of a blank area.
                        if (AttributesStackLayout.Children.Count == 0)
                        {
                            AttributesStackLayout.Children.Add(new Label
                            {
                                Text = Resources.Strings.noAttributes,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.CenterAndExpand
                            });
                        }
                    }

                    // This is raised explicitly because Children changes do not notify through the
                    // property itself.
                    OnPropertyChanged(nameof(AttributesStackLayout));
                }
                else
                {
                    // This path neither clears earlier children nor takes the lock, so any
                    // existing entries stay and the label is added after them.
                    AttributesStackLayout.Children.Add(new Label
                    {
                        Text = Resources.Strings.noAttributes,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    });
                }

            }
            else if (EntityInfo?.Consumable != null)
            {
                Title = EntityInfo.Consumable.Description;
                EntityTypeName = EntityInfo.Consumable.EntityTypeDescription;

                if (EntityInfo.Consumable.CustomFields != null)
                {
                    lock (lockObject)
                    {
                        AttributesStackLayout.Children.Clear();
                        // Sorted in place with the same comparer as the unit path, so both kinds
                        // of entity list their attributes in one consistent order.
                        EntityInfo.Consumable.CustomFields.Sort(new CustomFieldComparer());
                        // Unlike the unit path, null fields are not skipped here, and entries that
                        // convert to null are dropped.
                        EntityInfo.Consumable.CustomFields
                            .Where(customFields => !String.IsNullOrEmpty(customFields.Value))
                            .Select(field => field.ToDynamicEntry(editable: false))
                            .Where(field => field != null)
                            .ForEach(AttributesStackLayout.Children.Add);

                        // Reached when every field had an empty value, every conversion returned
                        // null, or the list was empty.
                        if (AttributesStackLayout.Children.Count == 0)
                        {
                            AttributesStackLayout.Children.Add(new Label
                            {
                                Text = Resources.Strings.noAttributes,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.CenterAndExpand
                            });
                        }
                    }

                    OnPropertyChanged(nameof(AttributesStackLayout));
                }
                else
                {
                    AttributesStackLayout.Children.Add(new Label
                    {
                        Text = Resources.Strings.noAttributes,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    });
                }
            }
            else
            {
                // Reached when the model has neither a unit nor a consumable. Title,
                // EntityTypeName and the attributes keep their values from any earlier Init.
                await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                    message: Resources.Strings.errorLoadingData,
                    title: Resources.Strings.alertError,
                    closeDialogAfter: 2000)
                );
            }
            // Loading is reset only when Init reaches the end. An exception thrown earlier leaves
            // it true.
            Loading = false;
        }

        async Task EditInfo()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                // The same EntityInfo instance goes to the edit screen, including custom field
                // lists that Init has already sorted in place.
                await navigationService.NavigateToAsync<EditEntityInfoViewModel>(true, EntityInfo);
            });
        }
    }
}

/*
 * Creates and edits assets and consumables through the Enrollment app's view models, then checks
 * what the gateway stored; it also holds the Steps shared with the configuration tests. Steps
 * signs in, resolves services from the app's provider, opens pages through its navigation service
 * and reads the page and popups the user would see. Each test class calls SignedInAtDepotBoom in
 * its constructor and ClosePopups when disposed. The tests fill DynamicEntry fields found by
 * definition id, save, and then poll the gateway or the shown page.
 */
using System;
using System.Linq;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Enums;
using DorvoRix.Services.Navigation;
using DorvoRix.ViewModels.PopUps;
using Enrollment.CustomComponents.DynamicEntry;
using Enrollment.Extensions;
using Enrollment.Models;
using Enrollment.Services.Location;
using Enrollment.ViewModels.DetailsConsumable;
using Enrollment.ViewModels.SearchEntity;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace DorvoRix.Tests.Enrollment
{
    /// <summary>
    /// The steps every Enrollment job test takes: signed in as anna at Depot Boom, pages opened through
    /// App's navigation service, popups and pages awaited as the user sees them.
    /// </summary>
    internal static class Steps
    {
        public static void SignedInAtDepotBoom(EnrollmentAppFixture enrollment)
        {
            // Preferences are cleared first so that nothing a previous test stored carries over;
            // the username is set after sign-in.
            Preferences.Clear();
            enrollment.SignIn();
            Preferences.Set("username", "anna");
            Service<INavigationService>().Initialize();
            // Every test works at location 802, Depot Boom.
            Service<ILocationService>().SetLocation(new LocationModel { Id = 802, Description = "Depot Boom", Lat = 51.087, Lon = 4.366 });
        }

        /// <summary>
        /// GetRequiredService throws when the type is not registered in the app.
        /// </summary>
        public static T Service<T>() => global::Enrollment.App.ServiceProvider.GetRequiredService<T>();

        public static IBralaVoService Gateway => Service<IBralaVoService>();

        /// <summary>
        /// The view model of the top page, or null when no page is current; the cast fails unless
        /// MainPage is a NavigationPage.
        /// </summary>
        public static object Shown => ((NavigationPage)Application.Current.MainPage).CurrentPage?.BindingContext;

        /// <summary>
        /// LastOrDefault picks the topmost popup of that type, or null when none is open.
        /// </summary>
        public static T Popup<T>() where T : class => PopupNavigation.Instance.PopupStack.Select(p => p.BindingContext).OfType<T>().LastOrDefault();

        public static T Open<T>(object parameter) where T : MvvmHelpers.BaseViewModel
        {
            // Blocks until navigation finishes, then fails the test unless the shown page's view
            // model is a T.
            Service<INavigationService>().NavigateToAsync<T>(true, parameter).Wait();
            return Assert.IsType<T>(Shown);
        }

        /// <summary>
        /// Pops without animation and waits, so the next test starts with no popup open.
        /// </summary>
        public static void ClosePopups() => PopupNavigation.Instance.PopAllAsync(false).Wait();


        /// <summary>
        /// The dialog that comes up is closed as the user (or its timer) closes it.
        /// </summary>
        public static void Dismiss()
        {
            Waits.Eventually(() => Popup<DialogViewModel>() != null, "a dialog comes up");
            Popup<DialogViewModel>().ExitCommand.Execute(null);
        }
    }

    /// <summary>
    /// Creating and editing assets and consumables with their custom fields.
    /// </summary>
    [Collection("Enrollment")]
    public class CreateJobsTests : IDisposable
    {
        public CreateJobsTests(EnrollmentAppFixture enrollment)
        {
            Steps.SignedInAtDepotBoom(enrollment);
        }

        public void Dispose() => Steps.ClosePopups();

        /// <summary>
        /// Single throws unless exactly one entry of type T has this definition id.
        /// </summary>
        private static T Entry<T>(Layout<View> fields, long definition) where T : DynamicEntry => fields.Children.OfType<T>().Single(e => e.Id == definition);

        [Fact]
        public void CreatedAssetIsStoredWithItsCustomFieldsAndShown()
        {
            // The server's asset custom fields; the test relies on definition 1 being a text field
            // and definition 7 a person field.
            var (_, fields) = Steps.Gateway.GetCustomFields("UNITS", null, true).Result;
            var create = Steps.Open<CreateEntityViewModel>(new EntityType { CustomFields = fields, LinkType = LinkType.ASSET });
            create.Name.Value = "Drill created by test";
            Entry<TextEntry>(create.CustomFieldsView, 1).Value = "SN-CREATE-1";
            Entry<EntityEntry>(create.CustomFieldsView, 7).Value = new EntitySummaryMo { Id = 1006, Description = "Frank Dubois" };

            create.SaveCommand.Execute(null);
            // The dialog shown after saving must be closed before the new asset's info opens.
            Steps.Dismiss();

            Waits.Eventually(() => Steps.Shown is EntityInfoViewModel, "the new asset's info opens");
            // The saved unit is read back from the gateway by the id that the info page shows.
            var unit = Steps.Gateway.GetUnitById(((EntityInfoViewModel)Steps.Shown).EntityInfo.Unit.Id).Result.Item2;
            Assert.Equal("Drill created by test", unit.Name);
            Assert.Equal("SN-CREATE-1", unit.CustomFields.Single(f => f.DefinitionId == 1).Value);
            // A person field is stored by the chosen entity's id.
            Assert.Equal(1006, unit.CustomFields.Single(f => f.DefinitionId == 7).EntityId);
        }

        [Fact]
        public void EditedConsumableFieldsArePutAndShownAgain()
        {
            var consumable = Steps.Gateway.GetConsumableById(503).Result.Item2;
            Steps.Open<DetailsConsumableInfoViewModel>(new TagScanResult { TagInfoResponse = new TagInfoResponse { Consumable = consumable, LinkedItemType = LinkType.CONSUMABLE } });
            var info = Steps.Open<EntityInfoViewModel>(new EntityInfoDataModel { Consumable = consumable });
            info.EditInfoCommand.Execute(null);
            // Waits until the edit page has built its text entries before one is changed.
            Waits.Eventually(() => Steps.Shown is EditEntityInfoViewModel edit && edit.AttributesStackLayout.Children.OfType<TextEntry>().Any(), "the edit page lists the fields");
            var edit = (EditEntityInfoViewModel)Steps.Shown;
            Entry<TextEntry>(edit.AttributesStackLayout, 21).Value = "Supplier edited by test";

            edit.SaveCommand.Execute(null);

            // The saved value is confirmed on the server before the dialog is closed.
            Waits.Eventually(() => Steps.Gateway.GetConsumableById(503).Result.Item2.CustomFields.Any(f => f.DefinitionId == 21 && f.Value == "Supplier edited by test"), "the field is saved");
            Steps.Dismiss();
            Waits.Eventually(() => Steps.Shown is EntityInfoViewModel, "the info page shows the saved consumable");
        }

        [Fact]
        public void RequiredFieldLeftEmptyStopsTheSaveAndShowsItsError()
        {
            var (_, fields) = Steps.Gateway.GetCustomFields("UNITS", null, true).Result;
            var create = Steps.Open<CreateEntityViewModel>(new EntityType { CustomFields = fields, LinkType = LinkType.ASSET });
            create.Name.Value = "Never saved";

            create.SaveCommand.Execute(null);

            // Field 1 is required and left empty, so it turns invalid; field 3, also empty, stays
            // valid.
            Assert.False(Entry<TextEntry>(create.CustomFieldsView, 1).IsValid);
            Assert.True(Entry<NumericEntry>(create.CustomFieldsView, 3).IsValid);
            // Saving goes back to false, and the save stops with no dialog and the create page
            // still shown.
            Waits.Eventually(() => !create.Saving, "the save stops");
            Assert.Null(Steps.Popup<DialogViewModel>());
            Assert.IsType<CreateEntityViewModel>(Steps.Shown);
        }

        /// <summary>
        /// Every field gets the select items Case and Battery, whatever its kind.
        /// </summary>
        private static CustomFieldMo Field(long id, CustomFieldTypeMo type, string value = null) => new CustomFieldMo
        {
            DefinitionId = id, FieldType = type, Value = value,
            SelectItems = new[] { "Case", "Battery" }.Select(l => new CustomFieldSelectItemMo { Label = l }).ToList()
        };

        [Fact]
        public void EachFieldKindGivesItsEntryAndSavesItsValue()
        {

            // One field of each kind, with ids 1 to 9 in order, each turned into its entry.
            var entries = new[]
            {
                Field(1, CustomFieldTypeMo.TEXT, "a text"), Field(2, CustomFieldTypeMo.NUMERIC, "2.5"), Field(3, CustomFieldTypeMo.BOOLEAN, "true"),
                Field(4, CustomFieldTypeMo.SELECT, "Battery"), Field(5, CustomFieldTypeMo.MULTI_SELECT, "[\"Case\"]"), Field(6, CustomFieldTypeMo.PERSON),
                Field(7, CustomFieldTypeMo.LOCATION), Field(8, CustomFieldTypeMo.DATE, "86400000"), Field(9, CustomFieldTypeMo.ATTACHMENT)
            }.Select(f => (DynamicEntry)f.ToDynamicEntry(false, true)).ToList();
            ((EntityEntry)entries[5]).Value = new EntitySummaryMo { Id = 1002, Description = "Bram Janssens" };

            Assert.Equal(new[] { typeof(TextEntry), typeof(NumericEntry), typeof(CheckboxEntry), typeof(SelectEntry), typeof(MultiSelectEntry), typeof(EntityEntry), typeof(EntityEntry), typeof(DateEntry), typeof(AttachmentEntry) },
                entries.Select(e => e.GetType()));
            // A location field gives an entity entry whose input type is Fence.
            Assert.Equal(InputTypeEnum.Fence, entries[6].InputType);
            // Saved values: the boolean as True, the person as its id 1002, the date as given, and
            // null for the location and attachment, which have no value.
            Assert.Equal(new[] { "a text", "2.5", "True", "Battery", "[\"Case\"]", "1002", null, "86400000", null },
                entries.Select(e => e.ToCustomFieldSaveMo().Value));

            // A cleared choice is saved empty.
            entries[3].ClearValue();
            // The cleared select saves an empty string, not null.
            Assert.Equal("", entries[3].ToCustomFieldSaveMo().Value);
        }
    }
}

/*
 * A dynamic form entry that lets the user tick several options and reports the ticked ones as a
 * JSON array. The full constructor takes the navigation service from the app's service provider,
 * builds a view model with it and binds the view to that view model. It then turns each option
 * into a checkable item, ticking those whose value appears in the default value. Replacing Options
 * rebuilds the items but keeps the ticks on values that are still offered. Setting Value clears
 * every tick and then ticks each matching item.
 */
using System.Collections.Generic;
using System.Linq;
using Enrollment.Models;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using DorvoRix.Enums;
using DorvoRix.Services.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Enrollment.CustomComponents.DynamicEntry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiSelectEntry : DynamicEntry
    {
        public MultiSelectEntryViewModel MultiSelectEntryViewModel { get; set; }

        public static readonly BindableProperty OptionsProperty = BindableProperty.Create(
            nameof(Options),
            typeof(List<SelectEntryItem>),
            typeof(DynamicEntry),
            defaultBindingMode: BindingMode.OneWay
        );

        public List<SelectEntryItem> Options
        {
            get => (List<SelectEntryItem>)GetValue(OptionsProperty);
            set
            {
                SetValue(OptionsProperty, value);

                // Under the parameterless constructor there is no view model, so only the bindable
                // value is stored.
                if (MultiSelectEntryViewModel?.Items is null)
                {
                    return;
                }
                if (value is not null)
                {
                    // Example: A is ticked, B is not, and the new options are B and C. Both B and
                    // C come back unticked, because only A's value was carried over.
                    MultiSelectEntryViewModel.Items = GetItems(value, MultiSelectEntryViewModel.Items.Where(item => item.IsChecked).Select(item => (object)item.SelectEntryItem.Value).ToList());
                }
                else
                {
                    MultiSelectEntryViewModel.Items = new List<MultiSelectItem>();
                }
            }
        }

        public override object Value
        {
            get
            {
                var selectedValues = MultiSelectEntryViewModel?.Items?.Where(item => item.IsChecked).Select(item => item.SelectEntryItem.Value).ToArray();
                // With no view model or items this returns the literal "[]". Otherwise it
                // serializes the ticked values, for example ["x","y"].
                return selectedValues is null ? "[]" : JsonConvert.SerializeObject(selectedValues);
            }
            set
            {
                // Only an IList<object> changes the ticks. Anything else, including the JSON
                // string the getter returns, leaves them as they are.
                if (value is not IList<object> selectedValues)
                {
                    return;
                }

                MultiSelectEntryViewModel?.Items?.ForEach(item => item.IsChecked = false);
                MultiSelectEntryViewModel?.Items?.Where(item => selectedValues.Contains(item.SelectEntryItem.Value)).ForEach(item => item.IsChecked = true);
            }
        }

        public MultiSelectEntry()
        {
            InitializeComponent();
        }

        public MultiSelectEntry(in long id, in InputTypeEnum type, in string title, in bool required, in bool editable, in List<SelectEntryItem> options, in bool checkBoxEditable, in object defaultValue) : base(id, type, title, required, editable, checkBoxEditable, defaultValue)
        {
            InitializeComponent();

            MultiSelectEntryViewModel = new MultiSelectEntryViewModel(
                 App.ServiceProvider.GetRequiredService<INavigationService>());
            MultiSelectView.BindingContext = MultiSelectEntryViewModel;

            // Here the default value only has to be an ICollection<object>. If it is anything
            // else, no item starts ticked.
            MultiSelectEntryViewModel.Items = GetItems(options, defaultValue as ICollection<object>);
        }

        private static ICollection<MultiSelectItem> GetItems(IEnumerable<SelectEntryItem> options, ICollection<object> values)
        {
            // Contains matches with the default equality of the boxed values.
            return options.Select(option => new MultiSelectItem
            {
                SelectEntryItem = option,
                IsChecked = values?.Contains(option.Value) ?? false
            }).ToList();
        }
    }
}

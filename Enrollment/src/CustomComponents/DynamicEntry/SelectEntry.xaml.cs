/*
 * Presents a list of options as checkable items through a view model and reports the checked
 * option's value as the entry's value. The full constructor sets the base entry properties,
 * creates the view model from the app's service provider, binds the view to it and seeds the items
 * with the default value checked. Later changes to Options rebuild the items and try to keep the
 * current selection.
 */
using AssetManager.CustomComponents.DynamicEntry;
using Enrollment.Models;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.Enums;
using DorvoRix.Services.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Enrollment.CustomComponents.DynamicEntry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectEntry : DynamicEntry
    {
        public static readonly BindableProperty OptionsProperty = BindableProperty.Create(nameof(Options), typeof(List<SelectEntryItem>), typeof(DynamicEntry), null, BindingMode.OneWay);
        public SelectEntryViewModel SelectEntryViewModel { get; set; }
        /// <summary>
        /// Rebuilds items only after the view model and its Items exist. The current Value is
        /// passed on, so an option whose Value equals it stays checked. A null list gives an empty
        /// item list.
        /// </summary>
        public List<SelectEntryItem> Options { get => (List<SelectEntryItem>)GetValue(OptionsProperty); set { SetValue(OptionsProperty, value); if (SelectEntryViewModel?.Items != null) { if (value != null) { SelectEntryViewModel.Items = GetItems(value, Value as string ?? ""); } else { SelectEntryViewModel.Items = new List<MultiSelectItem>(); } } } }
        /// <summary>
        /// The getter returns the first checked option's Value, or "" when none is checked. The
        /// setter matches option Value, checking matching items and unchecking all others.
        /// </summary>
        public override object Value { get => SelectEntryViewModel?.Items?.Where(item => item.IsChecked).Select(item => item.SelectEntryItem.Value).FirstOrDefault() ?? ""; set { SelectEntryViewModel?.Items?.ForEach(item => item.IsChecked = Equals(item.SelectEntryItem.Value, value)); } }
        private InputTypeEnum type;
        private object defaultValue;

        public SelectEntry()
        {
            InitializeComponent();
        }

        public SelectEntry(long id, InputTypeEnum type, string title, bool required, bool editable, List<SelectEntryItem> options, object defaultValue, bool checkBoxEditable)
        {
            Id = id;
            InputType = type;
            this.type = type;
            Title = title;
            Required = required;
            Editable = editable;
            Options = options;
            this.defaultValue = defaultValue;
            CheckBoxEditable = checkBoxEditable;

            InitializeComponent();
            // GetRequiredService throws when no INavigationService is registered.
            SelectEntryViewModel = new SelectEntryViewModel(App.ServiceProvider.GetRequiredService<INavigationService>());
            SelectEntryView.BindingContext = SelectEntryViewModel;
            // A non-string defaultValue becomes null, so no item starts checked.
            SelectEntryViewModel.Items = GetItems(options, defaultValue as string);
        }

        private static ICollection<MultiSelectItem> GetItems(IEnumerable<SelectEntryItem> options, string value)
        {
            // With value "B" and options A and B, only B is checked. A null value checks none.
            return options.Select(option => new MultiSelectItem { SelectEntryItem = option, IsChecked = value?.Equals(option.Value) ?? false }).ToList();
        }
    }
}

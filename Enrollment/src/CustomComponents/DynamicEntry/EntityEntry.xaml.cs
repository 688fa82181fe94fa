/*
 * An entry control that holds a picked entity summary and reports only that entity's Id as its
 * value. The constructor builds a view model from the navigation service, binds the view to it,
 * seeds the entity when the default value is an EntitySummaryMo, and hands the group restriction
 * on. Focusing the control runs the view model's search command with the input type.
 */
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.BralaVo.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.CustomComponents.DynamicEntry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntityEntry : DynamicEntry
    {
        public EntityEntryViewModel EntityEntryViewModel { get; set; }

        public EntityEntry()
        {
            InitializeComponent();
        }

        public EntityEntry(in long id, in DorvoRix.Enums.InputTypeEnum type, in string title, in bool required, in bool editable, in bool checkBoxEditable, in object defaultValue, in long? groupRestriction)
             : base(id, type, title, required, editable, checkBoxEditable, null)
        {
            InitializeComponent();

            EntityEntryViewModel = new EntityEntryViewModel(App.ServiceProvider.GetRequiredService<DorvoRix.Services.Navigation.INavigationService>());
            EntityEntryView.BindingContext = EntityEntryViewModel;

            if (defaultValue is EntitySummaryMo entity) this.EntityEntryViewModel.Entity = entity;

            EntityEntryViewModel.GroupRestriction = groupRestriction;
        }

        public override object Value
        {
            // Yields null when there is no view model or no entity; the setter takes an
            // EntitySummaryMo, not the Id read here.
            get => this.EntityEntryViewModel?.Entity?.Id;
            set => this.EntityEntryViewModel.Entity = (EntitySummaryMo)value;
        }

        public override bool Validate()
        {
            // Optional entries always pass; required ones pass only when the Id is not null or
            // empty.
            var isValid = !Required || (Required && NotNullOrEmpty(Value));

            SetValue(IsValidProperty, isValid);

            return isValid;
        }

        public override void ClearValue()
        {
            Value = null;
            // Also hides the clear option once the entity is removed.
            EntityEntryViewModel.MyShowClear = false;
        }

        private void EntityEntry_Focused(object sender, FocusEventArgs e)
        {
            EntityEntryViewModel.ShowSearchCommand.Execute(InputType);
        }
    }
}

/*
 * Abstract Xamarin.Forms base for form input controls, holding bindable Title, Label, Value,
 * Required and edit-state flags that derived controls and the XAML layout share. The protected
 * constructor settles the editability from two flags. A checkbox in the layout then switches
 * Editable through its checked handler. Validate compares Required against Value and writes the
 * outcome to IsValid. The clear command resets Value only while ShowClear is true.
 */
using DorvoRix.Enums;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.CustomComponents.DynamicEntry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public abstract partial class DynamicEntry : ContentView
    {
        /// <summary>
        /// Each read builds a new Command. Executing it does nothing unless ShowClear is true, so a
        /// bound clear button stays inert while clearing is hidden.
        /// </summary>
        public ICommand ClearValueCommand => new Command(
            () =>
            {
                if (ShowClear) ClearValue();
            });

        /// <summary>
        /// InputType and Id are plain properties, not bindable, so bindings are not notified of
        /// changes; the parameterized constructor sets both last.
        /// </summary>
        public InputTypeEnum InputType { get; set; }
        public long Id { get; set; }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            "Title", typeof(string), typeof(DynamicEntry), "");

        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public static readonly BindableProperty LabelProperty = BindableProperty.Create(
            "Label", typeof(string), typeof(TextEntry), "");
        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public static readonly BindableProperty ShowClearProperty = BindableProperty.Create(
            "ShowClear", typeof(bool), typeof(DynamicEntry), false);

        public bool ShowClear
        {
            get => (bool) GetValue(ShowClearProperty);
            set => SetValue(ShowClearProperty, value);
        }

        public static readonly BindableProperty RequiredProperty = BindableProperty.Create(
            "Required", typeof(bool), typeof(DynamicEntry), false);

        public bool Required
        {
            get => (bool) GetValue(RequiredProperty);
            set => SetValue(RequiredProperty, value);
        }
        
        public static readonly BindableProperty EditableProperty = BindableProperty.Create(
            "Editable", typeof(bool), typeof(DynamicEntry), true);

        public bool Editable
        {
            get => (bool) GetValue(EditableProperty);
            set => SetValue(EditableProperty, value);
        }
        
        /// <summary>
        /// Turning CheckBoxEditable on forces Editable to false, so the field starts locked until
        /// the checkbox handler unlocks it. Turning it off leaves Editable unchanged.
        /// </summary>
        static void CheckBoxEditableChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (newvalue is bool b && b) ((DynamicEntry)bindable).Editable = false; //Set the editable value to false
        }

        public static readonly BindableProperty CheckBoxEditableProperty =
            BindableProperty.Create("CheckBoxEditable", typeof(bool), typeof(DynamicEntry), false,
                propertyChanged: CheckBoxEditableChanged);

        public bool CheckBoxEditable
        {
            get => (bool)GetValue(CheckBoxEditableProperty);
            set => SetValue(CheckBoxEditableProperty, value);
        }

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
            "Value", typeof(object), typeof(DynamicEntry), null);

        public virtual object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(
            "IsValid", typeof(bool), typeof(DynamicEntry), true);

        public bool IsValid
        {
            get => (bool) GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        protected DynamicEntry()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Example: editable=false gives both flags false. editable=true with checkboxEditable=true
        /// gives CheckBoxEditable true and Editable false. editable=true with
        /// checkboxEditable=false gives Editable true.
        /// </summary>
        protected DynamicEntry(in long id, in InputTypeEnum inputType, string title, bool required,
            bool editable, bool checkboxEditable = false, object defaultValue = null)
        {
            InitializeComponent();
            Title = title;
            Required = required;
            if (editable)
            {
                CheckBoxEditable = checkboxEditable;
                Editable = !checkboxEditable;
            }
            else
            {
                CheckBoxEditable = false;
                Editable = false;
            }

            IsValid = true;
            // SetValue bypasses the virtual Value setter, so a derived override does not run for
            // the default value.
            SetValue(ValueProperty, defaultValue);
            InputType = inputType;
            Id = id;
        }

        /// <summary>
        /// A string counts as filled only when non-empty. Any other non-null object, including 0 or
        /// false, counts as filled.
        /// </summary>
        protected static bool NotNullOrEmpty(object value)
        {
            if (value is string s)
                return !string.IsNullOrEmpty(s);
            return value != null;
        }

        /// <summary>
        /// Example: Required=false yields true whatever Value holds, while Required=true with Value
        /// "" yields false. The result goes into IsValid for bound UI and is also returned.
        /// </summary>
        public virtual bool Validate()
        {
            bool valid = !Required || (Required && NotNullOrEmpty(Value));
            SetValue(IsValidProperty, valid);
            return valid;
        }

        /// <summary>
        /// Checking the box unlocks editing, and unchecking locks it again.
        /// </summary>
        private void CheckBox_OnCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            Editable = e.Value;
        }

        /// <summary>
        /// Setting Value to null makes a later Validate fail when Required is true.
        /// </summary>
        public virtual void ClearValue()
        {
            Value = null;
        }
    }
}

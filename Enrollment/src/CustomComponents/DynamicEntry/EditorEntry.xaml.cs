/*
 * Builds a XAML-defined variant of DynamicEntry. Both constructors load the markup's controls with
 * InitializeComponent. The parameterized one first hands the field's id, input type, title and
 * flags to the base class.
 */
using DorvoRix.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.CustomComponents.DynamicEntry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditorEntry : DynamicEntry
    {
        public EditorEntry()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The in modifiers pass each argument as a read-only reference. When omitted,
        /// checkBoxEditable defaults to false and defaultValue to null.
        /// </summary>
        public EditorEntry(in long id,
                           in InputTypeEnum inputType,
                           in string title,
                           in bool required,
                           in bool editable,
                           in bool checkBoxEditable = false,
                           in string defaultValue = null) : base(id,
                                                                 inputType,
                                                                 title,
                                                                 required,
                                                                 editable,
                                                                 checkBoxEditable,
                                                                 defaultValue)
        {
            // C# runs the base constructor before this body, so the XAML controls are created only
            // after DynamicEntry has received these values.
            InitializeComponent();
        }
    }
}

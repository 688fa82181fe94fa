/*
 * Defines a text variant of DynamicEntry whose constructors each load the compiled XAML layout.
 */
using DorvoRix.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.CustomComponents.DynamicEntry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextEntry : Enrollment.CustomComponents.DynamicEntry.DynamicEntry
    {
        public TextEntry()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the id, input type, title and flags to the base before loading XAML;
        /// checkBoxEditable defaults to false and defaultValue to null when omitted.
        /// </summary>
        public TextEntry(long id, in InputTypeEnum inputType, in string title, in bool required, in bool editable, in bool checkBoxEditable = false, in object defaultValue = null) : base(id, inputType, title, required, editable, checkBoxEditable, defaultValue)
        {
            InitializeComponent();
        }
    }
}

/*
 * Builds a XAML entry on DynamicEntry; each constructor loads its markup with InitializeComponent,
 * the second only after the base receives the id, input type, title and flags.
 */
using DorvoRix.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.CustomComponents.DynamicEntry
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RichTextEntry : DynamicEntry
    {
        public RichTextEntry()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If omitted, checkBoxEditable is false and defaultValue is null.
        /// </summary>
        public RichTextEntry(in long id, in InputTypeEnum inputType, in string title, in bool required, in bool editable,
            in bool checkBoxEditable = false, in object defaultValue = null)
            : base(id, inputType, title, required, editable, checkBoxEditable, defaultValue)
        {
            InitializeComponent();
        }
    }
}

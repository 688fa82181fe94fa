/*
 * Numeric form entry whose constructors hand all field setup to the DynamicEntry base and then
 * build the compiled XAML layout.
 */
using Enrollment.Models;
using DorvoRix;
using DorvoRix.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.CustomComponents.DynamicEntry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NumericEntry : DynamicEntry
    {
        public NumericEntry() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// checkBoxEditable and defaultValue are optional, defaulting to false and null, and every
        /// argument is forwarded unchanged to the base constructor.
        /// </summary>
        public NumericEntry(in long id, in InputTypeEnum inputType, in string title, in bool required, in bool editable, in bool checkBoxEditable = false, in object defaultValue = null)
                            : base(in id, in inputType, title, required, editable, checkBoxEditable, defaultValue)
        {
            InitializeComponent();
        }
    }
}

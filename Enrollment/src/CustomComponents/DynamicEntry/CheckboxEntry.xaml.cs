/*
 * Shows a checkbox-style dynamic entry whose icon file name follows its Value, with "check.svg"
 * for true and "cross.svg" otherwise; both constructors load the compiled XAML view.
 */
using System.Diagnostics.CodeAnalysis;
using DorvoRix.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.CustomComponents.DynamicEntry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckboxEntry
    {
        public string Icon
        {
            get
            {
                // A Value that is null or not a bool gets the same cross icon as false.
                if (!(Value is bool value))
                {
                    return "cross.svg";
                }

                return !value ? "cross.svg" : "check.svg";
            }
        }

        /// <summary>
        /// Required for Xamarin even if we don't call it
        /// </summary>
        public CheckboxEntry()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes every setting on to the base constructor before loading the view;
        /// checkBoxEditable and defaultValue are false unless given.
        /// </summary>
        public CheckboxEntry(in long id,
                             in InputTypeEnum type,
                             in string title,
                             in bool required,
                             in bool editable,
                             in bool checkBoxEditable = false,
                             in bool defaultValue = false)
            : base(id, type, title, required, editable, checkBoxEditable, defaultValue)
        {
            InitializeComponent();
        }
    }
}

/*
 * Defines a list cell whose layout is loaded from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdlingTemplate : ViewCell
    {
        public IdlingTemplate()
        {
            // Builds the XAML-declared contents; without this call the cell has no view.
            InitializeComponent();
        }
    }
}

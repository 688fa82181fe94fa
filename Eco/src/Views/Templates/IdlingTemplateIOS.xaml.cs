/*
 * A StackLayout whose child views come from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdlingTemplateIOS : StackLayout
    {
        public IdlingTemplateIOS()
        {
            // Without this call, the layout has none of its XAML-declared children.
            InitializeComponent();
        }
    }
}

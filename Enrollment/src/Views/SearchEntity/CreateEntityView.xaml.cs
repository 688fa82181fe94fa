/*
 * Code-behind for a view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.SearchEntity
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateEntityView
    {
        public CreateEntityView()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a compiled XAML page based on HomeButtonContentPage; it only loads its markup.
 */
using Enrollment.ViewModels.SearchEntity;
using DorvoRix.Exceptions;
using DorvoRix.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.SearchEntity
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntityInfoView : HomeButtonContentPage
    {
        public EntityInfoView()
        {
            // Builds the XAML-declared controls; any x:Name fields stay null until this runs.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time; it adds no logic of
 * its own.
 */
using DorvoRix.Services.Navigation;
using DorvoRix.Views.Base;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.SearchEntity
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntityDetailView : CustomContentPage
    {
        public EntityDetailView()
        {
            // Builds the controls declared in the XAML, so code that uses them must run after this
            // call.
            InitializeComponent();
        }
    }
}

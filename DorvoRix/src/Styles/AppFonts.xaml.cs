/*
 * Code-behind for a Xamarin.Forms resource dictionary whose entries are declared in its compiled
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvoRix.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppFonts : ResourceDictionary
    {
        public AppFonts()
        {
            // Loads the XAML-declared entries; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}

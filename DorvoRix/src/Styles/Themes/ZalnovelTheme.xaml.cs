/*
 * Resource dictionary whose entries come from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvoRix.Styles.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZalnovelTheme : ResourceDictionary
    {
        public ZalnovelTheme()
        {
            // Fills this dictionary with the entries declared in XAML.
            InitializeComponent();
        }
    }
}

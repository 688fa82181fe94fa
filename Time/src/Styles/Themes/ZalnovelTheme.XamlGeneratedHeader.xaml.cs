using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Time.Styles.Themes {
    [XamlFilePath("Styles/Themes/ZalnovelTheme.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZalnovelTheme : ResourceDictionary {
    }
}

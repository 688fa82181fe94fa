using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Styles.Themes
{
	[XamlFilePath("Styles/Themes/ZalnovelTheme.xaml")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ZalnovelTheme : ResourceDictionary
	{
	}
}

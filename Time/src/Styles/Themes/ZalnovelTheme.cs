using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Styles.Themes
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ZalnovelTheme : ResourceDictionary
	{
	}
}

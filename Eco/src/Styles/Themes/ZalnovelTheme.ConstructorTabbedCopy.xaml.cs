/*
 * Backs a XAML resource dictionary whose markup is compiled at build time and loaded on
 * construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Styles.Themes
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ZalnovelTheme : ResourceDictionary
	{
		public ZalnovelTheme()
		{
			this.InitializeComponent();
		}
	}
}

/*
 * Xamarin.Forms page code-behind whose whole layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.BLE
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BleScanView : ContentPage
	{
		public BleScanView ()
		{
			InitializeComponent ();
		}
	}
}

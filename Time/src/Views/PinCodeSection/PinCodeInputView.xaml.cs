/*
 * PIN entry page that binds to its own view model and lays out the SLMain stack vertically in
 * portrait and side by side in landscape when the base page reports an orientation change.
 */
using DorvoRix.Views.Base;
using Time.ViewModels.PinCodeSection;
using Xamarin.Forms.Xaml;

namespace Time.Views.PinCodeSection
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PinCodeInputView : PreferredOrientationContentPage
	{
		public PinCodeInputView()
		{
			InitializeComponent();
			// Each page instance gets a fresh view model.
			BindingContext = new PinCodeInputViewModel();
		}

		protected override void SetupPortraitLayout()
		{
			base.SetupPortraitLayout();

			// Skips the change while SLMain is not yet assigned.
			if (SLMain != null)
				SLMain.Orientation = Xamarin.Forms.StackOrientation.Vertical;
		}

		protected override void SetupLandscapeLayout()
		{
			base.SetupLandscapeLayout();

			if (SLMain != null)
				SLMain.Orientation = Xamarin.Forms.StackOrientation.Horizontal;
		}
	}
}

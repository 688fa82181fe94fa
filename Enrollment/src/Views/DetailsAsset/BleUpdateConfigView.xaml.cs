/*
 * Page code-behind whose constructor only loads its build-time-compiled XAML markup.
 */
using Xamarin.Forms.Xaml; namespace Enrollment.Views.DetailsAsset {
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BleUpdateConfigView : global::DorvoRix.Views.Base.CustomContentPage {
public BleUpdateConfigView() {
InitializeComponent ();
}
}
}

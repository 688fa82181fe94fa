using DorvoRix.Views.Base;
using Time.ViewModels.PersonSection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.PersonSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MemberDeviceRegistrationView : PreferredOrientationContentPage
    {
#if MEMBER_DEVICE_REGISTRATION_ELEMENT_CONTEXT // a second constructor; the one in Time.Views.PersonSection.MemberDeviceRegistrationView.cs is built (README)
        public MemberDeviceRegistrationView()
        {
            // Must run first, since the named element is null until the XAML is loaded.
            InitializeComponent();

            var viewModel = new MemberDeviceRegistrationViewModel();
            // The view model is bound to the MemberDeviceRegistration element, not the page, so
            // only that subtree sees it.
            MemberDeviceRegistration.BindingContext = viewModel;
        }
#endif
    }
}

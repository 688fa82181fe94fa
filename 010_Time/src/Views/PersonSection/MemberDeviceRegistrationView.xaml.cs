using DorvoRix.Views.Base;
using Time.ViewModels.PersonSection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.PersonSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MemberDeviceRegistrationView : PreferredOrientationContentPage
    {
    }
}

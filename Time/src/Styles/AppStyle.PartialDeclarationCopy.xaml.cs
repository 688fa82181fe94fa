using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppStyle : ResourceDictionary
    {
    }
}

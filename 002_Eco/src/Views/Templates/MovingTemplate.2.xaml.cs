using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovingTemplate : ViewCell
    {
    }
}

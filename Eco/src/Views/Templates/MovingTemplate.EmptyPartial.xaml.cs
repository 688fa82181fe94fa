using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Views.Templates
{
    public partial class MovingTemplate : ViewCell
    {
    }
}

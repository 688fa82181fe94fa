/*
 * Code-behind for a XAML page derived from CustomContentPage; its only logic builds the
 * XAML-defined layout.
 */
using DorvoRix.Styles;
using DorvoRix.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.TagDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnlinkTagView : CustomContentPage
    {
        public UnlinkTagView()
        {
            // Builds the elements declared in the page's XAML.
            InitializeComponent();
        }
    }
}

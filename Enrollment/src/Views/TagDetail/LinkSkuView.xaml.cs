/*
 * Code-behind for a page derived from CustomContentPage whose only logic loads its compiled XAML
 * layout.
 */
using DorvoRix.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorvoRix.Services.Navigation;


namespace Enrollment.Views.TagDetail
{
    /// <summary>
    /// Link SKU view.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LinkSkuView : CustomContentPage
    {
        public LinkSkuView()
        {
            // Must run first in the constructor, because elements named in the XAML stay null
            // until it does.
            InitializeComponent();
        }
    }
}

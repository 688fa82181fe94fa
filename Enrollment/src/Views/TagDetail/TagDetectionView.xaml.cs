/*
 * Code-behind for a XAML view whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.TagDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TagDetectionView
    {
        public TagDetectionView()
        {
            // Builds the XAML-declared elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

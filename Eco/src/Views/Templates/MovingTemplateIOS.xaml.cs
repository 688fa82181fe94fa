/*
 * Builds a XAML-defined stack layout whose idle-moments list gets its rows from a factory, and
 * hides a frame's border on focus.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovingTemplateIOS : StackLayout
    {
        public MovingTemplateIOS()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates IdleMomentsList from the XAML.
            BindableLayout.SetItemTemplate(IdleMomentsList, new DataTemplate(CreateIdleMomentRow));
        }      

        /// <summary>
        /// The cast throws if the handler is attached to anything but a Frame.
        /// </summary>
        private void frame_Focused(object sender, EventArgs e)
        {
            ((Frame)sender).BorderColor = Color.Transparent;
        }
    }
}

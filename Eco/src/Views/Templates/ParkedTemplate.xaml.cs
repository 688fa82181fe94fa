/*
 * Code-behind for a list cell template whose frame hides its border by making it transparent once
 * the frame gains focus.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParkedTemplate : ViewCell
    {
        public ParkedTemplate()
        {
            // Builds the cell's elements from the compiled XAML.
            InitializeComponent();
        }
        /// <summary>
        /// Handles a Frame's Focused event.
        /// </summary>
        private void frame_Focused(object sender, EventArgs e)
        {
            (sender as Frame).BorderColor = Color.Transparent;
        }
    }
}

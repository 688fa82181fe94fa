/*
 * A Xamarin.Forms StackLayout template loaded from its XAML, which makes a frame's border
 * transparent once that frame gains focus.
 */
using System;

using Xamarin.Forms;

namespace Eco.Views.Templates
{
    public partial class ParkedTemplateIOS : StackLayout
    {

        public ParkedTemplateIOS()
        {
            InitializeComponent();
        }

        void frame_Focused(System.Object sender, System.EventArgs e)
        {
            (sender as Frame).BorderColor = Color.Transparent;
        }
    }


}

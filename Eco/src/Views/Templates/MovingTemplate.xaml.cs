/*
 * List cell that renders idle-moment entries in IdleMomentsList and clears a frame's border when
 * it gains focus.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovingTemplate : ViewCell
    {
        public MovingTemplate()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates IdleMomentsList; the factory builds a
            // new IdleMomentTemplate for each item.
            BindableLayout.SetItemTemplate(IdleMomentsList, new DataTemplate(() => new IdleMomentTemplate().LoadDataTemplate()));
        }

        /// <summary>
        /// Casts sender directly, so only a Frame may raise this.
        /// </summary>
        private void frame_Focused(object sender, EventArgs e)
        {
            ((Frame)sender).BorderColor = Xamarin.Forms.Color.Transparent;
        }
    }
}

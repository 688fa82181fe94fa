// Stand-in for the Rg.Plugins.Popup package (Rg.Plugins.Popup.Animations.ScaleAnimation), which no feed here serves.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// Grows the popup's content from ScaleIn to full size when pushed and shrinks it to ScaleOut
    /// when popped, on top of the move and fade.
    /// </summary>
    public class ScaleAnimation : MoveAnimation
    {
        public double ScaleIn { get; set; } = 0.8;

        public double ScaleOut { get; set; } = 0.8;

        public ScaleAnimation()
        {
            PositionIn = MoveAnimationOptions.Center;
            PositionOut = MoveAnimationOptions.Center;
        }

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            if (content != null)
            {
                content.Scale = ScaleIn;
            }
        }

        public override void Disposing(View content, PopupPage page)
        {
            base.Disposing(content, page);
            if (content != null)
            {
                content.Scale = 1;
            }
        }

        public override Task Appearing(View content, PopupPage page)
        {
            var scale = content != null ? content.ScaleTo(1, DurationIn, EasingIn) : Task.CompletedTask;
            return Task.WhenAll(base.Appearing(content, page), scale);
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            var scale = content != null ? content.ScaleTo(ScaleOut, DurationOut, EasingOut) : Task.CompletedTask;
            return Task.WhenAll(base.Disappearing(content, page), scale);
        }
    }
}

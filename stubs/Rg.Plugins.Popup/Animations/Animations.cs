// Stand-in for the Rg.Plugins.Popup package (Rg.Plugins.Popup.Animations.MoveAnimation), which no feed here serves.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// Slides the popup's content in from the PositionIn side and out to the PositionOut side.
    /// </summary>
    public class MoveAnimation : FadeAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Bottom;

        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Bottom;

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            if (content != null)
            {
                var offset = Offset(PositionIn, page);
                content.TranslationX = offset.X;
                content.TranslationY = offset.Y;
            }
        }

        public override void Disposing(View content, PopupPage page)
        {
            base.Disposing(content, page);
            if (content != null)
            {
                content.TranslationX = 0;
                content.TranslationY = 0;
            }
        }

        public override Task Appearing(View content, PopupPage page)
        {
            var move = content != null ? content.TranslateTo(0, 0, DurationIn, EasingIn) : Task.CompletedTask;
            return Task.WhenAll(base.Appearing(content, page), move);
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            var offset = Offset(PositionOut, page);
            var move = content != null ? content.TranslateTo(offset.X, offset.Y, DurationOut, EasingOut) : Task.CompletedTask;
            return Task.WhenAll(base.Disappearing(content, page), move);
        }

        /// <summary>
        /// The translation that puts the content just outside the page on the given side.
        /// </summary>
        static Point Offset(MoveAnimationOptions position, PopupPage page)
        {
            var width = page.Width > 0 ? page.Width : 0;
            var height = page.Height > 0 ? page.Height : 0;
            switch (position)
            {
                case MoveAnimationOptions.Left:
                    return new Point(-width, 0);
                case MoveAnimationOptions.Right:
                    return new Point(width, 0);
                case MoveAnimationOptions.Top:
                    return new Point(0, -height);
                case MoveAnimationOptions.Bottom:
                    return new Point(0, height);
                default:
                    return new Point(0, 0);
            }
        }
    }
}

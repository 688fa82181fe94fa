// Stand-in for the Rg.Plugins.Popup package (Rg.Plugins.Popup.Animations.FadeAnimation), which no feed here serves.
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// Fades the popup's content in and out; with HasBackgroundAnimation the page's background
    /// colour fades with it.
    /// </summary>
    public class FadeAnimation : BaseAnimation
    {
        const string BackgroundAnimationName = "PopupBackgroundFade";

        // The background colour each page had before it was faded out, restored when it goes.
        readonly ConditionalWeakTable<PopupPage, object> backgrounds = new ConditionalWeakTable<PopupPage, object>();

        public bool HasBackgroundAnimation { get; set; } = true;

        public override void Preparing(View content, PopupPage page)
        {
            // A page with no background colour of its own has nothing to fade.
            if (HasBackgroundAnimation && !page.BackgroundColor.IsDefault)
            {
                backgrounds.AddOrUpdate(page, page.BackgroundColor);
                page.BackgroundColor = page.BackgroundColor.MultiplyAlpha(0);
            }

            if (content != null)
            {
                content.Opacity = 0;
            }
        }

        public override void Disposing(View content, PopupPage page)
        {
            if (backgrounds.TryGetValue(page, out var color))
            {
                page.BackgroundColor = (Color)color;
                backgrounds.Remove(page);
            }

            if (content != null)
            {
                content.Opacity = 1;
            }
        }

        public override Task Appearing(View content, PopupPage page)
        {
            var background = backgrounds.TryGetValue(page, out var color)
                ? AnimateBackground(page, (Color)color, 0, 1, DurationIn, EasingIn)
                : Task.CompletedTask;
            var fade = content != null ? content.FadeTo(1, DurationIn, EasingIn) : Task.CompletedTask;
            return Task.WhenAll(background, fade);
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            var background = HasBackgroundAnimation && !page.BackgroundColor.IsDefault
                ? AnimateBackground(page, page.BackgroundColor, 1, 0, DurationOut, EasingOut)
                : Task.CompletedTask;
            var fade = content != null ? content.FadeTo(0, DurationOut, EasingOut) : Task.CompletedTask;
            return Task.WhenAll(background, fade);
        }

        static Task AnimateBackground(PopupPage page, Color color, double from, double to, uint length, Easing easing)
        {
            var done = new TaskCompletionSource<bool>();
            var animation = new Xamarin.Forms.Animation(v => page.BackgroundColor = color.MultiplyAlpha(v), from, to, easing);
            animation.Commit(page, BackgroundAnimationName, length: length, finished: (v, cancelled) => done.TrySetResult(cancelled));
            return done.Task;
        }
    }
}

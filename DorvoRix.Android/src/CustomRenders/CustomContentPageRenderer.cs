/*
 * Makes the native page view focusable so hardware key releases reach it, then forwards each
 * release to the page. The constructor enables focus in touch mode, focus is requested on element
 * change when visible and again whenever the page appears, and OnKeyUp passes the key name and
 * Unicode character to the page before base handling.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using DorvoRix.Views.Base;
using Xamarin.Forms.Platform.Android;

namespace DorvoRix.Android.CustomRenders
{
    public class CustomContentPageRenderer : PageRenderer
    {
        private void SetBackground()
        {
            var red = new Color(255, 0, 0);
            var blue = new Color(0, 0, 255);

            var backgroundGround = new ColorDrawable(red);
            backgroundGround.Bounds = new Rect(0, 0, 50, 50);

            var colorDrawable = new ColorDrawable(blue);
            colorDrawable.Bounds = new Rect(50, 50, 100, 100);

            // Stacks a red square over 0–50 and a blue square over 50–100 in one layered
            // background.
            Background = new LayerDrawable(new Drawable[]{backgroundGround, colorDrawable});
        }


        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Page> e)
        {
            base.OnElementChanged(e);

            if (Visibility == ViewStates.Visible)
            {
                RequestFocus();
            }
            _page.Appearing += (sender, args) => RequestFocus();
        }
        private CustomContentPage _page => Element as CustomContentPage;

        public CustomContentPageRenderer(Context context) : base(context)
        {
            Focusable = true;
            FocusableInTouchMode = true;
        }

        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            _page.HandleKeyUp(keyCode.ToString(), (char)e.UnicodeChar);
            return base.OnKeyUp(keyCode, e);
        }
    }
}

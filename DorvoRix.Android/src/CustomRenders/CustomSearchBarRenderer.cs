/*
 * Tints the built-in icons of the native search view light grey once the element is attached. Each
 * of the four icons (magnifier, close, go and voice) is found by resolving its Android framework
 * id by name. The null-conditional calls skip the tint when Control or the view lookup yields
 * null.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DorvoRix.Android.CustomRenders
{
    public class CustomSearchBarRenderer : SearchBarRenderer
    {
        public CustomSearchBarRenderer(Context context) : base(context)
        {

        }
        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            var searchIconColor = new global::Android.Graphics.Color(211, 211, 211);
            ((ImageView)Control?.FindViewById(Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null)))?.SetColorFilter(searchIconColor);
            ((ImageView)Control?.FindViewById(Context.Resources.GetIdentifier("android:id/search_close_btn", null, null)))?.SetColorFilter(searchIconColor);
            ((ImageView)Control?.FindViewById(Context.Resources.GetIdentifier("android:id/search_go_btn", null, null)))?.SetColorFilter(searchIconColor);
            ((ImageView)Control?.FindViewById(Context.Resources.GetIdentifier("android:id/search_voice_btn", null, null)))?.SetColorFilter(searchIconColor);
        }
    }
}

/*
 * Removes the Android time picker's background, margins and padding so it sits flush in its
 * layout. The assembly attribute registers this renderer for every Forms TimePicker in the app.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Time.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(TimePicker), typeof(BorderlessTimePickerRenderer))]

namespace Time.Droid.CustomRenderers;

public class BorderlessTimePickerRenderer : TimePickerRenderer
{
    public BorderlessTimePickerRenderer(Context context) : base(context)
    {
    }

    protected override void OnElementChanged(ElementChangedEventArgs<TimePicker> e)
    {
        base.OnElementChanged(e);

        if (e.OldElement == null)
        {
            Control.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
            // Copies the control's current layout parameters into GridLayout parameters with zero
            // margins, then applies that same object to both the renderer view and the native
            // control.
            var layoutParams = new GridLayout.LayoutParams(Control.LayoutParameters);
            layoutParams.SetMargins(0, 0, 0, 0);
            LayoutParameters = layoutParams;
            Control.LayoutParameters = layoutParams;
            Control.SetPadding(0, 0, 0, 0);
            SetPadding(0, 0, 0, 0);
        }
    }
}

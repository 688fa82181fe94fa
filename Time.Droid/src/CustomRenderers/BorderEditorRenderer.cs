/*
 * Gives the Android editor a transparent background once, when the renderer first attaches to an
 * element and its native control exists, so the platform's default edit-text background is not
 * drawn.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Time;
using Time.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Time.Droid.CustomRenderers;

public class BorderEditorRenderer : EditorRenderer
{
    public BorderEditorRenderer(Context context) : base(context)
    {
    }

    protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
    {
        base.OnElementChanged(e);

        if (e.OldElement == null && Control != null)
        {
            var gd = new GradientDrawable();
            gd.SetColor(Android.Graphics.Color.Transparent.ToArgb());
            Control.SetBackground(gd);
        }
    }
}

/*
 * Draws a thin outline around Android entry controls and changes it with focus. When the renderer
 * first binds an element, the native EditText gets a 1-pixel stroke in its hint text colour with
 * corner radius 4. Handlers on the Forms element then replace the background on every focus
 * change: the text colour with square corners while focused, and the hint colour with rounded
 * corners again on unfocus. Each change builds a fresh GradientDrawable rather than changing the
 * old one.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Time.CustomComponents;
using Time.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;

namespace Time.Droid.CustomRenderers;
public class BorderEntryRenderer : EntryRenderer
{
    public BorderEntryRenderer(Context context) : base(context)
    {
    }

    protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
    {
        base.OnElementChanged(e);

        // Runs only on first attachment (no previous element) and with a live native control; a
        // renderer rebound from an old element skips both the styling and the handler wiring.
        if (e.OldElement == null && Control != null)
        {
            var csBorder = Control;

            var sd = new ShapeDrawable(new RectShape());
            sd.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);

            var gd = new GradientDrawable();
            gd.SetCornerRadius(4);
            gd.SetStroke(1, new AColor(csBorder.CurrentHintTextColor));
            csBorder.Background = gd;

            // The lambda reads Control when the event fires, not when it is wired; if the native
            // view has been disposed by then, the ObjectDisposedException is swallowed and the
            // border is left as it was.
            e.NewElement.Unfocused += new EventHandler<FocusEventArgs>((sender, evt) =>
            {
                try
                {
                    var eTxt = Control;

                    var esd = new ShapeDrawable(new RectShape());
                    esd.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);

                    var egd = new GradientDrawable();
                    egd.SetCornerRadius(4);
                    egd.SetStroke(1, new AColor(eTxt.CurrentHintTextColor));
                    eTxt.Background = egd;
                }
                catch (ObjectDisposedException)
                {
                }

            });

            e.NewElement.Focused += new EventHandler<FocusEventArgs>((sender, evt) =>
            {
                try
                {
                    var eTxt = Control;

                    var esd = new ShapeDrawable(new RectShape());
                    esd.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);

                    var egd = new GradientDrawable();
                    // No corner radius is set here, so the focused outline has square corners,
                    // unlike the unfocused one.
                    egd.SetStroke(1, new AColor(eTxt.CurrentTextColor));
                    eTxt.Background = egd;

                }
                catch (ObjectDisposedException)
                {
                }


            });
        }
    }

    /// <summary>
    /// Draws the same as the unfocused lambda above: a hint-colour stroke with radius 4, ignoring a
    /// disposed control.
    /// </summary>
    private void OnElementUnfocused(object sender, FocusEventArgs evt)
    {

        try
        {
            var eTxt = Control;

            var esd = new ShapeDrawable(new RectShape());
            esd.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);

            var egd = new GradientDrawable();
            egd.SetCornerRadius(4);
            egd.SetStroke(1, new AColor(eTxt.CurrentHintTextColor));
            eTxt.Background = egd;

        }
         catch (ObjectDisposedException )
        {
        }
    }

    /// <summary>
    /// Draws the same as the focused lambda: a text-colour stroke without corner radius.
    /// </summary>
    private void OnElementFocused(object sender, FocusEventArgs evt)
    {
        try
        {
            var eTxt = Control;

            var esd = new ShapeDrawable(new RectShape());
            esd.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);

            var egd = new GradientDrawable();
            egd.SetStroke(1, new AColor(eTxt.CurrentTextColor));
            eTxt.Background = egd;

        }
        catch (ObjectDisposedException)
        {
        }

    }
}

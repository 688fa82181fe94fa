/*
 * Strips the default decoration from the Android search bar. On first attachment it clears the
 * background of the platform's internal search plate view, gives the SearchView an empty
 * GradientDrawable background, and tints the magnifier icon with the hint colour of the inner text
 * field. The focus handlers on the Forms element, like the two private methods, only assign a new
 * empty GradientDrawable, so focus does not change the look.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Widget;
using Time.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Time.Droid.CustomRenderers;

public class BorderSearchBarRenderer : SearchBarRenderer
{
    public BorderSearchBarRenderer(Context context) : base(context)
    {
    }

    protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
    {
        base.OnElementChanged(e);

        if (e.OldElement == null && Control != null)
        {
            var csBorder = Control;

            var sd = new ShapeDrawable(new RectShape());
            sd.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);

            // The name already carries the android package and the id type, so the type and
            // package arguments are passed as null.
            var searchPlateId = Resources.GetIdentifier("android:id/search_plate", null, null);
            var searchPlate = Control.FindViewById(searchPlateId);
            searchPlate.SetBackgroundColor(Android.Graphics.Color.Transparent);

            var gd = new GradientDrawable();

            csBorder.Background = gd;

            e.NewElement.Unfocused += new EventHandler<FocusEventArgs>((sender, evt) =>
            {
                var eTxt = Control;

                var esd = new ShapeDrawable(new RectShape());
                esd.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);

                var egd = new GradientDrawable();
                // A GradientDrawable with no colour or stroke set draws nothing, so the background
                // stays blank whether focused or not.
                eTxt.Background = egd;

            });

            e.NewElement.Focused += new EventHandler<FocusEventArgs>((sender, evt) =>
            {
                var eTxt = Control;

                var esd = new ShapeDrawable(new RectShape());
                esd.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);

                var egd = new GradientDrawable();
                eTxt.Background = egd;

            });

            // Finds the SearchView's inner EditText so that its hint colour can be reused for the
            // icon tint below.
            var textViewId = Control.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
            var searchText = Control.FindViewById(textViewId) as EditText;

            var searchIcon = Control?.FindViewById(Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null));
            (searchIcon as ImageView)?.SetColorFilter(searchText.CurrentHintTextColor);
        }
    }

    private void OnElementUnfocused(object sender, FocusEventArgs evt)
    {
        var eTxt = Control;

        var esd = new ShapeDrawable(new RectShape());
        esd.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);

        var egd = new GradientDrawable();
        eTxt.Background = egd;
    }

    private void OnElementFocused(object sender, FocusEventArgs evt)
    {
        var eTxt = Control;

        var esd = new ShapeDrawable(new RectShape());
        esd.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);

        var egd = new GradientDrawable();
        eTxt.Background = egd;
    }
}

/*
 * Opens the Android date dialog with a theme chosen from the app's requested theme and writes the
 * picked date back to a ColoredDatePicker element. OnElementChanged keeps the current element in
 * _element, and the dialog callback uses it to set Date and clear the focused state.
 */
using Android.App;
using Android.Content;
using Time.CustomComponents;
using Time.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Application = Xamarin.Forms.Application;

namespace Time.Droid.CustomRenderers;

public class ColoredDatePickerRenderer : DatePickerRenderer
{
    private readonly Context _context;
    protected ColoredDatePicker _element;
    private DatePickerDialog dialog;

    public ColoredDatePickerRenderer(Context context) : base(context)
    {
        _context = context;
    }

    protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
    {
        base.OnElementChanged(e);
        if (e.OldElement != null)
        {
            // Dropped on detach and replaced below if a new element is attached; the as-cast
            // leaves it null when the new element is a plain DatePicker.
            _element = null;
        }

        if (e.NewElement != null)
        {
            _element = e.NewElement as ColoredDatePicker;
        }
    }

    protected override DatePickerDialog CreateDatePickerDialog(int year, int month, int day)
    {
        var theme = Application.Current.RequestedTheme;
        // The second constructor argument is the dialog's theme resource: light mode gets one
        // constant, and dark or unspecified modes get the other.
        if (theme == OSAppTheme.Light)
            dialog = new DatePickerDialog(_context, 2131886849, (o, e) =>
            {
                _element.Date = e.Date;
                ((IElementController)_element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }, year, month, day);
        else dialog = new DatePickerDialog(_context, 2131886848, (o, e) =>
        {
            _element.Date = e.Date;
            ((IElementController)_element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }, year, month, day);

        return dialog;
    }
}

/*
 * Shows a score letter in a frame whose background color depends on the letter, and lets callers
 * set the frame's margin and horizontal placement and the label's font size and padding through
 * bindable properties. Each property has a change callback that casts the bindable object to this
 * view and writes the new value onto the XAML-named children scoreFrame or scoreLabel.
 * InitializeComponent creates those children, so the callbacks depend on the constructor having
 * run. The string-typed layout properties are parsed with the Xamarin.Forms type converters in the
 * invariant culture, so they take the same text XAML attributes use. The properties do not affect
 * one another.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScoreFrameView : ContentView
    {
        public static readonly BindableProperty ScoreProperty = BindableProperty.Create(
            "ScoreProperty",
            typeof(string),
            typeof(ScoreFrameView),
            null,
            BindingMode.OneWay,
            propertyChanged: OnScoreChanged);

        public string Score
        {
            get { return (string)GetValue(ScoreProperty); }
            set { SetValue(ScoreProperty, value); }
        }

        private static void OnScoreChanged(BindableObject bindable, Object oldValue, Object newValue)
        {
            ScoreFrameView control = (ScoreFrameView)bindable;

            // RestColor is the fallback for any value outside A to D, including null. For example,
            // "E" or "a" falls through the case-sensitive switch and keeps this color.
            object score = Application.Current.Resources["RestColor"];

            //Pintado de la puntuación
            switch ((string)newValue)
            {
                case "A":
                    score = Application.Current.Resources["AColor"];
                    break;
                case "B":
                    score = Application.Current.Resources["BColor"];
                    break;
                case "C":
                    score = Application.Current.Resources["CColor"];
                    break;
                case "D":
                    score = Application.Current.Resources["DColor"];
                    break;
            }
            // The resource object is unboxed as Color, so RestColor and each letter key must hold
            // a Color value.
            control.scoreFrame.Background = new SolidColorBrush((Color)score);

            // The label shows the raw value, so a fallback value such as "E" is still displayed as
            // text.
            control.scoreLabel.Text = (string)newValue;
        }

        public static readonly BindableProperty thicknessProperty = BindableProperty.Create(
            "thicknessProperty",
            typeof(string),
            typeof(ScoreFrameView),
            null,
            BindingMode.OneWay,
            propertyChanged: OnThicknessChanged);

        public string MarginFrame
        {
            get { return (string)GetValue(thicknessProperty); }
            set { SetValue(thicknessProperty, value); }
        }

        private static void OnThicknessChanged(BindableObject bindable, Object oldValue, Object newValue)
        {
            ScoreFrameView control = (ScoreFrameView)bindable;

            // ThicknessTypeConverter accepts "10" (all sides), "10,5" (horizontal, vertical) or
            // "1,2,3,4" (left, top, right, bottom).
            var converter = new ThicknessTypeConverter();
            var value = converter.ConvertFromInvariantString((string)newValue);

            // The converter returns object, so the cast unboxes it to Thickness before it is
            // assigned to the frame, not the whole view.
            control.scoreFrame.Margin = (Thickness)value;
        }

        public static readonly BindableProperty horizontalProperty = BindableProperty.Create(
            "thicknessProperty",
            typeof(string),
            typeof(ScoreFrameView),
            null,
            BindingMode.OneWay,
            propertyChanged: OnHorizontalChanged);

        public string Horizontal
        {
            get { return (string)GetValue(horizontalProperty); }
            set { SetValue(horizontalProperty, value); }
        }

        private static void OnHorizontalChanged(BindableObject bindable, Object oldValue, Object newValue)
        {
            ScoreFrameView control = (ScoreFrameView)bindable;

            // LayoutOptionsConverter maps names such as "Center" or "StartAndExpand" to the
            // matching LayoutOptions field.
            var converter = new LayoutOptionsConverter();
            LayoutOptions value = (LayoutOptions)converter.ConvertFromInvariantString((string)newValue);

            control.scoreFrame.HorizontalOptions = value;
        }

        public static readonly BindableProperty fontSizeLabelProperty = BindableProperty.Create(
            "fontSizeLabelProperty",
            typeof(int),
            typeof(ScoreFrameView),
            null,
            BindingMode.OneWay,
            propertyChanged: OnFontSizeLabelChanged);

        public int FontSizeLabel
        {
            get { return (int)GetValue(fontSizeLabelProperty); }
            set { SetValue(fontSizeLabelProperty, value); }
        }

        private static void OnFontSizeLabelChanged(BindableObject bindable, Object oldValue, Object newValue)
        {
            ScoreFrameView control = (ScoreFrameView)bindable;
            // The int is widened to the double FontSize, so only whole-number sizes can be set
            // through this property.
            control.scoreLabel.FontSize = (int)newValue;
        }

        public static readonly BindableProperty PaddingLabelProperty = BindableProperty.Create(
            "PaddingLabelProperty",
            typeof(string),
            typeof(ScoreFrameView),
            null,
            BindingMode.OneWay,
            propertyChanged: OnPaddingLabelChanged);

        public string PaddingLabel
        {
            get { return (string)GetValue(PaddingLabelProperty); }
            set { SetValue(PaddingLabelProperty, value); }
        }

        private static void OnPaddingLabelChanged(BindableObject bindable, Object oldValue, Object newValue)
        {
            ScoreFrameView control = (ScoreFrameView)bindable;

            // The parsing rules are the same as for MarginFrame, but the result becomes the
            // label's inner spacing.
            var converter = new ThicknessTypeConverter();
            var value = converter.ConvertFromInvariantString((string)newValue);

            control.scoreLabel.Padding = (Thickness)value;
        }

        public ScoreFrameView()
        {
            InitializeComponent();
        }
    }
}

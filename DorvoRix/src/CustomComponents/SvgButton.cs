/*
 * Builds a frame that holds a stack of a tinted SVG image and a label. Its bindable properties
 * push each change straight into those inner controls through their callbacks. The constructor
 * reads the defaults of IconSize, FrameOrientation and FramePadding once, because the change
 * callbacks fire only on later changes. A tap anywhere on the frame runs Command with
 * CommandParameter when it can execute, then briefly fades the frame as feedback. Subclasses can
 * reach the inner controls through the protected fields.
 */
using System.Windows.Input;
using DorvoRix.Styles;
using DorvoRix.Styles.Elements;
using Xamarin.Forms;

namespace DorvoRix.CustomComponents
{
    /// <summary>
    /// A framed button of an SVG icon with an optional text under it (or beside it, with
    /// FrameOrientation Horizontal). A tap runs Command with CommandParameter when the command can
    /// run.
    /// </summary>
    public class SvgButton : ContentView
    {
        /// <summary>
        /// There is no callback. The tap handler reads Command and CommandParameter at the moment
        /// of each tap.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SvgButton), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SvgButton), null);

        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(string), typeof(SvgButton), null, propertyChanged: OnIconChanged);

        /// <summary>
        /// The default of 25 is applied to the image in the constructor. Later changes go through
        /// OnIconSizeChanged, which keeps the image square.
        /// </summary>
        public static readonly BindableProperty IconSizeProperty =
            BindableProperty.Create(nameof(IconSize), typeof(double), typeof(SvgButton), 25d, propertyChanged: OnIconSizeChanged);

        /// <summary>
        /// The colour is copied unchanged to the image's TintColor.
        /// </summary>
        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(SvgButton), Color.Default, propertyChanged: (b, o, n) => ((SvgButton)b).IconImage.TintColor = (Color)n);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SvgButton), null, propertyChanged: OnTextChanged);

        public static readonly BindableProperty FramePaddingProperty =
            BindableProperty.Create(nameof(FramePadding), typeof(Thickness), typeof(SvgButton), new Thickness(10), propertyChanged: (b, o, n) => ((SvgButton)b).ButtonFrame.Padding = (Thickness)n);

        public static readonly BindableProperty FrameOrientationProperty =
            BindableProperty.Create(nameof(FrameOrientation), typeof(StackOrientation), typeof(SvgButton), StackOrientation.Vertical, propertyChanged: (b, o, n) => ((SvgButton)b).ButtonLayout.Orientation = (StackOrientation)n);

        /// <summary>
        /// The style goes onto the frame. Padding, HasShadow and BackgroundColor are set directly
        /// on the frame in the constructor, and in Xamarin.Forms directly set values take
        /// precedence over style setters, so a style cannot change them.
        /// </summary>
        public static readonly BindableProperty FrameStyleProperty =
            BindableProperty.Create(nameof(FrameStyle), typeof(Style), typeof(SvgButton), null, propertyChanged: (b, o, n) => ((SvgButton)b).ButtonFrame.Style = (Style)n);

        /// <summary>
        /// These controls are built once in the constructor and are never replaced. The property
        /// callbacks and subclasses work on these same instances.
        /// </summary>
        protected readonly Frame ButtonFrame;
        protected readonly StackLayout ButtonLayout;
        protected readonly TintedSvgImage IconImage;
        protected readonly Label TextLabel;

        public SvgButton()
        {
            // The size comes from the IconSize default, so the image starts at 25 by 25.
            IconImage = new TintedSvgImage
            {
                HeightRequest = IconSize,
                WidthRequest = IconSize,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            // The label stays hidden until OnTextChanged receives a non-empty text.
            TextLabel = new Label
            {
                IsVisible = false,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };

            // The FrameOrientation default is Vertical, which puts the text under the icon.
            // Horizontal puts it beside the icon.
            ButtonLayout = new StackLayout
            {
                Orientation = FrameOrientation,
                Spacing = 5,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = { IconImage, TextLabel }
            };

            ButtonFrame = new Frame
            {
                Padding = FramePadding,
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                Content = ButtonLayout
            };

            var tap = new TapGestureRecognizer();
            // The command runs before the fade, so the animation does not delay it. The fade goes
            // to 0.3 opacity in 10 ms and back to 1 in 10 ms, and it plays even when no command
            // runs.
            tap.Tapped += async (sender, args) =>
            {
                ICommand command = Command;
                if (command != null && command.CanExecute(CommandParameter))
                {
                    command.Execute(CommandParameter);
                }

                await ButtonFrame.FadeTo(0.3, 10);
                await ButtonFrame.FadeTo(1.0, 10);
            };
            // The recognizer is on the frame, so a tap on its padding also counts.
            ButtonFrame.GestureRecognizers.Add(tap);

            Content = ButtonFrame;
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public double IconSize
        {
            get => (double)GetValue(IconSizeProperty);
            set => SetValue(IconSizeProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Thickness FramePadding
        {
            get => (Thickness)GetValue(FramePaddingProperty);
            set => SetValue(FramePaddingProperty, value);
        }

        public StackOrientation FrameOrientation
        {
            get => (StackOrientation)GetValue(FrameOrientationProperty);
            set => SetValue(FrameOrientationProperty, value);
        }

        public Style FrameStyle
        {
            get => (Style)GetValue(FrameStyleProperty);
            set => SetValue(FrameStyleProperty, value);
        }

        private static void OnIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = (SvgButton)bindable;
            string file = (string)newValue;
            // A null or empty file name clears the image. Any other name is passed to
            // ImageHelper's Get to produce the source.
            button.IconImage.Source = string.IsNullOrEmpty(file) ? null : ImageHelper.Instance().Get(file);
        }

        private static void OnIconSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = (SvgButton)bindable;
            // The same value goes to both height and width, so the icon is always square.
            button.IconImage.HeightRequest = (double)newValue;
            button.IconImage.WidthRequest = (double)newValue;
        }

        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = (SvgButton)bindable;
            button.TextLabel.Text = (string)newValue;
            // The label is shown only for a non-empty text. Null or "" hides it.
            button.TextLabel.IsVisible = !string.IsNullOrEmpty((string)newValue);
        }
    }
}

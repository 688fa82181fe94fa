/*
 * Extends SvgButton into a tile: the icon is enlarged, ButtonFrame stretches, and the frame is
 * wrapped in a Grid with a red BoxView over its top-right corner. Three bindable properties push
 * their values straight into these inner views through change callbacks, so changes after
 * construction take effect. The dot stays hidden until NotificationSize is set above zero.
 */
using Xamarin.Forms;

namespace DorvoRix.CustomComponents
{
    /// <summary>
    /// A large menu tile: a big icon with its text under it. IconMargin spaces the icon,
    /// MarginButton the tile; a NotificationSize above zero shows a notification dot of that size.
    /// </summary>
    public class MainMenuButton : SvgButton
    {
        /// <summary>
        /// The callback runs only when the value changes, so the default 0 is not pushed at
        /// construction.
        /// </summary>
        public static readonly BindableProperty IconMarginProperty =
            BindableProperty.Create(nameof(IconMargin), typeof(Thickness), typeof(MainMenuButton), new Thickness(0), propertyChanged: (b, o, n) => ((MainMenuButton)b).IconImage.Margin = (Thickness)n);

        /// <summary>
        /// The default of 5 does not trigger the callback, so the constructor copies it to the
        /// frame itself.
        /// </summary>
        public static readonly BindableProperty MarginButtonProperty =
            BindableProperty.Create(nameof(MarginButton), typeof(Thickness), typeof(MainMenuButton), new Thickness(5), propertyChanged: (b, o, n) => ((MainMenuButton)b).ButtonFrame.Margin = (Thickness)n);

        public static readonly BindableProperty NotificationSizeProperty =
            BindableProperty.Create(nameof(NotificationSize), typeof(double), typeof(MainMenuButton), 0d, propertyChanged: OnNotificationSizeChanged);

        private readonly BoxView notificationDot;

        public MainMenuButton()
        {
            IconSize = 50;
            // The default value never fires propertyChanged, so without this line the frame would
            // not get the margin of 5.
            ButtonFrame.Margin = MarginButton;
            ButtonFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
            ButtonFrame.VerticalOptions = LayoutOptions.FillAndExpand;

            notificationDot = new BoxView
            {
                IsVisible = false,
                Color = Color.Red,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };

            // Both children share the grid's single cell; the dot, aligned End and Start and added
            // after the frame, is drawn over the frame's top-right corner.
            var grid = new Grid();
            grid.Children.Add(ButtonFrame);
            grid.Children.Add(notificationDot);
            // Content becomes the grid, which now holds ButtonFrame.
            Content = grid;
        }

        public Thickness IconMargin
        {
            get => (Thickness)GetValue(IconMarginProperty);
            set => SetValue(IconMarginProperty, value);
        }

        public Thickness MarginButton
        {
            get => (Thickness)GetValue(MarginButtonProperty);
            set => SetValue(MarginButtonProperty, value);
        }

        public double NotificationSize
        {
            get => (double)GetValue(NotificationSizeProperty);
            set => SetValue(NotificationSizeProperty, value);
        }

        private static void OnNotificationSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = (MainMenuButton)bindable;
            double size = (double)newValue;
            button.notificationDot.WidthRequest = size;
            button.notificationDot.HeightRequest = size;
            // Half the size as the corner radius makes the square a circle: size 12 gives a 12 by
            // 12 box with radius 6.
            button.notificationDot.CornerRadius = size / 2;
            // Zero or a negative size hides the dot, so setting 0 clears the notification.
            button.notificationDot.IsVisible = size > 0;
        }
    }
}

/*
 * Draws a horizontal stacked bar from a speed profile's five percentage values, filling segments
 * left to right in the AColor, BColor, CColor, DColor and DDarkColor resources. Setting Profile
 * invalidates the Indicator surface, and canvasView_PaintSurface redraws the whole bar from the
 * current Profile each time. Whatever is left of 100 percent after the five values is added to the
 * first segment, so valid data fills the full width.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using DorvoRix.BralaVo.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeedIndicatorBar : ContentView
    {

        public static readonly BindableProperty ProfileProperty = BindableProperty.Create(
            "ProfileProperty",
            typeof(SpeedProfileMo),
            typeof(SpeedIndicatorBar),
            default(SpeedProfileMo),
            BindingMode.OneWay,
            propertyChanged: OnProfileChanged);

        private static void OnProfileChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SpeedIndicatorBar;
            // The callback does no drawing itself. It only requests a repaint, and the paint
            // handler reads Profile again.
            control.Indicator.InvalidateSurface();
        }

        public SpeedProfileMo Profile
        {
            get { return (SpeedProfileMo)GetValue(ProfileProperty); }
            set { SetValue(ProfileProperty, value); }
        }

        void canvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;
            // Clearing and returning leaves an empty surface when there is no profile, rather than
            // showing a stale bar.
            if (Profile == null)
            {
                canvas.Clear();
                return;
            }
            var height = e.Info.Height;
            var width = e.Info.Width;

            var noViolation = (float)Profile.NoViolation;
            var tenViolation = (float)Profile.TenViolation;
            var twentyViolation = (float)Profile.TwentyViolation;
            var thirtyViolation = (float)Profile.ThirtyViolation;
            var thirtyPlusViolation = (float)Profile.ThirtyPlusViolation;

            float total = noViolation + tenViolation + twentyViolation + thirtyViolation + thirtyPlusViolation;
            // For example, values 60, 10, 5, 3 and 2 total 80, so rest is 20 and the first segment
            // covers 80 percent.
            float rest = 100 - total;

            // Percentages are scaled to e.Info.Width, which is in surface pixels. With a width of
            // 500 the example gives 400, 50, 25, 15 and 10, which add up to 500.
            float partA = (noViolation + rest) / 100 * width;
            float partB = tenViolation / 100 * width;
            float partC = twentyViolation / 100 * width;
            float partD = thirtyViolation / 100 * width;
            float partDdark = thirtyPlusViolation / 100 * width;

            canvas.Clear();

            // Each rectangle spans the full height, and its arguments are x, y, width and height.
            canvas.DrawRect(
                0, // X
                0, // Y
                partA, // Width
                height, // Height
                new SKPaint()
                {
                    Style = SKPaintStyle.Fill, // Gets the color and the style of the draw
                    Color = ((Color)Application.Current.Resources["AColor"]).ToSKColor(),
                });

            canvas.DrawRect(
                partA, // X
                0, // Y
                partB, // Width
                height, // Height
                new SKPaint()
                {
                    Style = SKPaintStyle.Fill, // Gets the color and the style of the draw
                    Color = ((Color)Application.Current.Resources["BColor"]).ToSKColor()
                });

            // Each segment starts where the previous one ends, so x is the running sum of the
            // earlier widths. In the example that is 450.
            var partC_x = partA + partB;
            canvas.DrawRect(
                partC_x, // X
                0, // Y
                partC, // Width
                height, // Height
                new SKPaint()
                {
                    Style = SKPaintStyle.Fill, // Gets the color and the style of the draw
                    Color = ((Color)Application.Current.Resources["CColor"]).ToSKColor()
                });

            // In the example this is 450 + 25 = 475.
            var partD_x = partC_x + partC;
            canvas.DrawRect(
                partD_x, // X
                0, // Y
                partD, // Width
                height, // Height
                new SKPaint()
                {
                    Style = SKPaintStyle.Fill, // Gets the color and the style of the draw
                    Color = ((Color)Application.Current.Resources["DColor"]).ToSKColor(),
                });

            // The last segment ends at the right edge only when the five values together with rest
            // total 100. In the example it runs from 490 to 500.
            var partDdark_x = partD_x + partD;
            canvas.DrawRect(
                partDdark_x, // X
                0, // Y
                partDdark, // Width
                height, // Height
                new SKPaint()
                {
                    Style = SKPaintStyle.Fill, // Gets the color and the style of the draw
                    Color = ((Color)Application.Current.Resources["DDarkColor"]).ToSKColor(),
                });
        }
        public SpeedIndicatorBar()
        {
            InitializeComponent();
        }
    }
}

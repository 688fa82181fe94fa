/*
 * Draws a ring chart on a SkiaSharp canvas. A full circle is stroked in the "DrivingColor"
 * resource, and an arc in the "IdleColor" resource is laid over it. The arc starts at the top and
 * its length follows Progress. Setting Progress invalidates the canvas, which raises PaintSurface
 * so the chart is redrawn with the new value.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomDonutChart : ContentView
    {
        public CustomDonutChart()
        {
            InitializeComponent();
        }

        public static readonly BindableProperty ProgressProperty =
          BindableProperty.Create(nameof(CustomDonutChart.ProgressProperty), typeof(int), typeof(CustomDonutChart), null, BindingMode.Default, null, OnProgressChanged, null, null, null);

        public int Progress
        {
            get { return (int)GetValue(CustomDonutChart.ProgressProperty); }
            set { SetValue(CustomDonutChart.ProgressProperty, value); }
        }

        /// <summary>
        /// Only asks for a repaint; the new value is read from Progress inside
        /// canvasView_PaintSurface, not from newValue.
        /// </summary>
        private static void OnProgressChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomDonutChart rating = (CustomDonutChart)bindable;
            rating.PieChart.InvalidateSurface();
        }

        private void canvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;

            var height = e.Info.Height;
            var width = e.Info.Width;
            // Integer division, so a 300 px tall surface gives radius 100 and a 100 px one gives
            // 33.
            var radius = height/3;
            var stroke = 0;

            // Small charts get a thinner ring: height 60 gives radius 20 and stroke 12, while
            // height 300 gives radius 100 and stroke 15.
            if (radius > 30)
                stroke = 15;
            else
                stroke = 12;
            // Moves the origin to the centre of the surface so the circle and arc can be drawn
            // around (0,0).
            canvas.Translate(width / 2, height / 2);

            canvas.Clear();

            canvas.DrawCircle(0, 0, radius,
                    new SKPaint
                    {
                        StrokeWidth = stroke,
                        Color = ((Color)Application.Current.Resources["DrivingColor"]).ToSKColor(),
                        IsStroke = true
                    });

            // Maps a percentage to degrees: Progress 25 gives 90, a quarter ring, and 100 gives
            // the full 360.
            var sweepAngle =  Progress * 3.6f;

            var arcRect = new SKRect(-radius, -radius, radius, radius);

            // With Skia's y axis pointing down, 270 degrees is the top of the ring, and a positive
            // sweep runs clockwise from there.
            canvas.DrawArc(arcRect, 270, sweepAngle, false,
                    new SKPaint
                    {
                        StrokeWidth = stroke,
                        Color = ((Color)Application.Current.Resources["IdleColor"]).ToSKColor(),
                        IsStroke = true
                    });
        }
    }
}

/*
 * Draws one dashed line on a SkiaSharp canvas each time the surface is painted. The line runs
 * horizontally along the top edge when a height is requested, and vertically down the left edge
 * otherwise. Colour, dash, gap and phase are read from plain properties at paint time, so a change
 * shows only on the next paint.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Eco.Views.CustomViews
{
    public partial class DashedLineView : ContentView
    {
        public DashedLineView()
        {
            InitializeComponent();
        }

        public Color LineColor { get; set; }
        public float DashSize { get; set; }
        public float WhiteSize { get; set; }
        public float Phase { get; set; }

        private void Canvas_PaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            var info = args.Info;
            var canvas = args.Surface.Canvas;
            canvas.Clear();

            // Stroke width comes from the requested dimension: a HeightRequest of 2 gives a 2-wide
            // stroke. The dash array draws DashSize, then skips WhiteSize, and Phase shifts where
            // that pattern starts.
            SKPaint paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = LineColor.ToSKColor(),
                StrokeWidth = HeightRequest > 0 ? (float)HeightRequest : (float)WidthRequest,
                StrokeCap = SKStrokeCap.Butt,
                PathEffect = SKPathEffect.CreateDash(new float[] { DashSize, WhiteSize }, Phase)
            };
            SKPath path = new SKPath();
            if (HeightRequest > 0)
            {
                path.MoveTo(0, 0);
                path.LineTo(info.Width, 0);
            }
            else
            {
                path.MoveTo(0, 0);
                path.LineTo(0, info.Height);
            }

            canvas.DrawPath(path, paint);
        }
    }
}

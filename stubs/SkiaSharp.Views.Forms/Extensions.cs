// Stand-in for the SkiaSharp.Views.Forms package (SkiaSharp.Views.Forms.Extensions), which no feed here serves.
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public static class Extensions
    {
        /// <summary>
        /// The Skia colour of a Forms colour (components 0..1 become bytes 0..255).
        /// </summary>
        public static SKColor ToSKColor(this Color color)
        {
            return new SKColor(ToByte(color.R), ToByte(color.G), ToByte(color.B), ToByte(color.A));
        }

        static byte ToByte(double component)
        {
            return (byte)System.Math.Round(System.Math.Clamp(component, 0d, 1d) * 255d);
        }
    }
}

/*
 * Supplies images from embedded resources by file name, turning each name into a path through the
 * platform's IGuiHelper service. A lazily created shared helper builds these sources, and the
 * style dictionary's image property reads through it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvoRix.Styles
{
    public partial class AppStyle : ResourceDictionary
    {
        public ImageSource ImageInitial
        {
            get
            {
                // A new image source is built on each read.
                return ImageHelper.Instance().Get("GeomDraveren2.png");
            }
        }
    }

    public class ImageHelper
    {
        private static ImageHelper _instance;

        public ImageSource ImageSub { get; set; }

        private ImageHelper()
        {
            ImageSub = Get("visible.svg");
        }

        public static ImageHelper Instance()
        {
            if (_instance == null)
            {
                // The constructor also loads ImageSub on first use.
                _instance = new ImageHelper();

            }
            return _instance;
        }

        public FFImageLoading.Forms.EmbeddedResourceImageSource Get(string file)
        {
            return new FFImageLoading.Forms.EmbeddedResourceImageSource(new Uri($"resource://{DependencyService.Get<IGuiHelper>().GetResourcesPath(file)}"));
        }

        public async System.Threading.Tasks.Task DoClickEffect(object sender)
        {
            // The cast throws unless sender is a View.
            View v = ((View)sender);
            // Dims to 30% opacity over 10 ms, then restores full opacity.
            await v.FadeTo(0.3, 10);
            await v.FadeTo(1.0, 10);
        }

    }
}

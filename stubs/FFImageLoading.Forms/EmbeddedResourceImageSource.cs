// Stand-in for the Xamarin.FFImageLoading.Forms package (FFImageLoading.Forms.EmbeddedResourceImageSource), which no
// feed here serves.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// An image read from an embedded resource, named by a resource://Assembly.Folder.File uri.
    /// </summary>
    public class EmbeddedResourceImageSource : ImageSource
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(Uri), typeof(EmbeddedResourceImageSource));

        public EmbeddedResourceImageSource(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri
        {
            get { return (Uri)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public override bool IsEmpty => Uri == null;
    }
}

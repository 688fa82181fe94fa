// Stand-in for the Xamarin.FFImageLoading.Transformations package (FFImageLoading.Transformations.CircleTransformation),
// which no feed here serves. Nothing is drawn here, so the image is not cut to a circle.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public string Key => "CircleTransformation";
    }
}

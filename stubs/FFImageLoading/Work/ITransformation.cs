// Stand-in for the Xamarin.FFImageLoading package (FFImageLoading.Work.ITransformation), which no feed here serves.
namespace FFImageLoading.Work
{
    /// <summary>
    /// A change applied to a loaded image before it is shown; Key tells transformations apart.
    /// </summary>
    public interface ITransformation
    {
        string Key { get; }
    }
}

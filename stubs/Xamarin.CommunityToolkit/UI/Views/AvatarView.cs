// Stand-in for the Xamarin.CommunityToolkit package (Xamarin.CommunityToolkit.UI.Views.AvatarView), which no feed here serves.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// A square picture of Size by Size showing Source.
    /// </summary>
    public class AvatarView : ContentView
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(AvatarView),
            propertyChanged: (bindable, oldValue, newValue) => ((AvatarView)bindable).image.Source = (ImageSource)newValue);

        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(double), typeof(AvatarView), 40d,
            propertyChanged: (bindable, oldValue, newValue) => ((AvatarView)bindable).ApplySize());

        /// <summary>
        /// Only Source is shown, as a plain square image; the toolkit's AvatarView is round by
        /// default and shows initials from Text when no picture is set.
        /// </summary>
        readonly Image image = new Image { Aspect = Aspect.AspectFill };

        public AvatarView()
        {
            Content = image;
            ApplySize();
        }

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public double Size
        {
            get { return (double)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        void ApplySize()
        {
            WidthRequest = Size;
            HeightRequest = Size;
        }
    }
}

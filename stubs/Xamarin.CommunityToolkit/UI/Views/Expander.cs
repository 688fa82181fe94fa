// Stand-in for the Xamarin.CommunityToolkit package (Xamarin.CommunityToolkit.UI.Views.Expander), which no feed here serves.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// Shows Header always and Content only while IsExpanded; a tap on the header toggles it.
    /// </summary>
    public class Expander : ContentView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander),
            propertyChanged: (bindable, oldValue, newValue) => ((Expander)bindable).headerHost.Content = (View)newValue);

        public static new readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander),
            propertyChanged: (bindable, oldValue, newValue) => ((Expander)bindable).contentHost.Content = (View)newValue);

        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((Expander)bindable).contentHost.IsVisible = (bool)newValue);

        readonly ContentView headerHost = new ContentView();
        readonly ContentView contentHost = new ContentView { IsVisible = false };

        public Expander()
        {
            var tap = new TapGestureRecognizer();
            // The content shows or hides at once, with no animation and no Tapped event or
            // Command, unlike the toolkit's Expander, which animates the content in and out.
            tap.Tapped += (sender, e) => IsExpanded = !IsExpanded;
            headerHost.GestureRecognizers.Add(tap);

            var layout = new StackLayout { Spacing = 0 };
            layout.Children.Add(headerHost);
            layout.Children.Add(contentHost);
            base.Content = layout;
        }

        public View Header
        {
            get { return (View)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public new View Content
        {
            get { return (View)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }
    }
}

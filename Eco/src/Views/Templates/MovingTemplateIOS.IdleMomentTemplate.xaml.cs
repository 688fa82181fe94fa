/*
 * Builds one horizontal row that shows an idle moment's start and end time as zero-padded hour and
 * minute labels, followed by either the first address or the rounded latitude and longitude. Which
 * of those two panels shows is driven by two visibility bindings on Addresses[0], each run through
 * a different converter looked up by key in Resources, so both keys must be present in that
 * dictionary when the row is built. WithBinding lets each binding be set inside the collection
 * initializer, so the whole row is one expression.
 */
using Xamarin.Forms;

namespace Eco.Views.Templates
{
    public partial class MovingTemplateIOS : StackLayout
    {
        /// <summary>
        /// The D2 format pads each time part to two digits, so a From.Hour of 7 and a From.Minute
        /// of 5 render as "07" and "05", giving text like "07:05 - 09:30".
        /// </summary>
        StackLayout CreateIdleMomentRow()
        {
            // Spacing of zero keeps the hour, colon and minute labels touching, while the top and
            // left padding of 10 offsets the row; MinimumWidthRequest of 30 on each time label
            // requests a minimum width for the two-digit values.
            var outerStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Padding = new Thickness(10, 10, 0, 0),
                Children =
                {
                    WithBinding(new Label { Padding = new Thickness(0), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        MinimumWidthRequest = 30 }, Label.TextProperty, new Binding("From.Hour", stringFormat: "{0:D2}")),
                    new Label { Text = ":" ,Padding = new Thickness(0), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))},
                    WithBinding(new Label { Padding = new Thickness(0), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        MinimumWidthRequest = 30 }, Label.TextProperty, new Binding("From.Minute", stringFormat: "{0:D2}")),
                    new Label { Text = " - ", Padding = new Thickness(0), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))  },
                    WithBinding(new Label { Padding = new Thickness(0), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        MinimumWidthRequest = 30 }, Label.TextProperty, new Binding("To.Hour", stringFormat: "{0:D2}")),
                    new Label { Text = ":" , Padding = new Thickness(0), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))},
                    WithBinding(new Label { Padding = new Thickness(0), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        MinimumWidthRequest = 30
                    }, Label.TextProperty, new Binding("To.Minute", stringFormat: "{0:D2}")),

                    WithBinding(new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing =0,
                        Padding = new Thickness(0),
                        Margin = new Thickness(0),
                        Children = {
                            WithBinding(new Label {Padding = new Thickness(10,0,0,0), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))},
                                Label.TextProperty, new Binding("Addresses[0]"))
                        }
                    }, VisualElement.IsVisibleProperty, new Binding("Addresses[0]",converter:(IValueConverter)Resources["StringNotNullOrEmptyBoolConverter"])),

                    WithBinding(new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing =0,
                        Padding = new Thickness(0),
                        Margin = new Thickness(0),
                        Children = {
                            WithBinding(new Label {Padding = new Thickness(10,0,0,0), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))},
                                Label.TextProperty, new Binding("Lat",converter:(IValueConverter)Resources["RoundNumberConverter"])),
                            new Label { Text = " - ", Padding = new Thickness(0), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },
                            WithBinding(new Label {Padding = new Thickness(0), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))},
                                Label.TextProperty, new Binding("Lon",converter:(IValueConverter)Resources["RoundNumberConverter"]))
                        }
                    }, VisualElement.IsVisibleProperty, new Binding("Addresses[0]",converter:(IValueConverter)Resources["StringNullOrEmptyBoolConverter"])),
                }
            };
            // No BindingContext is set here, so every binding resolves against the context the row
            // inherits once it is placed in its parent.
            return outerStackLayout;
        }

        /// <summary>
        /// Generic over BindableObject so callers get back the same concrete type they passed in,
        /// which keeps the result usable as a Label or StackLayout child.
        /// </summary>
        static T WithBinding<T>(T bindable, BindableProperty property, BindingBase binding) where T : BindableObject
        {
            bindable.SetBinding(property, binding);
            // Returning the same instance rather than a copy is what allows the call to sit
            // directly inside a Children initializer.
            return bindable;
        }
    }
}

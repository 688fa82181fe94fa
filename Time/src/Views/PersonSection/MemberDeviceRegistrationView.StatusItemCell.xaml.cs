/*
 * Builds, in code, the list cell that shows one status entry: a bordered frame holding a
 * two-column grid, with a shortened start time on the left and, on the right, a stack with a
 * coloured status dot and description, an optional site line and an optional project line. Every
 * binding path resolves against the cell's binding context, and each converter is fetched by key
 * through FindResource, which checks the page's resources before the application's.
 */
using DorvoRix.Views.Base;
using DorvoRix.BralaVo;
using System;
using Rg.Plugins.Popup.Pages;
using Time.Styles;
using Time.ViewModels.PersonSection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Time.Services;

namespace Time.Views.PersonSection
{
    public partial class MemberDeviceRegistrationView : PreferredOrientationContentPage
    {
        /// <summary>
        /// Each call builds a fresh tree of views, so nothing is shared between the cells it
        /// returns.
        /// </summary>
        private ViewCell CreateStatusItemCell()
        {
            var frame = new Frame
            {
                Margin = new Thickness(0, 5)
            };
            // As a dynamic resource, the style is re-applied if the "FrameBorder" entry in the
            // resource chain is replaced later.
            frame.SetDynamicResource(StyleProperty, "FrameBorder");

            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Column 0 sizes to the start time text, and column 1 takes all remaining width for
            // the details stack.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var startTimeLabel = new Label
            {
                Padding = new Thickness(0, 0, 5, 0)
            };
            startTimeLabel.SetBinding(Label.TextProperty, new Binding("StartTime")
            {
                Converter = (IValueConverter)FindResource("StatusStartTimeShortConverter")
            });
            Grid.SetRow(startTimeLabel, 0);
            Grid.SetColumn(startTimeLabel, 0);
            grid.Children.Add(startTimeLabel);

            var detailsLayout = new StackLayout();
            Grid.SetRow(detailsLayout, 0);
            Grid.SetColumn(detailsLayout, 1);

            var statusLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            // The glyph text is fixed; only its colour varies, converted from the string in
            // StatusColor.
            var statusIconLabel = new Label
            {
                Text = "\uF111",
                FontFamily = "FontAwesome",
                FontSize = 12,
                Padding = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center
            };
            statusIconLabel.SetBinding(Label.TextColorProperty, new Binding("StatusColor")
            {
                Converter = (IValueConverter)FindResource("StringToColorConverter")
            });
            statusLayout.Children.Add(statusIconLabel);

            var noStatusText = new DorvoRix.Styles.TranslateExtension { Text = "noAdvStatus" };
            var statusDescriptionLabel = new Label
            {
                Padding = new Thickness(0),
                FontFamily = "BoldFont",
                VerticalTextAlignment = TextAlignment.Center
            };
            // When StatusDescription is null, the translated "noAdvStatus" text shows instead;
            // that text is resolved once here, when the cell is built.
            statusDescriptionLabel.SetBinding(Label.TextProperty, new Binding("StatusDescription")
            {
                TargetNullValue = ((IMarkupExtension)noStatusText).ProvideValue(null)
            });
            statusLayout.Children.Add(statusDescriptionLabel);
            detailsLayout.Children.Add(statusLayout);

            var siteLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            // The whole site row, not just its label, collapses when Site is null, so no empty
            // line is left.
            siteLayout.SetBinding(IsVisibleProperty, new Binding("Site")
            {
                Converter = (IValueConverter)FindResource("IsNotNullConverter")
            });

            var siteInnerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start
            };
            var siteLabel = new Label
            {
                Padding = new Thickness(0)
            };
            siteLabel.SetBinding(Label.TextProperty, new Binding("Site"));
            siteInnerLayout.Children.Add(siteLabel);
            siteLayout.Children.Add(siteInnerLayout);
            detailsLayout.Children.Add(siteLayout);

            var projectLabel = new Label
            {
                Padding = new Thickness(0)
            };
            projectLabel.SetBinding(Label.TextProperty, new Binding("Project"));
            // Project gets the same null-based visibility as the site row, but it is applied
            // directly to the label.
            projectLabel.SetBinding(IsVisibleProperty, new Binding("Project")
            {
                Converter = (IValueConverter)FindResource("IsNotNullConverter")
            });
            detailsLayout.Children.Add(projectLabel);

            // The details stack is added after the start time label, and its row and column were
            // set when it was created.
            grid.Children.Add(detailsLayout);
            frame.Content = grid;

            return new ViewCell
            {
                View = frame
            };
        }

        private object FindResource(string key)
        {
            // Page resources win over application resources with the same key; if the page has no
            // match and Application.Current is null, null is returned, and the cast at the call
            // site then yields a null converter.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current?.Resources[key];
        }
    }
}

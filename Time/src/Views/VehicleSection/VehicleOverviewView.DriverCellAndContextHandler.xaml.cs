/*
 * Builds, in code, the list row for each person shown on the vehicle overview, and hands the step
 * control to the page's view model when its binding context changes. Each row is a framed
 * horizontal line: a picture area, a name and status column, and a select check box. Most bindings
 * resolve against the row's own item, but the check box's enabled state and selection command bind
 * through DriversList's BindingContext, so they read the page view model. Converters and colors
 * come from FindResource, which checks the view's own resources before the application's.
 */
using System;
using Time.ViewModels.Base;
using Time.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.VehicleSection
{
    public partial class VehicleOverviewView : ScanBaseView
    {
        private void CreateVehicleOverviewView_BindingContextChanged(object sender, EventArgs e)
        {
            // The direct cast expects a ScanBaseViewModel; any other context type throws here.
            var step = (ScanBaseViewModel)BindingContext;
            // StepControl is handed over before OnBindingContextChanged runs, so that call already
            // sees it.
            step.StepControl = StepControl;
            step.OnBindingContextChanged();
        }

        /// <summary>
        /// Nesting is Frame, then a horizontal row holding the picture area, the details column and
        /// the check box.
        /// </summary>
        private object CreateDriverCell()
        {
            var cell = new ViewCell();

            var border = new Frame
            {
                Margin = new Thickness(0, 3),
                Padding = new Thickness(0)
            };
            // A dynamic resource, so a later change to the "FrameBorder" style still reaches cells
            // already built.
            border.SetDynamicResource(VisualElement.StyleProperty, "FrameBorder");

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 10)
            };

            var pictureLayout = new AbsoluteLayout();

            var placeholderFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 20,
                Margin = new Thickness(10, 0),
                HeightRequest = 40,
                WidthRequest = 40,
                VerticalOptions = LayoutOptions.Center
            };
            // Placeholder and avatar share the same centered, auto-sized slot; proportional
            // position 0.5,0.5 puts each at the middle of pictureLayout.
            AbsoluteLayout.SetLayoutBounds(placeholderFrame, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(placeholderFrame, AbsoluteLayoutFlags.PositionProportional);
            placeholderFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasAvatar", converter: (IValueConverter)FindResource("InverseBoolConverter")));
            placeholderFrame.SetDynamicResource(VisualElement.StyleProperty, "VehicleFrame");

            var personIcon = new Label();
            personIcon.SetDynamicResource(VisualElement.StyleProperty, "PersonIcon");
            placeholderFrame.Content = personIcon;
            pictureLayout.Children.Add(placeholderFrame);

            var avatar = new Xamarin.CommunityToolkit.UI.Views.AvatarView
            {
                Margin = new Thickness(0, 0, 10, 0)
            };
            avatar.SetBinding(Xamarin.CommunityToolkit.UI.Views.AvatarView.SourceProperty, new Binding("Avatar"));
            avatar.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasAvatar"));
            AbsoluteLayout.SetLayoutBounds(avatar, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(avatar, AbsoluteLayoutFlags.PositionProportional);
            pictureLayout.Children.Add(avatar);

            var driverIcon = new Label
            {
                Text = "\uDA40\uDC03",
                FontFamily = "FontIcon",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };
            driverIcon.SetDynamicResource(VisualElement.StyleProperty, "NormalText");
            driverIcon.HorizontalOptions = LayoutOptions.Center;
            // Position 1,1 with PositionProportional pins driverIcon to the bottom-right corner,
            // drawing it over the picture; it shows only when IsDriver is true.
            AbsoluteLayout.SetLayoutBounds(driverIcon, new Rectangle(1, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(driverIcon, AbsoluteLayoutFlags.PositionProportional);
            driverIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDriver"));
            pictureLayout.Children.Add(driverIcon);

            row.Children.Add(pictureLayout);

            var details = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Spacing = 0
            };

            var nameLabel = new Label
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                FontFamily = "BoldFont",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            details.Children.Add(nameLabel);

            var statusLine = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0)
            };

            var statusIcon = new Label
            {
                Text = "\uF111",
                Padding = new Thickness(0, 5, 0, 0),
                FontFamily = "FontAwesome",
                FontSize = 8
            };
            statusIcon.SetBinding(Label.TextColorProperty, new Binding("Status.Color", converter: (IValueConverter)FindResource("StringToColorConverter")));

            // While IsNullConverter reports a null StatusDescription, the setters below replace
            // the icon's text, size (8 to 12) and color; the defaults come back when the condition
            // stops holding.
            var noStatusTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Status.StatusDescription", converter: (IValueConverter)FindResource("IsNullConverter")),
                Value = "true"
            };
            noStatusTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = "\uF071" });
            noStatusTrigger.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            noStatusTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = ThemeResource("WarningColor", "DarkWarningColor") });
            statusIcon.Triggers.Add(noStatusTrigger);
            statusLine.Children.Add(statusIcon);

            var statusLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // With a null StatusDescription the label shows the translated "noStatus" text,
            // resolved once here rather than per binding update.
            statusLabel.SetBinding(Label.TextProperty, new Binding("Status.StatusDescription")
            {
                TargetNullValue = new DorvoRix.Styles.TranslateExtension { Text = "noStatus" }.ProvideValue(null)
            });
            statusLabel.Padding = new Thickness(0);
            statusLine.Children.Add(statusLabel);

            var clockIcon = new Label
            {
                Text = "\uF017",
                HorizontalOptions = LayoutOptions.End,
                FontFamily = "FontAwesome",
                Margin = new Thickness(0, 3, 0, 0),
                Padding = new Thickness(0)
            };
            // clockIcon and startTimeLabel use the same visibility binding, so both appear or hide
            // together depending on StatusStartTime.
            clockIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("Status.StatusStartTime", converter: (IValueConverter)FindResource("IsNotNullConverter")));
            clockIcon.SetOnAppTheme(Label.TextColorProperty, FindResource("PrimaryTextColor"), FindResource("DarkPrimaryTextColor"));
            statusLine.Children.Add(clockIcon);

            var startTimeLabel = new Label();
            startTimeLabel.SetBinding(Label.TextProperty, new Binding("Status.StatusStartTime", converter: (IValueConverter)FindResource("StatusStartTimeConverter")));
            startTimeLabel.HorizontalOptions = LayoutOptions.End;
            startTimeLabel.Padding = new Thickness(0);
            startTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Status.StatusStartTime", converter: (IValueConverter)FindResource("IsNotNullConverter")));
            statusLine.Children.Add(startTimeLabel);

            details.Children.Add(statusLine);
            row.Children.Add(details);

            var selectBox = new CheckBox();
            // Binding through DriversList reads the page view model, so one TimeConfig setting
            // enables or disables the check box on every row.
            selectBox.SetBinding(VisualElement.IsEnabledProperty, new Binding("BindingContext.TimeConfig.AllowChoosePersonFromList", source: DriversList));
            selectBox.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowCheckBox"));
            // IsChecked binds two-way by default, so IsSelected and the check box stay in step in
            // both directions.
            selectBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected"));
            selectBox.HorizontalOptions = LayoutOptions.End;

            // On CheckedChanged the behavior runs the page's DriverSelectedCommand with the row's
            // own item (binding ".") as parameter; CheckedChanged fires on any IsChecked change,
            // including one pushed from IsSelected.
            var selectBehavior = new DorvoRix.Behaviors.EventToCommandBehavior();
            selectBehavior.SetBinding(DorvoRix.Behaviors.EventToCommandBehavior.CommandProperty, new Binding("BindingContext.DriverSelectedCommand", source: DriversList));
            selectBehavior.SetBinding(DorvoRix.Behaviors.EventToCommandBehavior.CommandParameterProperty, new Binding("."));
            selectBehavior.SetValue(DorvoRix.Behaviors.EventToCommandBehavior.EventNameProperty, "CheckedChanged");
            selectBox.Behaviors.Add(selectBehavior);
            row.Children.Add(selectBox);

            border.Content = row;
            cell.View = border;
            return cell;
        }

        /// <summary>
        /// Looks in the view's own Resources first, then falls back to the application dictionary,
        /// whose indexer throws KeyNotFoundException for an unknown key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private object ThemeResource(string lightKey, string darkKey)
        {
            // If Application.Current is null, the null-conditional yields null, the comparison is
            // false, and the light key is used; with a dark requested theme, "DarkWarningColor" is
            // looked up instead of "WarningColor".
            return Application.Current?.RequestedTheme == OSAppTheme.Dark
                ? FindResource(darkKey)
                : FindResource(lightKey);
        }
    }
}

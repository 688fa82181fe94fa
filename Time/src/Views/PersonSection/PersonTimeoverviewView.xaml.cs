/*
 * Builds a Xamarin.Forms page that shows a person's time overview in three lists, with the
 * timeline rows composed entirely in code. The constructor gives each list an item template and
 * then creates the view model, which the lists bind against. CreateTimeEntryCell lays out one card
 * per time entry and binds it to the entry's fields. It sends taps and edit visibility back to the
 * page's view model through bindings whose source is the page. Converters, colours and styles are
 * found through FindResource, which checks page resources before application resources. Appearing
 * and disappearing events are passed on to the view model when it implements IPageAppearing.
 */
using DorvoRix.Styles;
using DorvoRix.Views.Base;
using DorvoRix.Interfaces;
using Time.ViewModels.PersonSection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.PersonSection
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonTimeoverviewView : PreferredOrientationContentPage
    {
        public PersonTimeoverviewView()
        {
            InitializeComponent();
            // Passing the factory method means a new, separate cell tree is built for each
            // timeline item rather than one view being shared.
            TimelineList.ItemTemplate = new DataTemplate(CreateTimeEntryCell);
            TotalList.ItemTemplate = CreateStatusItemTemplate();
            // The check-in template receives this page as its only parent value, and its
            // LoadDataTemplate method serves as the cell factory.
            CheckinList.ItemTemplate = new DataTemplate(new CheckinListTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
            // A fresh view model is created for each page instance; per-row bindings with source:
            // this read its members through the page's BindingContext.
            BindingContext = new PersonTimeoverviewViewModel();
        }

        protected override void OnAppearing()
        {
            // The base handler runs before the view model is notified; the cast skips the call for
            // a context that does not implement IPageAppearing.
            base.OnAppearing();
            (BindingContext as IPageAppearing)?.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            (BindingContext as IPageAppearing)?.OnDisappearing();
            // The teardown order mirrors OnAppearing, so the view model is notified before the
            // base handler runs.
            base.OnDisappearing();
        }

        private ViewCell CreateTimeEntryCell()
        {
            var frame = new Frame { Margin = new Thickness(0, 5) };
            frame.SetDynamicResource(VisualElement.StyleProperty, "FrameBorder");

            // The trigger compares the entry's Edited value with the string "true", and its setter
            // applies only while they match.
            var editedTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("Edited"),
                Value = "true"
            };
            editedTrigger.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundProperty,
                Value = ThemedResource("EditedColor", "DarkEditedColor")
            });
            frame.Triggers.Add(editedTrigger);

            // Column 2 is the only star column and takes the leftover width. The columns hold, in
            // order, the start time, the status dot, the status and details, and the edited badge.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var startTimeLabel = new Label { Padding = new Thickness(0, 0, 5, 0) };
            startTimeLabel.SetBinding(Label.TextProperty,
                new Binding("StartTime", converter: (IValueConverter)FindResource("StatusStartTimeShortConverter")));
            // Children.Add(view, left, top) places the label at column 0, row 0.
            grid.Children.Add(startTimeLabel, 0, 0);

            var statusIconLabel = new Label
            {
                Text = "\uF111",
                FontFamily = "FontAwesome",
                FontSize = 12d,
                Padding = new Thickness(0, 3, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start
            };
            // The status dot's colour comes from the entry's StatusColor string, passed through
            // the colour converter.
            statusIconLabel.SetBinding(Label.TextColorProperty,
                new Binding("StatusColor", converter: (IValueConverter)FindResource("StringToColorConverter")));
            grid.Children.Add(statusIconLabel, 1, 0);

            var statusRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(statusRow, 0);
            Grid.SetColumn(statusRow, 2);
            // The status row covers columns 2 and 3 of the first row, so the edit chevron lines up
            // with the badge column below.
            Grid.SetColumnSpan(statusRow, 2);

            var editTap = new TapGestureRecognizer();
            // The cell's own BindingContext is the time entry, so source: this is needed to reach
            // the command on the page's view model. The "." parameter passes the tapped entry
            // itself.
            editTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.EditStatusCommand", source: this));
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            statusRow.GestureRecognizers.Add(editTap);

            var descriptionLabel = new Label
            {
                Padding = new Thickness(0),
                FontFamily = "BoldFont",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("StatusDescription")
            {
                TargetNullValue = new TranslateExtension { Text = "noAdvStatus" }.ProvideValue(null)
            });
            statusRow.Children.Add(descriptionLabel);

            var durationLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(0),
                FontFamily = "BoldFont"
            };
            durationLabel.SetBinding(Label.TextProperty, new Binding("Duration"));
            // The duration label is hidden whenever Duration is null, not just left empty.
            durationLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Duration", converter: (IValueConverter)FindResource("IsNotNullConverter")));
            statusRow.Children.Add(durationLabel);

            var editIconLabel = new Label
            {
                Text = "\uF054",
                FontFamily = "FontAwesome",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(0)
            };
            editIconLabel.SetDynamicResource(VisualElement.StyleProperty, "AccentText");
            // The chevron's visibility follows the view model's IsEditAllowed, so it is the same
            // for every row.
            editIconLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("BindingContext.IsEditAllowed", source: this));
            statusRow.Children.Add(editIconLabel);

            // Row, column and span were set as attached properties earlier, so a plain Add keeps
            // that placement.
            grid.Children.Add(statusRow);

            var detailsStack = new StackLayout();
            Grid.SetRow(detailsStack, 1);
            Grid.SetColumn(detailsStack, 2);

            var siteRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            // The whole site row collapses when Site is null.
            siteRow.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Site", converter: (IValueConverter)FindResource("IsNotNullConverter")));

            var siteInner = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start
            };
            var siteLabel = new Label { Padding = new Thickness(0) };
            siteLabel.SetBinding(Label.TextProperty, new Binding("Site"));
            siteInner.Children.Add(siteLabel);
            siteRow.Children.Add(siteInner);
            detailsStack.Children.Add(siteRow);

            var projectLabel = new Label { Padding = new Thickness(0) };
            projectLabel.SetBinding(Label.TextProperty, new Binding("Project"));
            projectLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Project", converter: (IValueConverter)FindResource("IsNotNullConverter")));
            detailsStack.Children.Add(projectLabel);

            grid.Children.Add(detailsStack);

            var editedBadgeStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            Grid.SetColumn(editedBadgeStack, 3);
            Grid.SetRow(editedBadgeStack, 1);
            // Edited is bound to IsVisible with no converter, so the badge appears only when that
            // value converts to a boolean true.
            editedBadgeStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("Edited"));

            var editedBadge = new Frame
            {
                Padding = new Thickness(2),
                CornerRadius = 2f
            };
            // SetOnAppTheme stores both colours and switches between them when the app theme
            // changes.
            editedBadge.SetOnAppTheme(VisualElement.BackgroundColorProperty,
                FindResource("WarningColor"), FindResource("DarkWarningColor"));
            editedBadge.Content = new Label
            {
                Text = "Edited",
                Padding = new Thickness(0),
                FontFamily = "BoldFont"
            };
            editedBadgeStack.Children.Add(editedBadge);

            grid.Children.Add(editedBadgeStack);

            frame.Content = grid;

            var container = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0d
            };
            container.Children.Add(frame);

            // The frame is wrapped in a zero-spacing stack, which becomes the ViewCell's view.
            return new ViewCell { View = container };
        }

        private object FindResource(string key)
        {
            // Page-level resources take priority over application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The ResourceDictionary indexer throws KeyNotFoundException when the key is not found
            // here either.
            return Application.Current.Resources[key];
        }

        private object ThemedResource(string lightKey, string darkKey)
        {
            var light = FindResource(lightKey);
            var dark = FindResource(darkKey);
            // Both keys are resolved before one is chosen, so both must exist even though only one
            // is returned.
            return Application.Current.RequestedTheme == OSAppTheme.Dark ? dark : light;
        }
    }
}

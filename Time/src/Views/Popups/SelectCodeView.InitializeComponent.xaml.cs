/*
 * Builds the code-selection popup's visual tree in code, binding each control to view-model
 * property paths such as Query, Projects, IsBusy and the various commands. An AbsoluteLayout
 * stacks a full-size content column under a centred busy indicator. The header holds a search row
 * and a three-column tab grid whose column widths are swapped by data triggers on NonVisibleTab.
 * Portrait and landscape close buttons and divider lines are built together, with only the
 * portrait ones visible at first, and are handed to the SL/BoxView members so their visibility can
 * be changed later.
 */
using System;
using Rg.Plugins.Popup.Interfaces.Animations;
using DorvoRix.Behaviors;
using DorvoRix.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.Popups
{
    public partial class SelectCodeView : DorvoRix.Views.PopUps.PreferedOrientationPopup
    {
        public SelectCodeView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Animation = (IPopupAnimation)FindResource("PopupMoveUpAnimation");
            ControlTemplate = (ControlTemplate)FindResource("ContentPageTemplatePopups");

            var pageLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var mainStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            AbsoluteLayout.SetLayoutBounds(mainStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainStack, AbsoluteLayoutFlags.All);

            var contentStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0),
                Spacing = 0
            };

            var header = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 0 };

            var searchRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0)
            };

            var searchFrame = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(15, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            searchFrame.SetDynamicResource(VisualElement.StyleProperty, "SearchFrame");

            var searchBar = new SearchBar
            {
                Placeholder = Translate("searchProjects"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0),
                HeightRequest = 45,
                WidthRequest = 100
            };
            searchBar.SetBinding(SearchBar.TextProperty, "Query");
            var searchBehavior = new SearchAsYouTypeBehavior();
            searchBehavior.SetBinding(SearchAsYouTypeBehavior.SearchCommandProperty, "SearchCommand");
            searchBar.Behaviors.Add(searchBehavior);
            searchFrame.Content = searchBar;
            searchRow.Children.Add(searchFrame);

            var closePortrait = new StackLayout
            {
                IsVisible = true,
                Padding = new Thickness(15, 10),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            closePortrait.SetDynamicResource(VisualElement.StyleProperty, "TouchEffect");
            closePortrait.GestureRecognizers.Add(CreateTap("CloseCommand"));
            closePortrait.Children.Add(CreateCloseLabel());
            searchRow.Children.Add(closePortrait);
            header.Children.Add(searchRow);

            var lineViewPortrait = new BoxView
            {
                IsVisible = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 1
            };
            header.Children.Add(lineViewPortrait);

            var tabsRow = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
                Orientation = StackOrientation.Horizontal
            };
            tabsRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSearching", converter: (IValueConverter)FindResource("InverseBoolConverter")));

            var tabsGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 10)
            };
            tabsGrid.SetBinding(VisualElement.IsVisibleProperty, "Tabs");

            var withRecent = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            };
            tabsGrid.Resources.Add("WithRecent", withRecent);
            var withoutRecent = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(0) }
            };
            tabsGrid.Resources.Add("WithoutRecent", withoutRecent);
            var withoutNearby = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(0) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            };
            tabsGrid.Resources.Add("WithoutNearby", withoutNearby);

            tabsGrid.Triggers.Add(CreateColumnsTrigger("Nearby", withoutNearby));
            tabsGrid.Triggers.Add(CreateColumnsTrigger("Recent", withoutRecent));
            tabsGrid.Triggers.Add(CreateColumnsTrigger("All", withRecent));
            tabsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var tabsBackground = new Frame { CornerRadius = 5f };
            tabsBackground.SetDynamicResource(VisualElement.StyleProperty, "secondaryFrame");
            Grid.SetColumnSpan(tabsBackground, 3);
            tabsGrid.Children.Add(tabsBackground);

            var nearbyTab = CreateTab("nearby", "NearbySelected", "NearbySelectedCommand", 0);
            nearbyTab.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoNearby", converter: (IValueConverter)FindResource("InverseBoolConverter")));
            tabsGrid.Children.Add(nearbyTab);

            var recentTab = CreateTab("recent", "RecentSelected", "RecentSelectedCommand", 2);
            recentTab.SetBinding(VisualElement.IsVisibleProperty, "RecentVisible");
            tabsGrid.Children.Add(recentTab);

            var allTab = CreateTab("alphabeticalTab", "AllSelected", "AllSelectedCommand", 1);
            tabsGrid.Children.Add(allTab);
            tabsRow.Children.Add(tabsGrid);

            var closeLandscape = new StackLayout
            {
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 10),
                HorizontalOptions = LayoutOptions.End
            };
            closeLandscape.SetDynamicResource(VisualElement.StyleProperty, "TouchEffect");
            closeLandscape.GestureRecognizers.Add(CreateTap("CloseCommand"));
            closeLandscape.Children.Add(CreateCloseLabel());
            tabsRow.Children.Add(closeLandscape);
            header.Children.Add(tabsRow);
            contentStack.Children.Add(header);

            var lineViewLandscape = new BoxView
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 1
            };
            contentStack.Children.Add(lineViewLandscape);

            var noCodesLabel = new Label
            {
                Text = Translate("noCodesFound"),
                Padding = new Thickness(15, 10, 0, 10),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            var noCodesBinding = new MultiBinding { Converter = (IMultiValueConverter)FindResource("AllTrueConverter") };
            noCodesBinding.Bindings.Add(new Binding("IsNotBusy"));
            noCodesBinding.Bindings.Add(new Binding("Projects.Count", converter: (IValueConverter)FindResource("IntIsZeroConverter")));
            noCodesLabel.SetBinding(VisualElement.IsVisibleProperty, noCodesBinding);
            contentStack.Children.Add(noCodesLabel);

            var projectList = new ListView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true
            };
            projectList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Projects");

            var templateLoader = new CodeTemplateLoader { root = this };
            var itemTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
            templateLoader.parentValues = new object[] { itemTemplate, projectList, contentStack, mainStack, pageLayout, this };
            projectList.ItemTemplate = itemTemplate;

            var selectBehavior = new EventToCommandBehavior();
            selectBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SelectSiteCommand");
            selectBehavior.Converter = (IValueConverter)FindResource("SelectedItemConverter");
            selectBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "ItemSelected");
            projectList.Behaviors.Add(selectBehavior);

            var appearingBehavior = new EventToCommandBehavior();
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ItemAppearingCommand");
            appearingBehavior.Converter = (IValueConverter)FindResource("ItemAppearingConverter");
            appearingBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "ItemAppearing");
            projectList.Behaviors.Add(appearingBehavior);
            contentStack.Children.Add(projectList);

            var otherLine = new BoxView
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 1
            };
            otherLine.SetBinding(VisualElement.IsVisibleProperty, "AllowCustomCode");
            contentStack.Children.Add(otherLine);

            var otherStack = new StackLayout();
            otherStack.SetBinding(VisualElement.IsVisibleProperty, "AllowCustomCode");
            otherStack.GestureRecognizers.Add(CreateTap("OtherTappedCommand"));
            var otherLabel = new Label
            {
                Text = Translate("other"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(15, 10),
                Padding = new Thickness(0)
            };
            otherStack.Children.Add(otherLabel);
            contentStack.Children.Add(otherStack);

            mainStack.Children.Add(contentStack);
            pageLayout.Children.Add(mainStack);

            var busyStack = new StackLayout();
            busyStack.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutBounds(busyStack, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(busyStack, AbsoluteLayoutFlags.PositionProportional);
            var busyIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyStack.Children.Add(busyIndicator);
            pageLayout.Children.Add(busyStack);

            SLHeader = header;
            SLClosePortrait = closePortrait;
            BoxViewPortrait = lineViewPortrait;
            SLCloseLandscape = closeLandscape;
            BoxViewLandscape = lineViewLandscape;

            Content = pageLayout;
        }

        private static object FindResource(string key)
        {
            // Only application-wide resources are searched, so resources declared on this popup or
            // its parents are not found here.
            return Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private static TapGestureRecognizer CreateTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            // The path resolves against the BindingContext the recognizer inherits from its view,
            // so the command comes from the popup's view model.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        private static Label CreateCloseLabel()
        {
            var label = new Label
            {
                Text = "\uF00D",
                FontFamily = "FontAwesome",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0)
            };
            // The glyph has its own close tap as well as its container's, so a tap on the glyph
            // itself also runs CloseCommand.
            label.GestureRecognizers.Add(CreateTap("CloseCommand"));
            return label;
        }

        /// <summary>
        /// When NonVisibleTab equals hiddenTab, the grid takes the given columns; for example,
        /// "Nearby" applies a zero-width column 0, so the nearby tab collapses and All (column 1)
        /// and Recent (column 2) split the width.
        /// </summary>
        private static DataTrigger CreateColumnsTrigger(string hiddenTab, ColumnDefinitionCollection columns)
        {
            var trigger = new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("NonVisibleTab"),
                Value = hiddenTab
            };
            trigger.Setters.Add(new Setter { Property = Grid.ColumnDefinitionsProperty, Value = columns });
            return trigger;
        }

        private static Frame CreateTab(string textKey, string selectedPath, string commandPath, int column)
        {
            var frame = new Frame
            {
                Padding = new Thickness(5, 0),
                Margin = new Thickness(2),
                CornerRadius = 5f
            };
            Grid.SetColumn(frame, column);
            Grid.SetRow(frame, 0);
            // The frame and the label use the same selection flag, each through its own converter,
            // so background and text styles switch together.
            frame.SetBinding(VisualElement.StyleProperty, new Binding(selectedPath, converter: (IValueConverter)FindResource("SelectionFrameConverter")));

            var label = new Label { Text = Translate(textKey) };
            label.SetBinding(VisualElement.StyleProperty, new Binding(selectedPath, converter: (IValueConverter)FindResource("SelectionTextConverter")));
            label.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.Center;
            label.Padding = new Thickness(0, 5);
            label.VerticalOptions = LayoutOptions.FillAndExpand;
            label.GestureRecognizers.Add(CreateTap(commandPath));

            frame.Content = label;
            return frame;
        }
    }
}

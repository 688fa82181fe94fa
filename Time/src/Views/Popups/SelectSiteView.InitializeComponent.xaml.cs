using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Services;
using DorvoRix.Base;
using DorvoRix.Behaviors;
using DorvoRix.Styles;
using DorvoRix.Views.PopUps;
using System;
using System.Linq;
#if SELECT_SITE_PAGE_MODEL // Time.PageModels.Popups.SelectSitePageModel exists nowhere, so its lines stay out of the build (README)
using Time.PageModels.Popups;
#endif
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.Popups
{
    public partial class SelectSiteView : PreferedOrientationPopup
    {
        StackLayout SLHeader;
        StackLayout SLClosePortrait;
        BoxView BoxViewPortrait;
        StackLayout SLCloseLandscape;
        BoxView BoxViewLandscape;
#if SELECT_SITE_PAGE_MODEL
        /// <summary>
        /// Taken from BindingContext after InitializeComponent, so the page model must be assigned
        /// as a resource or elsewhere before this runs; a null context would fail on the event
        /// subscriptions below.
        /// </summary>
        SelectSitePageModel pageModel;

        bool popped = false;
        bool dismissed = false;

        public SelectSiteView()
        {
            InitializeComponent();

            this.pageModel = (SelectSitePageModel)this.BindingContext;
            pageModel.SiteSelected += async (sender, e) =>
            {
                // Marks that the popup closed because a site was chosen rather than by dismissal.
                this.popped = true;
                await PopupNavigation.Instance.PopAsync(true);
            };
            pageModel.OnDismissed += async (sender, e) =>
            {
                // Guards against popping twice when OnDismissed is raised more than once.
                if (this.dismissed == false)
                {
                    this.dismissed = true;
                    await PopupNavigation.Instance.PopAsync(true);
                }
            };
            this.PopupDismissed += async (sender, e) =>
            {
                // Hides the header, close buttons and separator lines while the popup animates
                // out, then lets the page model clean up.
                this.SLHeader.IsVisible = false;
                this.SLClosePortrait.IsVisible = false;
                this.SLCloseLandscape.IsVisible = false;
                this.BoxViewPortrait.IsVisible = false;
                this.BoxViewLandscape.IsVisible = false;
                await this.pageModel.TerminateAsync();
            };
        }
#endif

        private void InitializeComponent()
        {
            this.Animation = (IPopupAnimation)GetStaticResource("PopupMoveUpAnimation");
            this.ControlTemplate = (ControlTemplate)GetStaticResource("ContentPageTemplatePopups");

            // Search bar
            var searchBar = new SearchBar
            {
                Placeholder = Translate("searchSites"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 45,
                WidthRequest = 100
            };
            searchBar.SetBinding(SearchBar.TextProperty, "Query");
            var searchBehavior = new SearchAsYouTypeBehavior();
            searchBehavior.SetBinding(SearchAsYouTypeBehavior.SearchCommandProperty, "SearchCommand");
            searchBar.Behaviors.Add(searchBehavior);

            var searchFrame = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(15, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Content = searchBar
            };
            searchFrame.SetDynamicResource(VisualElement.StyleProperty, "SearchFrame");

            this.SLClosePortrait = new StackLayout
            {
                IsVisible = true,
                Padding = new Thickness(15, 10),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            this.SLClosePortrait.SetDynamicResource(VisualElement.StyleProperty, "TouchEffect");
            this.SLClosePortrait.GestureRecognizers.Add(CreateCloseGesture());
            this.SLClosePortrait.Children.Add(CreateCloseLabel());

            var searchRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            searchRow.Children.Add(searchFrame);
            searchRow.Children.Add(this.SLClosePortrait);

            this.BoxViewPortrait = new BoxView
            {
                IsVisible = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 1
            };

            // Tabs
            var withRecent = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Star }
            };
            var withoutRecent = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = new GridLength(0) }
            };
            var withoutNearby = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(0) },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Star }
            };

            var tabsGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 10)
            };
            tabsGrid.Resources.Add("WithRecent", withRecent);
            tabsGrid.Resources.Add("WithoutRecent", withoutRecent);
            tabsGrid.Resources.Add("WithoutNearby", withoutNearby);
            tabsGrid.Triggers.Add(CreateColumnsTrigger("Nearby", withoutNearby));
            tabsGrid.Triggers.Add(CreateColumnsTrigger("Recent", withoutRecent));
            tabsGrid.Triggers.Add(CreateColumnsTrigger("All", withRecent));
            tabsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var tabsBackground = new Frame { CornerRadius = 5 };
            tabsBackground.SetDynamicResource(VisualElement.StyleProperty, "secondaryFrame");
            Grid.SetColumnSpan(tabsBackground, 3);
            tabsGrid.Children.Add(tabsBackground);

            var nearbyTab = CreateTab(0, "nearby", "NearbySelected", "NearbySelectedCommand");
            nearbyTab.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoNearby", converter: (IValueConverter)GetStaticResource("InverseBoolConverter")));
            tabsGrid.Children.Add(nearbyTab);

            var recentTab = CreateTab(2, "recent", "RecentSelected", "RecentSelectedCommand");
            recentTab.SetBinding(VisualElement.IsVisibleProperty, "RecentVisible");
            tabsGrid.Children.Add(recentTab);

            tabsGrid.Children.Add(CreateTab(1, "alphabeticalTab", "AllSelected", "AllSelectedCommand"));

            this.SLCloseLandscape = new StackLayout
            {
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 10),
                HorizontalOptions = LayoutOptions.End
            };
            this.SLCloseLandscape.SetDynamicResource(VisualElement.StyleProperty, "TouchEffect");
            this.SLCloseLandscape.GestureRecognizers.Add(CreateCloseGesture());
            this.SLCloseLandscape.Children.Add(CreateCloseLabel());

            var tabsRow = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
                Orientation = StackOrientation.Horizontal
            };
            tabsRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSearching", converter: (IValueConverter)GetStaticResource("InverseBoolConverter")));
            tabsRow.Children.Add(tabsGrid);
            tabsRow.Children.Add(this.SLCloseLandscape);

            this.SLHeader = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            this.SLHeader.Children.Add(searchRow);
            this.SLHeader.Children.Add(this.BoxViewPortrait);
            this.SLHeader.Children.Add(tabsRow);

            this.BoxViewLandscape = new BoxView
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 1
            };

            // Empty result notice
            var noSitesLabel = new Label
            {
                Text = Translate("noSitesFound"),
                Padding = new Thickness(15, 10, 0, 10),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            noSitesLabel.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
            {
                Converter = (IMultiValueConverter)GetStaticResource("AllTrueConverter"),
                Bindings =
                {
                    new Binding("IsNotBusy"),
                    new Binding("Sites.Count", converter: (IValueConverter)GetStaticResource("IntIsZeroConverter"))
                }
            });

            // Site list
            var sitesList = new ListView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(LoadDataTemplate)
            };
            sitesList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Sites");

            var selectBehavior = new EventToCommandBehavior
            {
                Converter = (IValueConverter)GetStaticResource("SelectedItemConverter")
            };
            selectBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SelectSiteCommand");
            selectBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "ItemSelected");
            sitesList.Behaviors.Add(selectBehavior);

            var appearingBehavior = new EventToCommandBehavior
            {
                Converter = (IValueConverter)GetStaticResource("ItemAppearingConverter")
            };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ItemAppearingCommand");
            appearingBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "ItemAppearing");
            sitesList.Behaviors.Add(appearingBehavior);

            var contentStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0),
                Spacing = 0
            };
            contentStack.Children.Add(this.SLHeader);
            contentStack.Children.Add(this.BoxViewLandscape);
            contentStack.Children.Add(noSitesLabel);
            contentStack.Children.Add(sitesList);

            var outerStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            AbsoluteLayout.SetLayoutBounds(outerStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(outerStack, AbsoluteLayoutFlags.All);
            outerStack.Children.Add(contentStack);

            // Busy indicator
            var busyIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");

            var busyStack = new StackLayout();
            busyStack.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutBounds(busyStack, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(busyStack, AbsoluteLayoutFlags.PositionProportional);
            busyStack.Children.Add(busyIndicator);

            var root = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            root.Children.Add(outerStack);
            root.Children.Add(busyStack);

            this.Content = root;
        }

        Frame CreateTab(int column, string textKey, string selectedPath, string commandPath)
        {
            var label = new Label
            {
                Text = Translate(textKey),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Padding = new Thickness(0, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // Label and frame styles both follow the same selected flag so text and background
            // switch together.
            label.SetBinding(VisualElement.StyleProperty, new Binding(selectedPath, converter: (IValueConverter)GetStaticResource("SelectionTextConverter")));
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            label.GestureRecognizers.Add(tap);

            var frame = new Frame
            {
                Padding = new Thickness(5, 0),
                Margin = new Thickness(2),
                CornerRadius = 5,
                Content = label
            };
            Grid.SetColumn(frame, column);
            Grid.SetRow(frame, 0);
            frame.SetBinding(VisualElement.StyleProperty, new Binding(selectedPath, converter: (IValueConverter)GetStaticResource("SelectionFrameConverter")));
            return frame;
        }

        /// <summary>
        /// Each trigger collapses one of the three tab columns to width zero when NonVisibleTab
        /// matches. Nearby is column 0, All column 1, Recent column 2, so "Recent" keeps columns 0
        /// and 1.
        /// </summary>
        static DataTrigger CreateColumnsTrigger(string hiddenTab, ColumnDefinitionCollection columns)
        {
            var trigger = new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("NonVisibleTab"),
                Value = hiddenTab
            };
            trigger.Setters.Add(new Setter { Property = Grid.ColumnDefinitionsProperty, Value = columns });
            return trigger;
        }

        static Label CreateCloseLabel()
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
            // The label carries its own tap as well as its parent, so a tap on the glyph also
            // reaches CloseCommand.
            label.GestureRecognizers.Add(CreateCloseGesture());
            return label;
        }

        static TapGestureRecognizer CreateCloseGesture()
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseCommand");
            return tap;
        }

        /// <summary>
        /// Returns null when the key is missing; callers cast the result directly.
        /// </summary>
        static object GetStaticResource(string key)
        {
            Application.Current.Resources.TryGetValue(key, out var value);
            return value;
        }

        static string Translate(string key)
        {
            // ProvideValue receives no service provider, so the extension must not depend on one.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}

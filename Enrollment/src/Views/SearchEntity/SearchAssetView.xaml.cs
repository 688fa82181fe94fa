/*
 * Builds the asset search page in code: a crumb header, a search bar with history, and results
 * over a loading spinner. Bindings resolve against the Locator's SearchAsset unless a constructor
 * replaces BindingContext afterwards.
 */
using DorvoRix.Services.Navigation;
using DorvoRix.Views.Base;
using Xamarin.Forms;

namespace Enrollment.Views.SearchEntity
{
    public partial class SearchAssetView : HomeButtonContentPage
    {
        /// <summary>
        /// Builds the page in code; the item template loader needs the parent chain, set after the
        /// layout tree exists.
        /// </summary>
        private void InitializeComponent()
        {
            SearchAssetContentPage = this;
            // The row template looks the page up by this name (FindByName), as x:Name would register it.
            if (Xamarin.Forms.Internals.NameScope.GetNameScope(this) == null)
            {
                Xamarin.Forms.Internals.NameScope.SetNameScope(this, new Xamarin.Forms.Internals.NameScope());
            }
            Xamarin.Forms.Internals.NameScope.GetNameScope(this).RegisterName("SearchAssetContentPage", SearchAssetContentPage);

            Title = Translate("searchAssetTitle");
            SetBinding(NavigationContext.ParamProperty, new Binding("AssetSearchEntity"));
            SearchAssetContentPage.SetBinding(BindingContextProperty, new Binding { Source = Application.Current.Resources["Locator"], Path = "SearchAsset" });

            SearchAssetContentPage.Padding = new Thickness(0);

            #region Content
            var crumbBackButton = new DorvoRix.CustomComponents.HorizontalSvgButton
            {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Icon = "left.svg",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(crumbBackButton, 0);
            crumbBackButton.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "HasCrumbs" });
            crumbBackButton.SetBinding(DorvoRix.CustomComponents.HorizontalSvgButton.CommandProperty, new Binding { Path = "GoBackCommand" });
            crumbBackButton.SetBinding(DorvoRix.CustomComponents.HorizontalSvgButton.TextProperty, new Binding { Path = "ParentCrumb.TypeDescription", FallbackValue = Translate("noType") });

            var noCrumbsLabel = new Label
            {
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Large"),
                Margin = new Thickness(5, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = (TextAlignment)(new TextAlignmentConverter().ConvertFromInvariantString("Center")),
                Text = Translate("noType"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = (TextAlignment)(new TextAlignmentConverter().ConvertFromInvariantString("Center")),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(noCrumbsLabel, 0);
            Grid.SetColumn(noCrumbsLabel, 0);
            Grid.SetColumnSpan(noCrumbsLabel, 2);
            noCrumbsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "HasCrumbs", Converter = (IValueConverter)Application.Current.Resources["InverseBoolConverter"] });
            noCrumbsLabel.SetDynamicResource(Label.TextColorProperty, "TextColor_On_PrimaryContentPageBackground");
            noCrumbsLabel.SetDynamicResource(Label.FontFamilyProperty, "BoldFont");

            var lastCrumbLabel = new Label
            {
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Large"),
                Margin = new Thickness(5, 0, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = (TextAlignment)(new TextAlignmentConverter().ConvertFromInvariantString("Center")),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = (TextAlignment)(new TextAlignmentConverter().ConvertFromInvariantString("Center")),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(lastCrumbLabel, 0);
            Grid.SetColumn(lastCrumbLabel, 1);
            lastCrumbLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "HasCrumbs" });
            lastCrumbLabel.SetBinding(Label.TextProperty, new Binding { Path = "LastCrumb.TypeDescription", FallbackValue = Translate("noType") });
            lastCrumbLabel.SetDynamicResource(Label.TextColorProperty, "TextColor_On_PrimaryContentPageBackground");
            lastCrumbLabel.SetDynamicResource(Label.FontFamilyProperty, "BoldFont");

            var headerGrid = new Grid
            {
                Padding = new Thickness(0, 5, 0, 0),
                ColumnSpacing = 5,
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")},
                            new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")}
                        },
                RowDefinitions =
                    {
                        new RowDefinition{ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")}
                    },
                Children =
                {
                    crumbBackButton,
                    noCrumbsLabel,
                    lastCrumbLabel
                }
            };

            var searchWithHistory = new DorvoRix.CustomComponents.Search.SearchWithHistory
            {
                SearchBarPlaceholder = Translate("searchAssetTitle"),
                ShowFilterIcon = true,
                Margin = new Thickness(0)
            };
            searchWithHistory.SetBinding(DorvoRix.CustomComponents.Search.SearchWithHistory.QueryProperty, new Binding { Mode = BindingMode.TwoWay, Path = "Query" });
            searchWithHistory.SetBinding(DorvoRix.CustomComponents.Search.SearchWithHistory.SearchCommandProperty, new Binding { Path = "SearchCommand" });
            searchWithHistory.SetBinding(DorvoRix.CustomComponents.Search.SearchWithHistory.SearchHistoryProperty, new Binding { Path = "SearchHistory" });
            searchWithHistory.SetBinding(DorvoRix.CustomComponents.Search.SearchWithHistory.ShowSearchHistoryProperty, new Binding { Mode = BindingMode.OneWayToSource, Path = "ShowSearchHistory" });
            searchWithHistory.SetBinding(DorvoRix.CustomComponents.Search.SearchWithHistory.IsFilterActiveProperty, new Binding { Path = "IsSearchFilterActive" });
            searchWithHistory.SetBinding(DorvoRix.CustomComponents.Search.SearchWithHistory.FilterCommandProperty, new Binding { Path = "FilterNameOnlyCommand" });

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new SearchResultItemTemplate { root = this };
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;

            var itemSelectedBehavior = new DorvoRix.Behaviors.EventToCommandBehavior
            {
                Converter = (IValueConverter)Application.Current.Resources["SelectedItemConverter"],
                EventName = "ItemSelected"
            };
            itemSelectedBehavior.SetBinding(DorvoRix.Behaviors.EventToCommandBehavior.CommandProperty, new Binding { Path = "ItemSelectedCommand" });

            var itemAppearingBehavior = new DorvoRix.Behaviors.EventToCommandBehavior
            {
                Converter = (IValueConverter)Application.Current.Resources["ItemAppearingConverter"],
                EventName = "ItemAppearing"
            };
            itemAppearingBehavior.SetBinding(DorvoRix.Behaviors.EventToCommandBehavior.CommandProperty, new Binding { Path = "ListItemAppearingCommand" });

            var searchResults = new ListView
            {
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Footer = new Label { Text = "footer", IsVisible = false },
                ItemTemplate = itemTemplate,
                Behaviors =
                {
                    itemSelectedBehavior,
                    itemAppearingBehavior
                }
            };
            AbsoluteLayout.SetLayoutBounds(searchResults, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(searchResults, AbsoluteLayoutFlags.All);
            searchResults.SetBinding(VisualElement.IsEnabledProperty, new Binding { Path = "Loading", Converter = (IValueConverter)Application.Current.Resources["InverseBoolConverter"] });
            searchResults.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "Items.Count", Converter = (IValueConverter)Application.Current.Resources["IntIsNotZeroConverter"] });
            searchResults.SetBinding(ListView.ItemsSourceProperty, new Binding { Path = "Items" });
            SearchResults = searchResults;

            var noAssetsLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                IsVisible = false,
                Text = Translate("noAssetsFound"),
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = (TextAlignment)(new TextAlignmentConverter().ConvertFromInvariantString("Start")),
                HorizontalTextAlignment = (TextAlignment)(new TextAlignmentConverter().ConvertFromInvariantString("Start")),
                Margin = new Thickness(5),
                Triggers =
                {
                    new MultiTrigger (typeof (Label)){
                        Conditions = {
                            new BindingCondition{ Binding = new Binding{ Path = "Items.Count", Converter = (IValueConverter)Application.Current.Resources["IntIsZeroConverter"] }, Value = "True"},
                            new BindingCondition{ Binding = new Binding{ Path = "Loading"}, Value = "False"}
                        },
                        Setters = {
                            new Setter{ Property = VisualElement.IsVisibleProperty, Value = true }
                        }
                    }
                }
            };
            AbsoluteLayout.SetLayoutBounds(noAssetsLabel, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(noAssetsLabel, AbsoluteLayoutFlags.All);

            var createAssetButton = new Button
            {
                Text = Translate("createAsset"),
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(5),
            };
            createAssetButton.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "UserPermissionService.AssetCreate" });
            createAssetButton.SetBinding(Button.CommandProperty, new Binding { Path = "CreateAssetCommand" });

            var resultsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children =
                {
                    searchResults,
                    noAssetsLabel,
                    createAssetButton
                }
            };
            resultsLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryContentPageBackground");
            resultsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "ShowSearchHistory", Converter = (IValueConverter)Application.Current.Resources["InverseBoolConverter"] });
            AbsoluteLayout.SetLayoutBounds(resultsLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(resultsLayout, AbsoluteLayoutFlags.All);

            var loadingIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.All);
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding { Path = "Loading" });
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "Loading" });

            var contentLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    resultsLayout,
                    loadingIndicator
                }
            };

            var rootLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    headerGrid,
                    searchWithHistory,
                    contentLayout
                }
            };

            itemTemplateLoader.parentValues = new object[] { itemTemplate, searchResults, resultsLayout, contentLayout, rootLayout, this };

            SearchAssetContentPage.Content = rootLayout;
            #endregion
        }

        /// <summary>
        /// Resolves a translation key through TranslateExtension without a service provider.
        /// </summary>
        private static string Translate(string key)
        {
            // The cast throws InvalidCastException if ProvideValue returns anything other than a
            // string.
            return (string)new DorvoRix.Styles.TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}

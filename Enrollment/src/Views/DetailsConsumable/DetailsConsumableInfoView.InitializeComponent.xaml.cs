/*
 * Builds the consumable details page in code, bound to the "DetailsConsumableInfo" object from the
 * "Locator" resource. It lays out the description, code, avatar, link and unlink buttons, stock
 * totals and an SKU list inside a scroll view.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using DorvoRix.CustomComponents;
using DorvoRix.Services.Navigation;
using DorvoRix.Styles;
using DorvoRix.Styles.Elements;
using DorvoRix.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.DetailsConsumable
{
    public partial class DetailsConsumableInfoView : CustomContentPage
    {
        private DetailsConsumableInfoView TagDetail;

        private void InitializeComponent()
        {
            TagDetail = this;
            Title = Translate("consumableDetails");
            SetBinding(NavigationContext.ParamProperty, new Binding("ScanResult"));
            SetBinding(BindingContextProperty, new Binding("DetailsConsumableInfo", source: FindStaticResource("Locator")));

            var scrollView = new ScrollView();
            var content = new StackLayout { Spacing = 0d };
            content.SetDynamicResource(BackgroundColorProperty, "SecondaryContentPageBackground");

            var descriptionLabel = new Label();
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Model.Consumable.Description"));
            descriptionLabel.SetDynamicResource(StyleProperty, "ContentPageTitle");
            content.Children.Add(descriptionLabel);

            var entityTypeLabel = new Label();
            entityTypeLabel.SetBinding(Label.TextProperty, new Binding("Model.Consumable.EntityTypeDescription"));
            entityTypeLabel.SetDynamicResource(StyleProperty, "ContentPageSubTitle");
            content.Children.Add(entityTypeLabel);

            var codeLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            codeLayout.SetBinding(IsVisibleProperty, new Binding("Model.Consumable.Code", converter: (IValueConverter)FindStaticResource("StringNotNullOrEmptyBoolConverter")));

            var tagIcon = new TintedSvgImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 20d,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20d
            };
            tagIcon.SetBinding(CachedImage.SourceProperty, new Binding("TagIcon", converter: (IValueConverter)FindStaticResource("SvgImageConverter")));
            tagIcon.SetDynamicResource(TintedSvgImage.TintColorProperty, "TextColor_On_SecondaryContentPageBackground");
            codeLayout.Children.Add(tagIcon);

            var codeLabel = new Label
            {
                FontAttributes = FontAttributes.Italic,
                HorizontalOptions = LayoutOptions.Center
            };
            codeLabel.SetBinding(Label.TextProperty, new Binding("Model.Consumable.Code"));
            codeLayout.Children.Add(codeLabel);
            content.Children.Add(codeLayout);

            var avatar = new CachedImage
            {
                HeightRequest = 150d,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 150d
            };
            avatar.SetBinding(CachedImage.SourceProperty, new Binding("Avatar"));
            avatar.Transformations.Add(new CircleTransformation());
            content.Children.Add(avatar);

            var moreInfoButton = new Button
            {
                Margin = new Thickness(10d, 10d, 10d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = Translate("moreInfo"),
                VerticalOptions = LayoutOptions.Start
            };
            moreInfoButton.SetBinding(Button.CommandProperty, new Binding("ShowInfoCommand"));
            content.Children.Add(moreInfoButton);

            var linkGrid = new Grid();
            linkGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            linkGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            linkGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var linkButton = new MainMenuButton();
            Grid.SetRow(linkButton, 0);
            Grid.SetColumn(linkButton, 0);
            linkButton.SetBinding(MainMenuButton.CommandProperty, new Binding("LinkEntityCommand"));
            linkButton.SetValue(MainMenuButton.IconProperty, "connected.svg");
            linkButton.SetValue(MainMenuButton.IconSizeProperty, 50);
            linkButton.SetBinding(IsVisibleProperty, new Binding("Model.Linked", converter: (IValueConverter)FindStaticResource("InverseBoolConverter")));
            linkButton.Text = Translate("link");
            linkGrid.Children.Add(linkButton);

            var unlinkButton = new MainMenuButton();
            Grid.SetRow(unlinkButton, 0);
            Grid.SetColumn(unlinkButton, 0);
            unlinkButton.SetBinding(MainMenuButton.CommandProperty, new Binding("UnlinkEntityCommand"));
            unlinkButton.SetValue(MainMenuButton.IconProperty, "disconnected.svg");
            unlinkButton.SetValue(MainMenuButton.IconSizeProperty, 50);
            unlinkButton.SetBinding(IsVisibleProperty, new Binding("Model.Linked"));
            unlinkButton.Text = Translate("unlink");
            linkGrid.Children.Add(unlinkButton);
            content.Children.Add(linkGrid);

            var stockGrid = new Grid { Margin = new Thickness(10d, 0d) };
            stockGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            stockGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            stockGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            stockGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            stockGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            stockGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            stockGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            stockGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var currentLocationIcon = new TintedSvgImage
            {
                HeightRequest = 15d,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15d
            };
            Grid.SetRow(currentLocationIcon, 0);
            Grid.SetColumn(currentLocationIcon, 0);
            currentLocationIcon.SetBinding(CachedImage.SourceProperty, new Binding("CurrentLocationIcon", converter: (IValueConverter)FindStaticResource("SvgImageConverter")));
            stockGrid.Children.Add(currentLocationIcon);

            var currentLocationLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = Translate("totalCurrentLocation"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(currentLocationLabel, 0);
            Grid.SetColumn(currentLocationLabel, 1);
            stockGrid.Children.Add(currentLocationLabel);

            var currentLocationStock = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(currentLocationStock, 0);
            Grid.SetColumn(currentLocationStock, 2);
            currentLocationStock.SetBinding(Label.TextProperty, new Binding("Model.Consumable.NrInStockCurrentLocation") { TargetNullValue = "0" });
            stockGrid.Children.Add(currentLocationStock);

            var editStockButton = new SvgButton
            {
                HeightRequest = 40d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40d
            };
            Grid.SetRow(editStockButton, 0);
            Grid.SetColumn(editStockButton, 3);
            editStockButton.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0d));
            editStockButton.SetBinding(SvgButton.CommandProperty, new Binding("EditConsumableStockCommand"));
            editStockButton.SetValue(SvgButton.IconProperty, "edit.svg");
            editStockButton.SetValue(SvgButton.IconSizeProperty, 15);
            stockGrid.Children.Add(editStockButton);

            var otherLocationIcon = new TintedSvgImage
            {
                HeightRequest = 15d,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15d
            };
            Grid.SetRow(otherLocationIcon, 1);
            Grid.SetColumn(otherLocationIcon, 0);
            otherLocationIcon.SetBinding(CachedImage.SourceProperty, new Binding("LocationIcon", converter: (IValueConverter)FindStaticResource("SvgImageConverter")));
            stockGrid.Children.Add(otherLocationIcon);

            var otherLocationLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = Translate("totalOtherLocation"),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(otherLocationLabel, 1);
            Grid.SetColumn(otherLocationLabel, 1);
            stockGrid.Children.Add(otherLocationLabel);

            var otherLocationStock = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(otherLocationStock, 1);
            Grid.SetColumn(otherLocationStock, 2);
            otherLocationStock.SetBinding(Label.TextProperty, new Binding("Model.Consumable.NrInStockOtherLocations") { TargetNullValue = "0" });
            stockGrid.Children.Add(otherLocationStock);

            var separator = new BoxView
            {
                HeightRequest = 0.2,
                WidthRequest = 100d,
                Color = Color.LightGray
            };
            Grid.SetRow(separator, 2);
            Grid.SetColumn(separator, 0);
            Grid.SetColumnSpan(separator, 4);
            stockGrid.Children.Add(separator);

            var totalLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = Translate("total"),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(totalLabel, 3);
            Grid.SetColumn(totalLabel, 0);
            Grid.SetColumnSpan(totalLabel, 2);
            stockGrid.Children.Add(totalLabel);

            var totalStock = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(totalStock, 3);
            Grid.SetColumn(totalStock, 2);
            totalStock.SetBinding(Label.TextProperty, new Binding("NrInStockTotal"));
            stockGrid.Children.Add(totalStock);
            content.Children.Add(stockGrid);

            var skusLabel = new Label
            {
                Text = Translate("skus"),
                Margin = new Thickness(10d, 10d, 10d, 5d)
            };
            skusLabel.SetDynamicResource(Label.FontFamilyProperty, "BoldFont");
            content.Children.Add(skusLabel);

            var skuHeaderGrid = new Grid
            {
                Margin = new Thickness(10d, 0d),
                VerticalOptions = LayoutOptions.Center
            };
            skuHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) });
            skuHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
            skuHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            skuHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            skuHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var descriptionHeader = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = Translate("description"),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(descriptionHeader, 0);
            Grid.SetColumn(descriptionHeader, 0);
            skuHeaderGrid.Children.Add(descriptionHeader);

            var amountHeader = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = Translate("amount"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(amountHeader, 0);
            Grid.SetColumn(amountHeader, 1);
            skuHeaderGrid.Children.Add(amountHeader);

            var editHeader = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = Translate("edit"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(editHeader, 0);
            Grid.SetColumn(editHeader, 2);
            skuHeaderGrid.Children.Add(editHeader);

            var deleteHeader = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = Translate("delete"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(deleteHeader, 0);
            Grid.SetColumn(deleteHeader, 3);
            skuHeaderGrid.Children.Add(deleteHeader);
            content.Children.Add(skuHeaderGrid);

            var skuList = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0d,
                Margin = new Thickness(5d),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            skuList.SetBinding(IsVisibleProperty, new Binding("HasSkus"));
            skuList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("SkuCollection"));
            var skuTemplate = SkuItemTemplate;
            BindableLayout.SetItemTemplate(skuList, skuTemplate);
            content.Children.Add(skuList);

            var noSkusLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("noSkus")
            };
            noSkusLabel.SetBinding(IsVisibleProperty, new Binding("HasSkus", converter: (IValueConverter)FindStaticResource("InverseBoolConverter")));
            content.Children.Add(noSkusLabel);

            var addSkuButton = new Button
            {
                Margin = new Thickness(10d, 10d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = Translate("addSku"),
                VerticalOptions = LayoutOptions.Start
            };
            addSkuButton.SetBinding(Button.CommandProperty, new Binding("EditSKuCommand"));
            content.Children.Add(addSkuButton);

            scrollView.Content = content;
            Content = scrollView;
        }

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Looks in the page's own Resources first and otherwise falls back to the application-wide
        /// dictionary, so a page-level entry overrides an app-level one with the same key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}

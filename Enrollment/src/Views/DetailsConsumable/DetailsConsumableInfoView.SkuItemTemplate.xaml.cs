/*
 * Builds, in code, the row view for each SKU entry shown on the consumable details page. Each row
 * is a single-row grid holding a description label and an amount label bound to the row's item,
 * followed by edit and delete icon buttons. The buttons take their commands from the page's own
 * binding context and pass the row's item as the command parameter.
 */
using DorvoRix.CustomComponents;
using DorvoRix.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.DetailsConsumable
{
    public partial class DetailsConsumableInfoView : CustomContentPage
    {
        /// <summary>
        /// Each read of this property returns a new DataTemplate, which calls CreateSkuItem to
        /// build a fresh grid for every row it creates.
        /// </summary>
        public DataTemplate SkuItemTemplate => new DataTemplate(CreateSkuItem);

        private View CreateSkuItem()
        {
            // Star widths are proportional. On a 400-unit-wide row the description column gets 220
            // and each of the other three columns gets 60.
            var grid = new Grid
            {
                Margin = new Thickness(5),
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.55, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var descriptionLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // A binding with no source resolves against the row's BindingContext, which is the
            // list item.
            descriptionLabel.SetBinding(Label.TextProperty, "Description");
            grid.Children.Add(descriptionLabel, 0, 0);

            var amountLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End
            };
            amountLabel.SetBinding(Label.TextProperty, "Amount");
            grid.Children.Add(amountLabel, 1, 0);

            var editButton = new SvgButton
            {
                HeightRequest = 40,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            editButton.SetValue(SvgButton.IconSizeProperty, 15);
            editButton.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            // With source set to the page, the path reads the command from the page's view model
            // rather than from the item. Without it, the item itself would have to expose the
            // command.
            editButton.SetBinding(SvgButton.CommandProperty, new Binding("BindingContext.EditSKuCommand", source: this));
            // The "." path passes the whole row item, so the command knows which SKU was tapped.
            editButton.SetBinding(SvgButton.CommandParameterProperty, new Binding("."));
            editButton.SetValue(SvgButton.IconProperty, "edit.svg");
            grid.Children.Add(editButton, 2, 0);

            // This button gets the same size, padding, icon size and alignment as the edit button,
            // but through setters after construction.
            var deleteButton = new SvgButton();
            deleteButton.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            deleteButton.SetBinding(SvgButton.CommandProperty, new Binding("BindingContext.DeleteSKuCommand", source: this));
            deleteButton.SetBinding(SvgButton.CommandParameterProperty, new Binding("."));
            deleteButton.HeightRequest = 40;
            deleteButton.HorizontalOptions = LayoutOptions.End;
            deleteButton.SetValue(SvgButton.IconProperty, "delete.svg");
            deleteButton.SetValue(SvgButton.IconSizeProperty, 15);
            deleteButton.VerticalOptions = LayoutOptions.Center;
            deleteButton.WidthRequest = 40;
            grid.Children.Add(deleteButton, 3, 0);

            return grid;
        }
    }
}

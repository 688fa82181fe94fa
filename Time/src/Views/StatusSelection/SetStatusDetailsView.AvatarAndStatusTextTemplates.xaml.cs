/*
 * Builds two item templates in code for the status details page. The avatar template stacks a
 * fallback person icon and an avatar view, with visibility bound so that one shows when HasAvatar
 * is true and the other when it is false. The status text template joins two translated words
 * around the item's bound Name. Resources and translations are looked up inside each template's
 * factory, so this happens each time the template creates its content, not when the template
 * object is made.
 */
using System.Collections.Generic;

using DorvoRix.Styles;

using Xamarin.CommunityToolkit.UI.Views;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.StatusSelection
{
    public partial class SetStatusDetailsView : ContentPage
    {
        private DataTemplate CreateAvatarTemplate()
        {
            return new DataTemplate(() =>
            {
                var personIcon = new Label();
                personIcon.SetDynamicResource(VisualElement.StyleProperty, "PersonIcon");

                var iconFrame = new Frame
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(-20, 0, 0, 0),
                    CornerRadius = 20f,
                    HeightRequest = 40,
                    WidthRequest = 40,
                    VerticalOptions = LayoutOptions.Center
                };
                AbsoluteLayout.SetLayoutBounds(iconFrame, new Rectangle(0.5, 0.5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(iconFrame, AbsoluteLayoutFlags.PositionProportional);
                // The icon frame uses the InverseBoolConverter resource on HasAvatar, while the
                // avatar binds HasAvatar directly, so their visibility is opposite. A missing
                // converter key throws from FindStaticResource.
                iconFrame.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("HasAvatar", converter: (IValueConverter)FindStaticResource("InverseBoolConverter")));
                iconFrame.SetDynamicResource(VisualElement.StyleProperty, "VehicleFrame");
                iconFrame.Content = personIcon;

                var avatar = new AvatarView();
                avatar.SetBinding(AvatarView.SourceProperty, new Binding("Avatar"));
                avatar.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasAvatar"));
                avatar.Margin = new Thickness(-20, 0, 0, 0);
                AbsoluteLayout.SetLayoutBounds(avatar, new Rectangle(0.5, 0.5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(avatar, AbsoluteLayoutFlags.PositionProportional);

                var layout = new StackLayout();
                layout.Children.Add(iconFrame);
                layout.Children.Add(avatar);
                return layout;
            });
        }

        private DataTemplate CreateStatusTextTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Padding = new Thickness(0)
                };

                // For example, if Name is "Busy", the label reads the translation of "set", then
                // "Busy", then the translation of "toStatus", separated by single spaces.
                var text = new MultiBinding
                {
                    StringFormat = "{0} {1} {2}"
                };
                // A "." path with an explicit source binds to the translated value itself rather
                // than to a property of the item.
                text.Bindings.Add(new Binding(".", source: Translate("set")));
                text.Bindings.Add(new Binding("Name"));
                text.Bindings.Add(new Binding(".", source: Translate("toStatus")));

                label.SetBinding(Label.TextProperty, text);
                return label;
            });
        }

        private object FindStaticResource(string key)
        {
            // Page resources are checked before application resources, so a page entry overrides
            // an application entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        private static object Translate(string key)
        {
            return new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}

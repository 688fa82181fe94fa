/*
 * Builds in code the list cell for one login provider: a bordered frame with a two-row grid that
 * has an icon column and a text column. Each colour is named by a pair of light and dark resource
 * keys, which ThemeBinding turns into an app-theme binding after FindResource looks each key up,
 * first in this view's resources and then in the application's. The cell binds IsSelected,
 * Description and Customer on its binding context. IsSelected chooses which icon is visible and,
 * through two data triggers, sets the frame's border colour.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvoRix.Base.CustomComponents.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginWithOpenId : Xamarin.Forms.ContentView
    {
        public LoginWithOpenId()
        {
            InitializeComponent();
        }

        private ViewCell CreateProviderCell()
        {
            var frame = new Frame
            {
                StyleId = "Frame",
                CornerRadius = 4f,
                HasShadow = false,
                Margin = new Thickness(10, 0, 10, 15),
                Padding = new Thickness(0, 15)
            };
            // The background is bound here, but the border colour bound on the next line is
            // overridden by whichever selection trigger matches the current IsSelected value.
            frame.SetBinding(VisualElement.BackgroundColorProperty, ThemeBinding(frame, VisualElement.BackgroundColorProperty, "LoginBackgroundColor", "DarkLoginBackgroundColor"));
            frame.SetBinding(Frame.BorderColorProperty, ThemeBinding(frame, Frame.BorderColorProperty, "LoginPrimaryTextColor", "DarkLoginPrimaryTextColor"));
            // One trigger for each state, so the border colour follows IsSelected when it turns on
            // and also when it turns off.
            frame.Triggers.Add(CreateSelectionTrigger("True", "LoginButtonBackgroundColor", "DarkLoginButtonBackgroundColor"));
            frame.Triggers.Add(CreateSelectionTrigger("False", "LoginPrimaryTextColor", "DarkLoginPrimaryTextColor"));

            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            // Both icons sit in the same cell of column 0. The second icon's visibility runs
            // through the inverse converter, so for a given IsSelected value only one of the two
            // is shown.
            var selectedIcon = CreateIcon("\uF192", "LoginButtonBackgroundColor", "DarkLoginButtonBackgroundColor",
                new Binding("IsSelected"));
            grid.Children.Add(selectedIcon);

            var unselectedIcon = CreateIcon("\uF111", "LoginPrimaryTextColor", "DarkLoginPrimaryTextColor",
                new Binding("IsSelected", converter: (IValueConverter)FindResource("InverseBoolConverter")));
            grid.Children.Add(unselectedIcon);

            var description = new Label
            {
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            description.SetBinding(Label.TextProperty, "Description");
            Grid.SetRow(description, 0);
            Grid.SetColumn(description, 1);
            // A dynamic resource, unlike a fixed style, restyles the label if the "LoginText"
            // entry is later replaced.
            description.SetDynamicResource(VisualElement.StyleProperty, "LoginText");
            grid.Children.Add(description);

            var customer = new Label
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center
            };
            customer.SetBinding(Label.TextProperty, "Customer");
            Grid.SetRow(customer, 1);
            Grid.SetColumn(customer, 1);
            customer.SetDynamicResource(VisualElement.StyleProperty, "LoginText");
            grid.Children.Add(customer);

            frame.Content = grid;
            return new ViewCell { View = frame };
        }

        /// <summary>
        /// The caller supplies the glyph, the theme colour keys and the visibility binding. Layout,
        /// font and style are the same for every icon.
        /// </summary>
        private Label CreateIcon(string glyph, string lightKey, string darkKey, BindingBase visibility)
        {
            var icon = new Label
            {
                Text = glyph,
                Margin = new Thickness(10, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = "FontAwesomeRegular"
            };
            icon.SetBinding(Label.TextColorProperty, ThemeBinding(icon, Label.TextColorProperty, lightKey, darkKey));
            icon.SetBinding(VisualElement.IsVisibleProperty, visibility);
            Grid.SetColumn(icon, 0);
            // Spanning both rows centres the icon vertically beside the description and customer
            // lines.
            Grid.SetRowSpan(icon, 2);
            icon.SetDynamicResource(VisualElement.StyleProperty, "LoginIconStyle");
            return icon;
        }

        private DataTrigger CreateSelectionTrigger(string value, string lightKey, string darkKey)
        {
            var setter = new Setter { Property = Frame.BorderColorProperty };
            // The setter's value is a binding rather than a fixed colour. The setter is passed as
            // the binding target, so the colour still follows the app theme while the trigger is
            // active.
            setter.Value = ThemeBinding(setter, Frame.BorderColorProperty, lightKey, darkKey);

            var trigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsSelected"),
                Value = value
            };
            trigger.Setters.Add(setter);
            return trigger;
        }

        private BindingBase ThemeBinding(object target, BindableProperty property, string lightKey, string darkKey)
        {
            // The extension is typed as IMarkupExtension<BindingBase> so that ProvideValue returns
            // a binding directly instead of an object.
            IMarkupExtension<BindingBase> extension = new AppThemeBindingExtension
            {
                Light = FindResource(lightKey),
                Dark = FindResource(darkKey)
            };
            // ValueTarget supplies the target object and property that the extension reads from
            // the service provider.
            return extension.ProvideValue(new ValueTarget(target, property));
        }

        private object FindResource(string key)
        {
            // Resources may be null when the view defines no dictionary. In that case, or when the
            // key is absent locally, lookup falls through to the application dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// This is a minimal service provider. It answers only requests for IProvideValueTarget and
        /// returns null for any other service type.
        /// </summary>
        private sealed class ValueTarget : IServiceProvider, IProvideValueTarget
        {
            public ValueTarget(object targetObject, object targetProperty)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}

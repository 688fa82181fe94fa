/*
 * Builds a new bottom-aligned StackLayout holding a ContentPresenter on each LoadDataTemplate
 * call, with a background colour that follows the light or dark app theme. FindResource reads both
 * colours from the owning ZalnovelTheme in root first, then from the application's resources. So
 * root should be set before loading if the keys live in the theme.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Styles.Themes {
    public partial class ZalnovelTheme : global::Xamarin.Forms.ResourceDictionary {

        private sealed class BottomPresenterTemplate {
            
            internal object[] parentValues;

            internal ZalnovelTheme root;

            public BottomPresenterTemplate() {
            }

            /// <summary>
            /// Returns the first match for key, checking root and then
            /// Application.Current.Resources. A key found in neither, or with both sources null,
            /// raises KeyNotFoundException.
            /// </summary>
            private object FindResource(string key) {
                object value;
                if (root != null && root.TryGetValue(key, out value))
                    return value;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
            
            internal object LoadDataTemplate() {
                var ContentPresenter = new global::Xamarin.Forms.ContentPresenter();
                var StackLayout = new global::Xamarin.Forms.StackLayout();
                var AppThemeBindingExtension = new global::Xamarin.Forms.Xaml.AppThemeBindingExtension {
                    Light = FindResource("SecondaryContentPageBackground"),
                    Dark = FindResource("DarkSecondaryContentPageBackground")
                };
                // The binding switches the background between the two looked-up values when the
                // app theme changes.
                StackLayout.SetBinding(VisualElement.BackgroundColorProperty, ((IMarkupExtension<BindingBase>)AppThemeBindingExtension).ProvideValue(null));
                StackLayout.SetValue(View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
                // Only the top edge gets a margin, of 55 units.
                StackLayout.SetValue(View.MarginProperty, new global::Xamarin.Forms.Thickness(0, 55, 0, 0));
                ContentPresenter.SetValue(View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
                StackLayout.Children.Add(ContentPresenter);
                return StackLayout;
            }
        }
    }
}

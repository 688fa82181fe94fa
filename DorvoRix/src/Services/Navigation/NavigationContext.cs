using Xamarin.Forms;

namespace DorvoRix.Services.Navigation
{
    /// <summary>
    /// The navigation parameter of a page. NavigationService sets Param on the page it creates; a
    /// page binds Param (to source) to the view model property that should receive it. The view model's
    /// value never flows back, so a property whose getter builds a copy gets only what is handed on
    /// (and null while the page is built, which the receiving setters ignore).
    /// </summary>
    public static class NavigationContext
    {
        public static readonly BindableProperty ParamProperty =
            BindableProperty.CreateAttached("Param", typeof(object), typeof(NavigationContext), null, BindingMode.OneWayToSource);

        public static object GetParam(BindableObject view)
        {
            return view.GetValue(ParamProperty);
        }

        public static void SetParam(BindableObject view, object value)
        {
            view.SetValue(ParamProperty, value);
        }
    }
}

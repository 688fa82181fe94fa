using Xamarin.Forms;

namespace DorvoRix.Services.Navigation
{
    /// <summary>
    /// The navigation parameter of a page. NavigationService sets Param on the page it creates; a
    /// page binds Param (two-way) to the view model property that should receive it.
    /// </summary>
    public static class NavigationContext
    {
        public static readonly BindableProperty ParamProperty =
            BindableProperty.CreateAttached("Param", typeof(object), typeof(NavigationContext), null, BindingMode.TwoWay);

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

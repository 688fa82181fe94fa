/*
 * Builds the page from its XAML at runtime, then sets the DatePicker member to the element of that
 * name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.CodeDom.Compiler;

using Eco.ViewModels;

namespace Eco.Views
{
    public partial class PersonDayView : ContentPage
    {
        private void __InitComponentRuntime ()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(PersonDayView));
            // This must follow loading, because the named element does not exist until then.
            this.DatePicker = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.DatePicker> ((global::Xamarin.Forms.Element)this, "DatePicker");
        }
    }
}

/*
 * Holds one check-in template as a bindable Item for a popup; it is set once by the constructor
 * and raises change notification through SetProperty.
 */
using DorvoRix.Utils;
using Time.Models;
using Time.Resources;
using Xamarin.Forms;

namespace Time.ViewModels.Popups
{
    public class CheckinDetailsViewModel : PopupBaseViewModel
    {
        TemplateCheckin item;
        public TemplateCheckin Item
        {
            get => item;
            set => SetProperty(ref item, value);
        }
        public CheckinDetailsViewModel(TemplateCheckin item)
        {
            Item = item;
        }
    }
}

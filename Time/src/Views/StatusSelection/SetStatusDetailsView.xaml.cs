/*
 * Code-behind that gives two bindable layouts their item templates, binds a new
 * SetStatusDetailsViewModel, and passes appearing and disappearing events to it when it implements
 * IPageAppearing.
 */
using DorvoRix.Interfaces;
using Time.ViewModels.StatusSelection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.StatusSelection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetStatusDetailsView : ContentPage
    {
        public SetStatusDetailsView()
        {
            InitializeComponent();
            // Runs after InitializeComponent because AvatarList and StatusTextList are assigned
            // when the XAML loads.
            BindableLayout.SetItemTemplate(AvatarList, CreateAvatarTemplate());
            BindableLayout.SetItemTemplate(StatusTextList, CreateStatusTextTemplate());
            BindingContext = new SetStatusDetailsViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext is IPageAppearing b) b.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Notifies the view model before the base call, the reverse of the order in
            // OnAppearing.
            if (BindingContext is IPageAppearing b) b.OnDisappearing();
            base.OnDisappearing();
        }
    }
}

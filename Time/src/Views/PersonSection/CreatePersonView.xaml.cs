/*
 * Builds the create-person page around a new CreatePersonViewModel and passes the page's appear
 * and disappear events on to it when it implements IPageAppearing. The two layout overrides
 * rearrange the same named elements. Portrait stacks them vertically, shows the caption and puts
 * the buttons in rows. Landscape lays them side by side, hides the caption and puts the buttons in
 * columns.
 */
using DorvoRix.Views.Base;
using System;
using Time.ViewModels.PersonSection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.PersonSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreatePersonView : PreferredOrientationContentPage
    {
        public CreatePersonView()
        {
            InitializeComponent();
            BindingContext = new CreatePersonViewModel();
        }

        void Entry_Completed(object sender, System.EventArgs e)
        {
            // Finishing the entry moves focus to the Lastname field.
            Lastname.Focus();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view model is told after the base handler runs. On disappearing the order is
            // reversed, so the view model's work sits inside the base page's.
            if (BindingContext is DorvoRix.Interfaces.IPageAppearing pageAppearing)
            {
                pageAppearing.OnAppearing();
            }
        }

        protected override void OnDisappearing()
        {
            if (BindingContext is DorvoRix.Interfaces.IPageAppearing pageAppearing)
            {
                pageAppearing.OnDisappearing();
            }

            base.OnDisappearing();
        }

        protected override void SetupPortraitLayout()
        {
            base.SetupPortraitLayout();
            // Each named element is null-checked separately, so a missing one does not stop the
            // others from being arranged.
            if (SLAddPerson != null)
            {
                SLAddPerson.Orientation = StackOrientation.Vertical;
            }
            if (LabelAddPerson != null)
            {
                LabelAddPerson.IsVisible = true;
            }

            if (GridButtons != null)
            {
                // Both lists are cleared before rebuilding; otherwise each orientation switch
                // would keep adding rows and columns.
                GridButtons.ColumnDefinitions.Clear();
                GridButtons.RowDefinitions.Clear();
                // One full-width column and two auto-height rows put Cancel in row 0 above
                // Continue in row 1.
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                GridButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                GridButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                Grid.SetColumn(ButtonCancel, 0);
                Grid.SetRow(ButtonCancel, 0);
                Grid.SetColumn(ButtonContinue, 0);
                Grid.SetRow(ButtonContinue, 1);
            }
        }

        protected override void SetupLandscapeLayout()
        {
            base.SetupLandscapeLayout();
            if (SLAddPerson != null)
            {
                SLAddPerson.Orientation = StackOrientation.Horizontal;
            }
            if (LabelAddPerson != null)
            {
                LabelAddPerson.IsVisible = false;
            }

            if (GridButtons != null)
            {
                GridButtons.ColumnDefinitions.Clear();
                GridButtons.RowDefinitions.Clear();
                // Two 0.50-star columns split the width evenly. On a 400-unit grid each column
                // gets 200, with Cancel on the left and Continue on the right.
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                GridButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                Grid.SetColumn(ButtonCancel, 0);
                Grid.SetRow(ButtonCancel, 0);
                Grid.SetColumn(ButtonContinue, 1);
                Grid.SetRow(ButtonContinue, 0);
            }
        }

    }
}

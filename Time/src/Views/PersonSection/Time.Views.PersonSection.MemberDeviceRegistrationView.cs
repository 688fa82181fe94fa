/*
 * A Xamarin.Forms page shows a registration list with grouped headers above or beside two grids of
 * action buttons, and it rearranges those grids for portrait and landscape. The constructor sets
 * up the list templates and gives the page a new view model as binding context. Appearing and
 * disappearing events are passed on to that view model when it implements IPageAppearing. The two
 * layout overrides rebuild the grid definitions from scratch and reposition every button that
 * exists: a single row of equal columns in portrait, and a single auto-width column of equal rows
 * in landscape.
 */
namespace Time.Views.PersonSection {
    using System.Diagnostics.CodeAnalysis;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Internals;

    using DorvoRix.Views.Base;
    using Time.ViewModels.PersonSection;
    using DorvoRix.Interfaces;

    public partial class MemberDeviceRegistrationView : PreferredOrientationContentPage {

        public MemberDeviceRegistrationView() {
            InitializeComponent();
            RegistrationList.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            // The DataTemplate factory overload calls CreateStatusItemCell each time the list
            // needs a new cell, so every cell gets its own view instance.
            RegistrationList.ItemTemplate = new DataTemplate(CreateStatusItemCell);

            // The templates are assigned before the binding context, and each page instance
            // creates its own view model.
            this.BindingContext = new MemberDeviceRegistrationViewModel();
        }

        protected override void OnAppearing() {
            base.OnAppearing();

            // The base handler runs first, then the view model is notified, only if it implements
            // IPageAppearing.
            if (this.BindingContext is IPageAppearing pageAppearer) { pageAppearer.OnAppearing(); } }

        protected override void OnDisappearing() {

            // Here the order is reversed: the view model is notified before the base handler runs.
            if (this.BindingContext is IPageAppearing pageAppearer) { pageAppearer.OnDisappearing(); }

            base.OnDisappearing();
        }

        protected override void SetupPortraitLayout() {

            base.SetupPortraitLayout();

            // Each named element is null-checked, so an element that does not exist is skipped
            // rather than throwing.
            if(this.SpacingBox != null) { this.SpacingBox.IsVisible = true; }
            if (this.SL_All != null) { this.SL_All.Orientation = StackOrientation.Vertical; }

            if(this.Grid1 != null) {
                this.Grid1.HorizontalOptions = LayoutOptions.FillAndExpand;
                this.Grid1.VerticalOptions = LayoutOptions.End;                

                // Clearing first means repeated calls, or a switch from landscape, end with
                // exactly two columns and one row instead of adding to the old definitions.
                this.Grid1.ColumnDefinitions.Clear();
                this.Grid1.RowDefinitions.Clear();                

                // Two star columns split the width equally; a 300-unit-wide grid gives each button
                // 150.
                this.Grid1.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                this.Grid1.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });                
                 
                 this.Grid1.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                
                if (this.ButtonRemove != null) {
                    Grid.SetRow(this.ButtonRemove, 0); Grid.SetColumn(this.ButtonRemove, 0);
                    // Start places the button at the top of its auto-height row instead of
                    // stretching it.
                    this.ButtonRemove.VerticalOptions = LayoutOptions.Start;
                }

                if(this.ButtonSetStatus != null) {
                    Grid.SetRow(this.ButtonSetStatus, 0); Grid.SetColumn(this.ButtonSetStatus, 1);
                    this.ButtonSetStatus.VerticalOptions = LayoutOptions.Start;
                }

            }

            if(this.Grid2 != null) {
                this.Grid2.HorizontalOptions = LayoutOptions.FillAndExpand;
                this.Grid2.VerticalOptions = LayoutOptions.End;

                this.Grid2.ColumnDefinitions.Clear();
                this.Grid2.RowDefinitions.Clear();

                // Three star columns give each of the three buttons a third of the width, for
                // example 100 each out of 300.
                this.Grid2.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                this.Grid2.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                this.Grid2.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

                this.Grid2.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });                

                if (this.ButtonLeave != null) {
                    Grid.SetRow(this.ButtonLeave, 0); Grid.SetColumn(this.ButtonLeave, 0);
                    this.ButtonLeave.VerticalOptions = LayoutOptions.Start;
                }

                if (this.ButtonChange != null) {
                    Grid.SetRow(this.ButtonChange, 0); Grid.SetColumn(this.ButtonChange, 1);
                    this.ButtonChange.VerticalOptions = LayoutOptions.Start;
                }
                if (this.ButtonStatus2 != null) {
                    Grid.SetRow(this.ButtonStatus2, 0); Grid.SetColumn(this.ButtonStatus2, 2);
                    this.ButtonStatus2.VerticalOptions = LayoutOptions.Start;
                }
            }
        }

        protected override void SetupLandscapeLayout() {

            base.SetupLandscapeLayout();

            // In landscape the spacing box is hidden and the main stack runs horizontally, so the
            // button grids sit beside the list rather than beneath it.
            if (this.SpacingBox != null) { this.SpacingBox.IsVisible = false; }
            if (this.SL_All != null) { this.SL_All.Orientation = StackOrientation.Horizontal; }

            if (this.Grid1 != null) {
                // End pins the grid to the right edge, and FillAndExpand lets it take the full
                // height for its rows.
                this.Grid1.HorizontalOptions = LayoutOptions.End;
                this.Grid1.VerticalOptions = LayoutOptions.FillAndExpand;                

                this.Grid1.ColumnDefinitions.Clear();
                this.Grid1.RowDefinitions.Clear();

                // One auto column is as wide as the widest button, and the two star rows split the
                // height, for example 200 each out of 400.
                this.Grid1.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

                this.Grid1.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
                this.Grid1.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });

                if (this.ButtonRemove != null) {
                    Grid.SetRow(this.ButtonRemove, 0); Grid.SetColumn(this.ButtonRemove, 0);
                    // FillAndExpand stretches the button to fill its whole row, the reverse of the
                    // portrait Start setting.
                    this.ButtonRemove.VerticalOptions = LayoutOptions.FillAndExpand;
                }

                if (this.ButtonSetStatus != null) {
                    Grid.SetRow(this.ButtonSetStatus, 1); Grid.SetColumn(this.ButtonSetStatus, 0);
                    this.ButtonSetStatus.VerticalOptions = LayoutOptions.FillAndExpand;
                }
            }

            if (this.Grid2 != null) {
                this.Grid2.HorizontalOptions = LayoutOptions.End;
                this.Grid2.VerticalOptions = LayoutOptions.FillAndExpand;                

                this.Grid2.ColumnDefinitions.Clear();
                this.Grid2.RowDefinitions.Clear();

                this.Grid2.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

                // Three star rows stack Leave, Change and Status2 from top to bottom, each taking
                // a third of the height, for example 100 out of 300.
                this.Grid2.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
                this.Grid2.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
                this.Grid2.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });

                if (this.ButtonLeave != null) {
                    Grid.SetRow(this.ButtonLeave, 0); Grid.SetColumn(this.ButtonLeave, 0);
                    this.ButtonLeave.VerticalOptions = LayoutOptions.FillAndExpand;
                }

                if (this.ButtonChange != null) {
                    Grid.SetRow(this.ButtonChange, 1); Grid.SetColumn(this.ButtonChange, 0);
                    this.ButtonChange.VerticalOptions = LayoutOptions.FillAndExpand;
                }
                if (this.ButtonStatus2 != null) {
                    Grid.SetRow(this.ButtonStatus2, 2); Grid.SetColumn(this.ButtonStatus2, 0);
                    this.ButtonStatus2.VerticalOptions = LayoutOptions.FillAndExpand;
                }
            }
        }

    }
}

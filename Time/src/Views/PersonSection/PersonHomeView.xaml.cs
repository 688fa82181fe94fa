/*
 * Builds a person home page, binds it to a fresh PersonHomeViewModel, and overrides the two
 * orientation hooks inherited from ScanBaseView to rearrange the same named XAML elements. Each
 * override first calls its base version, then changes spacing, margins, stack orientation and
 * rebuilds the buttons grid. Portrait stacks the team area vertically and puts the three buttons
 * in one row of three equal columns. Landscape lays the team area out horizontally and puts the
 * buttons in one auto-width column of three equal rows. Every element is null-checked, so a
 * missing element is skipped rather than throwing.
 */
using Time.Views.Base;
using Time.ViewModels.PersonSection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.PersonSection {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonHomeView : ScanBaseView {
        public PersonHomeView() {
            // Must run before the layout hooks touch any named element, because it creates and
            // assigns the fields they read.
            InitializeComponent();

            // Each page instance gets its own view model, and XAML bindings resolve against it.
            BindingContext = new PersonHomeViewModel();
        }

        /// <summary>
        /// Implements a different layout for portrait orientation
        /// </summary>
        protected override void SetupPortraitLayout() {
            //  Base layout (default), handles menubar and messagebox
            base.SetupPortraitLayout();

            // Set the special layout
            if (SpacingBoxYou != null) {
                // The spacer is shown only in portrait; landscape hides it to save vertical room.
                SpacingBoxYou.IsVisible = true;
            }

            if (SL_You != null) {
                // Each portrait value has a landscape counterpart (6 here, 2 there); a property
                // set in only one method keeps its old value after rotating, so change both
                // together.
                SL_You.Spacing = 6;
            }

            if (SL_You_Status != null) {
                // Thickness order is left, top, right, bottom: 15, 15, 15, 10 here against 15, 5,
                // 15, 0 in landscape.
                SL_You_Status.Margin = new Thickness(15, 15, 15, 10);
            }

            if (SL_You_Status_Overview != null) {
                SL_You_Status_Overview.Padding = new Thickness(15);
            }

            if (SL_CiawAndUnit != null) {
                SL_CiawAndUnit.Spacing = 6;
            }

            if (SL_CiawAndUnit2 != null) {
                SL_CiawAndUnit2.Spacing = 6;
            }

            if (SL_You_Unit2 != null) {
                SL_You_Unit2.Spacing = 6;
            }

            if (SpacingBoxTeam != null) {
                SpacingBoxTeam.HeightRequest = 25;
            }

            if (SL_TeamAll != null) {
                // Vertical orientation stacks the team children one above another; landscape
                // switches to Horizontal so they sit side by side.
                SL_TeamAll.Orientation = StackOrientation.Vertical;
                SL_TeamAll.HorizontalOptions = LayoutOptions.Start;
                SL_TeamAll.VerticalOptions = LayoutOptions.FillAndExpand;
            }

            if (SL_TeamAllAbove != null) {
                SL_TeamAllAbove.HorizontalOptions = LayoutOptions.Start;
                SL_TeamAllAbove.VerticalOptions = LayoutOptions.FillAndExpand;
            }

            if (SL_TeamAllAbove2 != null) {
                SL_TeamAllAbove2.HorizontalOptions = LayoutOptions.Start;
                SL_TeamAllAbove2.VerticalOptions = LayoutOptions.FillAndExpand;
            }

            if (SL_TeamAllAbove3 != null) {
                SL_TeamAllAbove3.HorizontalOptions = LayoutOptions.Start;
                SL_TeamAllAbove3.VerticalOptions = LayoutOptions.FillAndExpand;
            }

            if (GridButtons != null) {
                GridButtons.HorizontalOptions = LayoutOptions.FillAndExpand;
                GridButtons.VerticalOptions = LayoutOptions.End;

                // Set the Grid
                GridButtons.ColumnDefinitions.Clear();
                // Clearing both collections first matters because this runs again on every
                // rotation; without it, each call would append three more columns to those already
                // present.
                GridButtons.RowDefinitions.Clear();
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // A single auto-height row with three star columns splits the width equally, so
                // each button takes a third.
                GridButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                if (ButtonAdd != null) {
                    Grid.SetRow(ButtonAdd, 0);
                    Grid.SetColumn(ButtonAdd, 0);
                    // Only portrait sets the buttons' VerticalOptions; landscape leaves it
                    // untouched, so FillAndExpand persists after rotating.
                    ButtonAdd.VerticalOptions = LayoutOptions.FillAndExpand;
                }

                if (ButtonDelete != null) {
                    Grid.SetRow(ButtonDelete, 0);
                    Grid.SetColumn(ButtonDelete, 1);
                    ButtonDelete.VerticalOptions = LayoutOptions.FillAndExpand;
                }

                if (ButtonStatus != null) {
                    Grid.SetRow(ButtonStatus, 0);
                    Grid.SetColumn(ButtonStatus, 2);
                    ButtonStatus.VerticalOptions = LayoutOptions.FillAndExpand;
                }
                // END set the Grid
            }

            if (SL_TeamMembersList != null) {
                SL_TeamMembersList.VerticalOptions = LayoutOptions.FillAndExpand;
                SL_TeamMembersList.HorizontalOptions = LayoutOptions.FillAndExpand;
            }
        }

        /// <summary>
        /// Implements a different layout for landscape orientation
        /// </summary>
        protected override void SetupLandscapeLayout() {
            //  Base layout (default), handles menubar and messagebox
            base.SetupLandscapeLayout();

            // Set the special layout
            if (SpacingBoxYou != null) {
                SpacingBoxYou.IsVisible = false;
            }

            if (SL_You != null) {
                SL_You.Spacing = 2;
            }

            if (SL_You_Status != null) {
                // Trims the top and bottom margin compared with portrait, while the sides stay at
                // 15.
                SL_You_Status.Margin = new Thickness(15, 5, 15, 0);
            }

            if (SL_You_Status_Overview != null) {
                // The two-argument Thickness means 15 horizontally and 5 vertically.
                SL_You_Status_Overview.Padding = new Thickness(15, 5);
            }

            if (SL_CiawAndUnit != null) {
                SL_CiawAndUnit.Spacing = 0;
            }

            if (SL_CiawAndUnit2 != null) {
                SL_CiawAndUnit2.Spacing = 0;
            }

            if (SL_You_Unit2 != null) {
                SL_You_Unit2.Spacing = 0;
            }

            if (SpacingBoxTeam != null) {
                SpacingBoxTeam.HeightRequest = 5;
            }

            if (SL_TeamAll != null) {
                SL_TeamAll.Orientation = StackOrientation.Horizontal;
                SL_TeamAll.HorizontalOptions = LayoutOptions.FillAndExpand;
                SL_TeamAll.VerticalOptions = LayoutOptions.FillAndExpand;
            }

            if (SL_TeamAllAbove != null) {
                SL_TeamAllAbove.HorizontalOptions = LayoutOptions.FillAndExpand;
                SL_TeamAllAbove.VerticalOptions = LayoutOptions.FillAndExpand;
            }

            if (SL_TeamAllAbove2 != null) {
                SL_TeamAllAbove2.HorizontalOptions = LayoutOptions.FillAndExpand;
                SL_TeamAllAbove2.VerticalOptions = LayoutOptions.FillAndExpand;
            }

            if (SL_TeamAllAbove3 != null) {
                SL_TeamAllAbove3.HorizontalOptions = LayoutOptions.FillAndExpand;
                SL_TeamAllAbove3.VerticalOptions = LayoutOptions.FillAndExpand;
            }

            if (GridButtons != null) {
                GridButtons.HorizontalOptions = LayoutOptions.End;
                GridButtons.VerticalOptions = LayoutOptions.FillAndExpand;
                // Only landscape sets this margin; portrait does not reset it, so the 10-unit side
                // margin remains after rotating back.
                GridButtons.Margin = new Thickness(10, 0);

                // Set the Grid
                GridButtons.ColumnDefinitions.Clear();
                GridButtons.RowDefinitions.Clear();
                // One Auto column sizes to the widest button, and three star rows share the height
                // equally.
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                GridButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                GridButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                GridButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                if (ButtonAdd != null) {
                    // Row and column must be reassigned, because portrait placed every button in
                    // row 0 across columns 0 to 2; here all use column 0 and rows 0 to 2.
                    Grid.SetRow(ButtonAdd, 0);
                    Grid.SetColumn(ButtonAdd, 0);
                }

                if (ButtonDelete != null) {
                    Grid.SetRow(ButtonDelete, 1);
                    Grid.SetColumn(ButtonDelete, 0);
                }

                if (ButtonStatus != null) {
                    Grid.SetRow(ButtonStatus, 2);
                    Grid.SetColumn(ButtonStatus, 0);
                }
                // END set the Grid
            }

            if (SL_TeamMembersList != null) {
                // Same values as portrait, so the member list fills the remaining space in both
                // orientations.
                SL_TeamMembersList.VerticalOptions = LayoutOptions.FillAndExpand;
                SL_TeamMembersList.HorizontalOptions = LayoutOptions.FillAndExpand;
            }
        }
    }
}

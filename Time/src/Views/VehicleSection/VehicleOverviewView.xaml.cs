/*
 * Builds a vehicle overview page with a driver list and a block of action buttons, and rearranges
 * both when the orientation changes. The constructor sets up the list's item template and
 * binding-context handling, then installs a fresh view model. The two layout overrides each apply
 * the base layout first, then reshape the page stacks and the button grid. Portrait puts the
 * buttons side by side in one row; landscape stacks them in one column beside the list.
 */
using Time.ViewModels.VehicleSection;
using Time.Views.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.VehicleSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleOverviewView : ScanBaseView
    {
        /// <summary>
        /// Holds the same view model that the constructor assigns as the binding context.
        /// </summary>
        private VehicleOverviewViewModel viewModel;

        public VehicleOverviewView()
        {
            InitializeComponent();
            DriversList.ItemTemplate = new DataTemplate(CreateDriverCell);
            // The handler is attached before BindingContext is assigned below, so it also runs for
            // that first assignment; subscribing afterwards would miss it.
            BindingContextChanged += CreateVehicleOverviewView_BindingContextChanged;

            BindingContext = viewModel = new VehicleOverviewViewModel();
        }

        protected override void SetupPortraitLayout()
        {
            base.SetupPortraitLayout();

            // Each element is null-checked, so an absent one is skipped instead of throwing.
            if (SLPage != null)
            {
                SLPage.Orientation = StackOrientation.Vertical;
            }
            if (SLListAndButtons != null)
            {
                SLListAndButtons.Orientation = StackOrientation.Vertical;
                SLListAndButtons.Padding = new Thickness(15, 15, 15, 15);
            }
            if (GridButtons != null)
            {
                GridButtons.HorizontalOptions = LayoutOptions.FillAndExpand;

                // Definitions are cleared before being re-added, so switching orientation
                // repeatedly does not pile up extra columns or rows.
                GridButtons.ColumnDefinitions.Clear();
                GridButtons.RowDefinitions.Clear();

                // Three equal star columns split the full width evenly, one per button slot, and
                // the single auto row sizes to the tallest button.
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                GridButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                if (ButtonAdd != null)
                {
                    Grid.SetRow(ButtonAdd, 0);
                    Grid.SetColumn(ButtonAdd, 0);
                }
                // Leave goes in the same cell as Add, column 0, so the two share the first slot.
                if (ButtonLeave != null)
                {
                    Grid.SetRow(ButtonLeave, 0);
                    Grid.SetColumn(ButtonLeave, 0);
                }
                if (ButtonChange != null)
                {
                    Grid.SetRow(ButtonChange, 0);
                    Grid.SetColumn(ButtonChange, 1);
                }
                if (ButtonStatus != null)
                {
                    Grid.SetRow(ButtonStatus, 0);
                    Grid.SetColumn(ButtonStatus, 2);
                }
            }
        }

        protected override void SetupLandscapeLayout()
        {
            base.SetupLandscapeLayout();

            if (SLPage != null)
            {
                SLPage.Orientation = StackOrientation.Horizontal;
            }
            if (SLListAndButtons != null)
            {
                SLListAndButtons.Orientation = StackOrientation.Horizontal;
                // Thickness order is left, top, right, bottom, so landscape keeps 15 only on the
                // left and bottom.
                SLListAndButtons.Padding = new Thickness(15, 0, 0, 15);
            }
            if (GridButtons != null)
            {
                GridButtons.HorizontalOptions = LayoutOptions.Start;
                // A horizontal margin of 10 separates the button column from the list beside it.
                GridButtons.Margin = new Thickness(10,0);

                GridButtons.ColumnDefinitions.Clear();
                GridButtons.RowDefinitions.Clear();

                // One auto column fits the widest button, and the three star rows share the
                // available height equally.
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                GridButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                GridButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                GridButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                if (ButtonAdd != null)
                {
                    Grid.SetRow(ButtonAdd, 0);
                    Grid.SetColumn(ButtonAdd, 0);
                }
                if (ButtonLeave != null)
                {
                    // As in portrait, Leave shares Add's cell in row 0.
                    Grid.SetRow(ButtonLeave, 0);
                    Grid.SetColumn(ButtonLeave, 0);
                }
                if (ButtonChange != null)
                {
                    Grid.SetRow(ButtonChange, 1);
                    Grid.SetColumn(ButtonChange, 0);
                }
                if (ButtonStatus != null)
                {
                    Grid.SetRow(ButtonStatus, 2);
                    Grid.SetColumn(ButtonStatus, 0);
                }
            }
        }
    }
}

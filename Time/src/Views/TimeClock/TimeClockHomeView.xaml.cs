/*
 * Hosts the time clock home page: it binds a fresh TimeClockHomeViewModel and overrides the
 * ScanBaseView layout hooks to rearrange three named children of GridTimeClock. Portrait stacks
 * the time section, badge section and manual button in one column; landscape puts the time section
 * on the left half and stacks badge and button on the right.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Time.ViewModels.TimeClockSection;
using Time.Views.Base;

namespace Time.Views.TimeClock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeClockHomeView : ScanBaseView
    {
        public TimeClockHomeView()
        {
            InitializeComponent();

            // Each page instance gets its own view model.
            BindingContext = new TimeClockHomeViewModel();

        }
        protected override void SetupPortraitLayout()
        {
            base.SetupPortraitLayout();

            // Skips rearranging while the named grid has not been created.
            if (GridTimeClock != null)
            {
                // Both definition collections are cleared first, so repeated orientation changes
                // do not pile up extra rows or columns.
                GridTimeClock.ColumnDefinitions.Clear();
                GridTimeClock.RowDefinitions.Clear();
                GridTimeClock.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                GridTimeClock.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
                GridTimeClock.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
                // The two star rows split the leftover height equally once the button's auto row
                // takes what it needs.
                GridTimeClock.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                Grid.SetColumn(SLTime, 0);
                Grid.SetRow(SLTime, 0);
                // Resets the span to 1 because landscape sets it to 2; otherwise the time section
                // would overlap the badge row after rotating back.
                Grid.SetRowSpan(SLTime, 1);

                Grid.SetColumn(SLBadge, 0);
                Grid.SetRow(SLBadge, 1);

                Grid.SetColumn(BManually, 0);
                Grid.SetRow(BManually, 2);
            }
        }

        protected override void SetupLandscapeLayout()
        {
            base.SetupLandscapeLayout();

            if (GridTimeClock != null)
            {
                GridTimeClock.ColumnDefinitions.Clear();
                GridTimeClock.RowDefinitions.Clear();
                // Two 0.5-star columns give each side half the width.
                GridTimeClock.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                GridTimeClock.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                GridTimeClock.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
                GridTimeClock.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                Grid.SetColumn(SLTime, 0);
                Grid.SetRow(SLTime, 0);
                // Spanning both rows gives the time section the whole left half.
                Grid.SetRowSpan(SLTime, 2);

                // Badge fills the top right, and the button sits below it in the auto-height row.
                Grid.SetColumn(SLBadge, 1);
                Grid.SetRow(SLBadge, 0);

                Grid.SetColumn(BManually, 1);
                Grid.SetRow(BManually, 1);
            }
        }
    }
}

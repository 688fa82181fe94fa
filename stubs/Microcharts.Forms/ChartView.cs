// Stand-in for the Microcharts.Forms package (Microcharts.Forms.ChartView), which no feed here serves.
using Xamarin.Forms;

namespace Microcharts.Forms
{
    /// <summary>
    /// The view that shows a Chart.
    /// </summary>
    public class ChartView : View
    {
        public static readonly BindableProperty ChartProperty = BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView));

        public Chart Chart
        {
            get { return (Chart)GetValue(ChartProperty); }
            set { SetValue(ChartProperty, value); }
        }
    }
}

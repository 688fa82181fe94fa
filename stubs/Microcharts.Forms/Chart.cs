// Stand-in for the Microcharts package (Microcharts.Chart, ChartEntry, DonutChart), which no feed here serves.
// Nothing is drawn here; the charts hold their entries and settings for the view that shows them.
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Microcharts
{
    /// <summary>
    /// One value of a chart with its colour and labels.
    /// </summary>
    public class ChartEntry
    {
        public ChartEntry(float value)
        {
            Value = value;
        }

        public float Value { get; }

        public string Label { get; set; }

        public string ValueLabel { get; set; }

        public SKColor Color { get; set; } = SKColors.Black;

        public SKColor TextColor { get; set; } = SKColors.Gray;
    }

    public abstract class Chart
    {
        IEnumerable<ChartEntry> entries = Enumerable.Empty<ChartEntry>();

        public IEnumerable<ChartEntry> Entries
        {
            get { return entries; }
            set { entries = value ?? Enumerable.Empty<ChartEntry>(); }
        }

        public float LabelTextSize { get; set; } = 16;
    }

    /// <summary>
    /// A ring cut into one arc per entry; HoleRadius is the inner radius as a fraction of the
    /// outer one.
    /// </summary>
    public class DonutChart : Chart
    {
        public float HoleRadius { get; set; } = 0.5f;
    }
}

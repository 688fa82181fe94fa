using System;
using System.Collections.Generic;
using MvvmHelpers;
using Xamarin.Forms.Maps;

namespace Eco.Models
{
    /// <summary>
    /// One route segment: green (clean driving) or a violation run. FormattedAddress and Extended
    /// change while the item is shown, so they notify.
    /// </summary>
    public class MapDataItem : ObservableObject
    {
        public string Id { get; set; }

        public List<Position> Points { get; set; }

        public DateTime TimeStamp { get; set; }

        public bool Green { get; set; }

        public ViolationTypeEnum ViolationType { get; set; }

        public int MaxSpeed { get; set; }

        public double Speed { get; set; }

        private string formattedAddress;
        public string FormattedAddress { get => formattedAddress; set => SetProperty(ref formattedAddress, value); }

        private bool extended;
        public bool Extended { get => extended; set => SetProperty(ref extended, value); }
    }
}

using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace Eco.CustomComponents
{
    /// <summary>
    /// The map with the pins the views placed on it, kept with their names.
    /// </summary>
    public class CustomMap : Map
    {
        public List<CustomPin> CustomPins { get; set; }
    }
}

using Xamarin.Forms.Maps;

namespace Eco.CustomComponents
{
    /// <summary>
    /// A pin that carries a name: the id of the violation it marks, or "Start"/"Finish".
    /// </summary>
    public class CustomPin : Pin
    {
        public string Name { get; set; }
    }
}

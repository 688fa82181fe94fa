// Stand-in for the Xamarin.CommunityToolkit package (Xamarin.CommunityToolkit.Effects.LifecycleEffect), which no
// feed here serves. On a phone the platform view raises Loaded; here the phone stand-in
// (stubs/PhoneHost), which plays the renderer, calls SendLoaded.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public class LifecycleEffect : RoutingEffect
    {
        public LifecycleEffect()
            : base("Xamarin.CommunityToolkit.LifecycleEffect")
        {
        }

        /// <summary>
        /// Raised when the element is shown; the sender is the element.
        /// </summary>
        public event EventHandler Loaded;

        public void SendLoaded(Element element)
        {
            Loaded?.Invoke(element, EventArgs.Empty);
        }
    }
}

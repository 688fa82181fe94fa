// Stand-in for the Xamarin.Forms.Maps package (Xamarin.Forms.Maps.Pin, PinType, PinClickedEventArgs), which no feed
// here serves. On a phone the map renderer reports taps on a pin; here the phone stand-in (stubs/PhoneHost) calls
// SendMarkerClick and SendInfoWindowClick.
using System;

namespace Xamarin.Forms.Maps
{
    public enum PinType
    {
        Generic,
        Place
    }

    public class PinClickedEventArgs : EventArgs
    {
        /// <summary>
        /// Set by a handler to keep the pin's info window closed.
        /// </summary>
        public bool HideInfoWindow { get; set; }
    }

    public class Pin : Element
    {
        public static readonly BindableProperty TypeProperty = BindableProperty.Create(nameof(Type), typeof(PinType), typeof(Pin), PinType.Generic);

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(Position), typeof(Pin), default(Position));

        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin));

        public event EventHandler<PinClickedEventArgs> MarkerClicked;

        public event EventHandler<PinClickedEventArgs> InfoWindowClicked;

        public PinType Type
        {
            get { return (PinType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        public Position Position
        {
            get { return (Position)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// The pin's marker was tapped. Returns true when a handler asked to keep the info window
        /// closed.
        /// </summary>
        public bool SendMarkerClick()
        {
            var args = new PinClickedEventArgs();
            MarkerClicked?.Invoke(this, args);
            return args.HideInfoWindow;
        }

        /// <summary>
        /// The pin's info window was tapped. Returns true when a handler asked to close it.
        /// </summary>
        public bool SendInfoWindowClick()
        {
            var args = new PinClickedEventArgs();
            InfoWindowClicked?.Invoke(this, args);
            return args.HideInfoWindow;
        }
    }
}

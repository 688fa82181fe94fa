/*
 * Shows a trip on a map. Each segment of the bound data becomes a green or red polyline, red
 * segments can get a violation pin at their midpoint, and Start and Finish pins mark the first and
 * last points of the trip. Every new bound value clears the map and rebuilds it, then stores the
 * zoom centre and radius from the data and moves there. Tapping a violation pin runs
 * PinClickedCommand with the pin's Name and zooms in around the pin. Tapping its info window
 * returns to the stored trip region.
 */
using System;
using System.Windows.Input;
using Eco.CustomComponents;
using Eco.Models;
using Eco.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using ViolationType = Eco.Models.ViolationTypeEnum;

namespace Eco.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapWithUnitDataView : ContentView
    {
        #region Private Fields

        /// <summary>
        /// The whole-trip region saved at the last data change, for the pin handlers to return to.
        /// </summary>
        double DistanceZoom = 0;
        /// <summary>
        /// Centre of the stored trip region, set together with DistanceZoom from the bound data's
        /// LatZoom and LonZoom.
        /// </summary>
        double FinalLat = 0;
        double FinalLon = 0;
        #endregion

        #region Constructor
        public MapWithUnitDataView()
        {
            InitializeComponent();
        }
        #endregion

        #region Bindable Properties
        /// <summary>
        /// Any new value, including null, runs OnMapDataListChanged, which redraws the whole map.
        /// </summary>
        public static readonly BindableProperty MapDatasProperty = BindableProperty.Create(propertyName: "MapDatasProperty",
            returnType: typeof(UnitMapData),
            declaringType: typeof(MapWithUnitDataView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnMapDataListChanged);

        public MapData MapDatas
        {
            get { return (MapData)GetValue(MapDatasProperty); }
            set { SetValue(MapDatasProperty, value); }
        }

        /// <summary>
        /// Rebuilds the map from scratch: pins, map elements and the CustomPins list are emptied
        /// first. A null value therefore leaves an empty map and does not move the region.
        /// </summary>
        private static void OnMapDataListChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MapWithUnitDataView customMap = (MapWithUnitDataView)bindable;
            customMap.MarkerMap.Pins.Clear();
            customMap.MarkerMap.MapElements.Clear();
            // A new list replaces the old one, so pins from the previous data set are dropped
            // along with it.
            customMap.MarkerMap.CustomPins = new System.Collections.Generic.List<CustomPin>();
            UnitMapData mapData = (UnitMapData)newValue;
            if(mapData != null)
            {
                foreach (var item in mapData.MapDatas)
                {
                    // Green segments become a plain green line with no pin, and continue skips the
                    // red-segment handling below.
                    if (item.Green)
                    {
                        Polyline polyline = new Polyline
                        {
                            StrokeColor = Color.Green,
                            StrokeWidth = 6
                        };
                        // On iOS the line is drawn 3 wide instead of 6.
                        if (Device.RuntimePlatform == "iOS")
                            polyline.StrokeWidth = 3;
                        foreach (var point in item.Points)
                        {
                            polyline.Geopath.Add(point);
                        }

                        customMap.MarkerMap.MapElements.Add(polyline);
                        continue;
                    }
                    else
                    {
                        // Violation pins are added only when the data's Markers flag is set and
                        // the segment has at least one point. The red line is drawn in either
                        // case.
                        if (mapData.Markers)
                        {
                            if (item.Points.Count > 0)
                            {
                                // The label stays empty for None and for any value not listed in
                                // the switch.
                                string label = "";
                                switch (item.ViolationType)
                                {
                                    case ViolationType.None:
                                        break;
                                    case ViolationType.Speed:
                                        label = Strings.SpeedViolation;
                                        break;
                                    case ViolationType.Braking:
                                        label = Strings.BrakeViolation;
                                        break;
                                    case ViolationType.Accelerate:
                                        label = Strings.AccViolation;
                                        break;
                                    case ViolationType.Turning:
                                        label = Strings.TurnViolation;
                                        break;
                                    default:
                                        break;
                                }

                                // The pin sits on the middle point by index: with 5 points, Count
                                // / 2 is 2, the third point, and with 4 points the index is also
                                // 2. Name carries the segment Id, which Pin_Clicked passes to the
                                // command.
                                var customPin = new CustomPin
                                {
                                    Type = PinType.Place,
                                    Position = new Position(item.Points[item.Points.Count / 2].Latitude, item.Points[item.Points.Count / 2].Longitude),
                                    Label = label,
                                    Name = item.Id
                                };
                                // Only these midpoint pins get tap handlers; the Start and Finish
                                // pins below get none.
                                customPin.MarkerClicked += customMap.Pin_Clicked;
                                customPin.InfoWindowClicked += customMap.Pin_InfoWindowClicked;
                                // Each pin is added both to CustomPins and to the map's standard
                                // Pins collection.
                                customMap.MarkerMap.CustomPins.Add(customPin);
                                customMap.MarkerMap.Pins.Add(customPin);
                            }
                        }

                        Polyline redLine = new Polyline
                        {
                            StrokeColor = Color.Red,
                            StrokeWidth = 6
                        };
                        if (Device.RuntimePlatform == "iOS")
                            redLine.StrokeWidth = 3;
                        foreach (var point in item.Points)
                        {
                            redLine.Geopath.Add(point);
                        }
                        customMap.MarkerMap.MapElements.Add(redLine);
                    }
                }

                // The region is stored in fields so that Pin_InfoWindowClicked can return to it
                // after a pin tap has zoomed in.
                customMap.FinalLat = mapData.LatZoom;
                customMap.FinalLon = mapData.LonZoom;
                customMap.DistanceZoom = mapData.DistanceZoom;
                if (mapData.MapDatas.Count > 0)
                {
                    // Start uses the first point of the first segment and is skipped if that
                    // segment has no points.
                    if (mapData.MapDatas[0].Points.Count > 0)
                    {
                        var firstCustomPin = new CustomPin
                        {
                            Type = PinType.Place,
                            Position = new Position(mapData.MapDatas[0].Points[0].Latitude, mapData.MapDatas[0].Points[0].Longitude),
                            Label = "Start",
                            Name = "Start"
                        };
                        customMap.MarkerMap.CustomPins.Add(firstCustomPin);
                        customMap.MarkerMap.Pins.Add(firstCustomPin);
                    }
                    // Index of the last segment. If that segment is empty, mapDatasPoints is -1
                    // and the Finish pin is skipped. With a single segment, Start and Finish both
                    // come from it.
                    var mapDatasCount = mapData.MapDatas.Count - 1;
                    var mapDatasPoints = mapData.MapDatas[mapDatasCount].Points.Count - 1;
                    if (mapDatasPoints >= 0)
                    {
                        var lastCustomPin = new CustomPin
                        {
                            Type = PinType.Place,
                            Position = new Position(mapData.MapDatas[mapDatasCount].Points[mapDatasPoints].Latitude, mapData.MapDatas[mapDatasCount].Points[mapDatasPoints].Longitude),
                            Label = "Finish",
                            Name = "Finish"
                        };
                        customMap.MarkerMap.CustomPins.Add(lastCustomPin);
                        customMap.MarkerMap.Pins.Add(lastCustomPin);
                    }
                }

                // DistanceZoom is used as a radius in kilometres around the stored centre.
                customMap.MarkerMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(customMap.FinalLat, customMap.FinalLon), Distance.FromKilometers(customMap.DistanceZoom)));
            }
        }

        /// <summary>
        /// One-way, with no change handler. The command is read only when a violation pin is
        /// tapped.
        /// </summary>
        public static readonly BindableProperty PinClickedCommandProperty = BindableProperty.Create(propertyName: "PinClickedCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(MapWithUnitDataView),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: null);

        public ICommand PinClickedCommand
        {
            get { return (ICommand)GetValue(PinClickedCommandProperty); }
            set { SetValue(PinClickedCommandProperty, value); }
        }

        /// <summary>
        /// Hides the info window and zooms back out to the trip region stored at the last data
        /// change.
        /// </summary>
        private void Pin_InfoWindowClicked(object sender, PinClickedEventArgs e)
        {
            var customPin = (CustomPin)sender;
            e.HideInfoWindow = true;
            MarkerMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(FinalLat, FinalLon), Distance.FromKilometers(DistanceZoom)));
        }

        /// <summary>
        /// Sends the pin's Name to the bound command, which is the segment Id for violation pins.
        /// It then zooms in to a 0.7 km radius around the pin.
        /// </summary>
        private void Pin_Clicked(object sender, EventArgs e)
        {
            var customPin = (CustomPin)sender;
            PinClickedCommand.Execute(customPin.Name);
            MarkerMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(customPin.Position.Latitude, customPin.Position.Longitude), Distance.FromKilometers(0.7)));
        }
        #endregion
    }
}

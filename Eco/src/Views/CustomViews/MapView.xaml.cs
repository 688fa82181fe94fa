/*
 * Wraps a map in a bindable view that turns route data into coloured polylines and start and
 * finish pins. CanMove switches panning and zooming together. Each new MapDatas value first
 * empties every pin, shape and custom pin from the map. It then draws one polyline per route item,
 * green or red, and pins the route's first and last points. Finally it centres the map on the zoom
 * point and distance the data carries.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Eco.CustomComponents;
using Eco.Models;
using System.Collections.Generic;

namespace Eco.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapView : ContentView
    {
        public MapView()
        {
            InitializeComponent();
        }

        // CanMove
        public static readonly BindableProperty CanMoveProperty =
          BindableProperty.Create(nameof(CanMoveProperty), typeof(bool), typeof(MapView), null, BindingMode.TwoWay, null, OnCanMoveChanged, null, null, null);

        public bool CanMove
        {
            get { return (bool)GetValue(CanMoveProperty); }
            set { SetValue(CanMoveProperty, value); }
        }

        /// <summary>
        /// One flag controls both gestures, so the map can never scroll while zoom is locked, or
        /// the reverse.
        /// </summary>
        private static void OnCanMoveChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MapView mapView = (MapView)bindable;
            mapView.map.HasScrollEnabled = (bool)newValue;
            mapView.map.HasZoomEnabled = (bool)newValue;
        }

        // MapDatas

        public static readonly BindableProperty MapDatasProperty =
          BindableProperty.Create(nameof(MapDatasProperty), typeof(MapData), typeof(MapView), null, BindingMode.TwoWay, null, OnMapDataListChanged, null, null, null);

        public MapData MapDatas
        {
            get { return (MapData)GetValue(MapDatasProperty); }
            set { SetValue(MapDatasProperty, value); }
        }

        private static void OnMapDataListChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MapView mapView = (MapView)bindable;
            // Clearing happens before the null check, so binding null leaves an empty map whose
            // visible region is not moved.
            mapView.map.Pins.Clear();
            mapView.map.MapElements.Clear();
            // A fresh list replaces the old one instead of being cleared, so pins from earlier
            // data are not kept.
            mapView.map.CustomPins = new List<CustomPin>();

            MapData mapData = (MapData)newValue;
            if (mapData == null)
                return;
            foreach(UnitMapData unit in mapData.MapDatas)
            {
                foreach(MapDataItem mapDataItem in unit.MapDatas)
                {
                    // Each item's Green flag picks the line colour; apart from colour the two
                    // branches build their polylines the same way.
                    if(mapDataItem.Green)
                    {
                        var polyline = new Polyline
                        {
                            StrokeColor = Color.Green,
                            StrokeWidth = 6
                        };

                        // On iOS the line width drops from 6 to 3.
                        if (Device.RuntimePlatform == "iOS")
                            polyline.StrokeWidth = 3;

                        // Points are added in order, so the polyline follows the sequence stored
                        // in the item.
                        foreach (var position in mapDataItem.Points)
                        {
                            polyline.Geopath.Add(position);
                        }

                        mapView.map.MapElements.Add(polyline);
                    }
                    else
                    {
                        var polyline = new Polyline
                        {
                            StrokeColor = Color.Red,
                            StrokeWidth = 6
                        };

                        if (Device.RuntimePlatform == "iOS")
                            polyline.StrokeWidth = 3;

                        foreach (var position in mapDataItem.Points)
                        {
                            polyline.Geopath.Add(position);
                        }

                        mapView.map.MapElements.Add(polyline);
                    }
                } 
            }

            // The start pin reads the first point of the first item of the first unit, so that
            // unit needs at least one item with at least one point.
            if (mapData.MapDatas.Count > 0)
            {
                var positionStart = mapData.MapDatas[0].MapDatas[0].Points[0];

                var pinStart = new CustomPin
                {
                    Type = PinType.Place,
                    Position = new Position(positionStart.Latitude, positionStart.Longitude),
                    Label = "Start",
                    Name = "Start"
                };

                // Each pin is put both in CustomPins and in the map's standard Pins collection.
                mapView.map.CustomPins.Add(pinStart);
                mapView.map.Pins.Add(pinStart);


                // These indices find the last point of the last item of the last unit. With 3
                // units, 4 items in the last unit and 10 points in its last item, they come out as
                // 2, 3 and 9.
                int numberUnit = mapData.MapDatas.Count -1;
                int numberPoint = mapData.MapDatas[numberUnit].MapDatas.Count -1;
                int unitPoint = mapData.MapDatas[numberUnit].MapDatas[numberPoint].Points.Count - 1;

                var positionFinish = mapData.MapDatas[numberUnit].MapDatas[numberPoint].Points[unitPoint];

                var pinFinish = new CustomPin
                {
                    Type = PinType.Place,
                    Position = new Position(positionFinish.Latitude, positionFinish.Longitude),
                    Label = "Finish",
                    Name = "Finish"
                };

                mapView.map.CustomPins.Add(pinFinish);
                mapView.map.Pins.Add(pinFinish);
            }

            // The view is centred on the data's own zoom point and radius, not on the drawn route,
            // and this also runs when there are no units.
            mapView.map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(mapData.LatZoom, mapData.LonZoom), Distance.FromKilometers(mapData.DistanceZoom)));
        }

    }
}

/*
 * Event handlers that move the page's views to a requested item: scroll the violation ListView to
 * a data item, scroll a stack-layout-based list to a row by index, or center the map on a pin by
 * index.
 */
using Eco.Models;
using Eco.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace Eco.Views
{
    public partial class RouteDetailsPage : ContentPage
    {

        void jumpToItem(RouteDetailsPageViewModel sender, MapDataItem arg)
        {
            var list = this.FindByName<ListView>("ViolationList");
            list.ScrollTo(arg,ScrollToPosition.Start,false);
            // Forces a layout pass on the page right after the unanimated scroll.
            this.ForceLayout();
        }

        void jumpToItemRowByIndex(RouteDetailsPageViewModel sender, int arg)
        {
            var scrollView = this.FindByName<ScrollView>("ViolationsScrollView");
            var slayout = this.FindByName<StackLayout>("SLScroll");
            // Indices at or beyond the child count are ignored.
            if (slayout.Children.Count > arg)
            {
                var toJump = slayout.Children[arg];
                // The returned task is not awaited, so the handler returns before the scroll
                // finishes.
                scrollView.ScrollToAsync(toJump, ScrollToPosition.Start, false);
            }
            
        }

        void jumpToMap(RouteDetailsPageViewModel sender, int arg)
        {
            var map = this.FindByName<CustomViews.MapWithUnitDataView>("MapView").FindByName<Xamarin.Forms.Maps.Map>("MarkerMap");
            // Pin indices at or past the pin count are ignored.
            if (arg < map.Pins.Count)
            {
                var pinToFocus = map.Pins[arg];

                var last = pinToFocus.Position;

                // Centers the map on the pin with a 0.7 km radius.
                map.MoveToRegion(MapSpan.FromCenterAndRadius(new Xamarin.Forms.Maps.Position(last.Latitude, last.Longitude), Distance.FromKilometers(.7)));
            }
        }
    }
}

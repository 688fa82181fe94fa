/*
 * Shows a route's map next to its list of violations and keeps the two in step. The constructor
 * builds the view model from two static fields, so both must be set before the page is created. On
 * Android a pin click carries the list item and scrolls the ListView to it. On other platforms pin
 * and violation clicks carry an index, which either scrolls a bindable StackLayout or recenters
 * the map on the matching pin. Appearing and disappearing are forwarded to the view model when it
 * implements IPageAppearing.
 */
using System;
using System.Collections.Generic;
using DorvoRix.Interfaces;
using DorvoRix.BralaVo.Contracts;
using Eco.Models;
using Eco.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Eco.Views
{
    /// <summary>
    /// Route details page
    /// </summary>
    public partial class RouteDetailsPage : ContentPage
    {
        /// <summary>
        /// The constructor reads these once, so reassigning them afterwards does not affect a page
        /// that already exists.
        /// </summary>
        public static MapData MapDatas;
        public static List<EcoScoresMo> EcoScores { get; set; }
        RouteDetailsPageViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="RouteDetailsPage"/> class.
        /// </summary>
        public RouteDetailsPage()
        {
            InitializeComponent();
            ViolationList.ItemTemplate = CreateViolationTemplate();
            BindableLayout.SetItemTemplate(SLScroll, new DataTemplate(() => new ViolationScrollItemTemplate { root = this }.LoadDataTemplate()));
            BindingContext = viewModel = new RouteDetailsPageViewModel(MapDatas,EcoScores);
            if (Device.RuntimePlatform == "Android")
            {
                // MessagingCenter matches on payload type, so a "PinClick" message must carry a
                // MapDataItem here and an int on other platforms, or it reaches no handler.
                MessagingCenter.Subscribe<RouteDetailsPageViewModel, MapDataItem>(this, "PinClick", (sender, arg) =>
                {

                    this.FindByName<ListView>("ViolationList").ScrollTo(arg, ScrollToPosition.MakeVisible, false);
                    ForceLayout();
                });
            }
            else
            {
                MessagingCenter.Subscribe<RouteDetailsPageViewModel, int>(this, "PinClick", (sender, arg) =>
                {
                    ScrollView violationsScrollView = this.FindByName<ScrollView>("ViolationsScrollView");
                    StackLayout sLScroll = this.FindByName<StackLayout>("SLScroll");
                    // Bounds guard: with 3 children, an index of 3 is ignored.
                    if (sLScroll.Children.Count > arg)
                    {
                        View element = sLScroll.Children[arg];
                        // Not awaited, so the handler returns before the scroll finishes.
                        violationsScrollView.ScrollToAsync(element, ScrollToPosition.MakeVisible, false);
                    }
                });
                MessagingCenter.Subscribe<RouteDetailsPageViewModel, int>(this, "ViolationClicked", (sender, arg) =>
                {
                    var cMap = this.FindByName<CustomViews.MapWithUnitDataView>("MapView");
                    var t = cMap.FindByName<Map>("MarkerMap");
                    // Indexes pins by position, assuming pin order matches violation order.
                    if (arg < t.Pins.Count)
                    {
                        var center = t.Pins[arg].Position;
                        // Recenters on the pin with a 0.7 km radius, the same zoom
                        // OnViolationTapped uses.
                        t.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(center.Latitude, center.Longitude), Distance.FromKilometers(0.7)));
                    }
                });
            }
        }

        private void OnViolationTapped(object sender, ItemTappedEventArgs e)
        {
            var clickNo = e.ItemIndex;
            var cMap = this.FindByName<CustomViews.MapWithUnitDataView>("MapView");
            var t = cMap.FindByName<Map>("MarkerMap");

            // Item index is used as the pin index: tapping the third row (index 2) centers on
            // Pins[2].
            var center = t.Pins[clickNo].Position;

            t.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(center.Latitude, center.Longitude), Distance.FromKilometers(0.7)));
        }

        void OnSwipedTrip(object sender, SwipedEventArgs e)
        {
            var stack = this.FindByName<StackLayout>("Stack");
            // Swiping up moves the stack to row 0 spanning two rows, with a 30 margin at the top;
            // any other direction returns it to row 1.
            if (e.Direction.ToString() == "Up")
            {
                stack.SetValue(Grid.RowProperty, 0);
                stack.SetValue(Grid.RowSpanProperty, 2);
                stack.Margin = new Thickness(0, 30, 0, 0);
            }
            else
            {
                stack.SetValue(Grid.RowProperty, 1);
                stack.SetValue(Grid.RowSpanProperty, 1);
                stack.Margin = new Thickness(0, 0, 0, 0);
            }
            ForceLayout();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext is IPageAppearing _vm)
                _vm.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // The view model is notified before the base teardown runs, the reverse of the order
            // in OnAppearing.
            if (BindingContext is IPageAppearing _vm)
                _vm.OnDisappearing();

            base.OnDisappearing();
        }

        void LifecycleEffect_Loaded(object sender, EventArgs e)
        {
            // Queues the load on the main thread rather than running it inside the Loaded
            // callback.
            Device.BeginInvokeOnMainThread(() =>
            {
                viewModel.LoadMoreMomentData();
            });
        }

        void GetViolationsDetailsAction(object sender, EventArgs e)
        {
            var xValue = ((Xamarin.Forms.TappedEventArgs)e).Parameter;
            // Passes the tap gesture's parameter as text, with false as the second argument.
            viewModel.ViolationsDetails(xValue.ToString(), false);

            ForceLayout();
        }

        void OnViolationTapped(object sender, EventArgs e)
        {
            var eventArgs = (TappedEventArgs)e;
            // The tap parameter is cast straight to string before being handed to the view model.
            viewModel.ViolationClicked((string)eventArgs.Parameter);
        }
    }
}

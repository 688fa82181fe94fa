/*
 * Drives a route detail page that steps through units using one index, unitId, into both
 * MapData.MapDatas and EcoScoresList, so the two lists must line up entry for entry. For the
 * current unit it exposes SelectedData for the map, EcoScore, its moments as UnitData, and
 * Violations built from the unit's non-green map items. The trip and violations tabs replace
 * SelectedData with a copy whose Markers flag differs. Tapping a violation sends MessagingCenter
 * messages and, on first open, fills its address by reverse geocoding through IBralaVoService,
 * which the constructor resolves from App.ServiceProvider.
 */
using Eco.Models;
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using DorvoRix.Interfaces;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace Eco.ViewModels
{
    public class RouteDetailsPageViewModel : BaseViewModel, IPageAppearing
    {
        #region Properties
        private bool tripActive;
        public bool TripActive { get => tripActive; set { SetProperty(ref tripActive, value); } }
        private bool violationsActive;
        public bool ViolationsActive { get => violationsActive; set { SetProperty(ref violationsActive, value); } }
        private MapData mapData;
        public MapData MapData { get => mapData; set { SetProperty(ref mapData, value); } }
        private UnitMapData selectedData;
        public UnitMapData SelectedData { get => selectedData; set { SetProperty(ref selectedData, value); } }
        private ObservableCollection<MapDataItem> violations;
        public ObservableCollection<MapDataItem> Violations { get => violations; set { SetProperty(ref violations, value); } }
        private bool subVisible;
        public bool SubVisible { get => subVisible; set { SetProperty(ref subVisible, value); } }
        private bool addVisible;
        public bool AddVisible { get => addVisible; set { SetProperty(ref addVisible, value); } }

        private List<EcoScoresMo> ecoScoresList;
        public List<EcoScoresMo> EcoScoresList { get => ecoScoresList; set { SetProperty(ref ecoScoresList, value); } }

        private EcoScoresMo ecoScore;
        public EcoScoresMo EcoScore { get => ecoScore; set { SetProperty(ref ecoScore, value); } }

        private List<MomentData> unitData;
        public List<MomentData> UnitData { get => unitData; set { SetProperty(ref unitData, value); } }

        /// <summary>
        /// Shared position read by both step methods and by getViolations; changing it alone does
        /// not update the exposed properties.
        /// </summary>
        public int unitId;
        #endregion
        IBralaVoService gateway;
        public RouteDetailsPageViewModel(MapData mapDatas, List<EcoScoresMo> ecoScoresList)
        {
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();

            unitId = 0;
            MapData = mapDatas;
            EcoScoresList = ecoScoresList;
            // ecoScoresList must be non-empty. SelectedData stays null when MapData or its list is
            // null.
            EcoScore = ecoScoresList[unitId];
            if (MapData != null && MapData.MapDatas != null)
            {
                SelectedData = MapData.MapDatas[unitId];
            }

            Violations = new ObservableCollection<MapDataItem>();

            UnitData = new List<MomentData>();

            // One unit hides both step controls; otherwise only forward shows, since the index
            // starts at 0.
            if (MapData != null && MapData.MapDatas != null && MapData.MapDatas.Count == 1)
            {
                AddVisible = false;
                SubVisible = false;
            }
            else
            {
                AddVisible = true;
                SubVisible = false;
            }

            TripActive = true;
            ViolationsActive = false;
        }


        public ICommand AddUnitIdCommand => new Command(AddUnitId);
        public ICommand SubUnitIdCommand => new Command(SubUnitId);
        public ICommand TripActiveCommand => new Command(OnTripActive);
        public ICommand ViolationsActiveCommand => new Command(OnViolationsActive);
        public ICommand OnPinClickedCommand => new Command(OnPinClicked);

        /// <summary>
        /// Sends the item's position in Violations under "ViolationClicked", so listeners get an
        /// index rather than the item.
        /// </summary>
        public void ViolationClicked(string id)
        {
            // When no item matches the id, FirstOrDefault gives null and IndexOf returns -1. That
            // value is rejected by the check below.
            var index = Violations.IndexOf(Violations.FirstOrDefault(x => x.Id == id));
            if (index >= 0 && index < Violations.Count)
                MessagingCenter.Send(this, "ViolationClicked", index);
        }

        /// <summary>
        /// obj must be a string id, since the cast throws for other types, and an unknown id
        /// returns early. Android listeners receive the item itself and other platforms its
        /// position. The detail load is then queued on the main thread with open set, so the item
        /// expands.
        /// </summary>
        private void OnPinClicked(Object obj)
        {
            var violation = Violations.FirstOrDefault(x => x.Id == (string)obj);
            if (violation == null)
                return;
            var index = Violations.IndexOf(violation);
            if (Device.RuntimePlatform == "Android")
                MessagingCenter.Send(this, "PinClick", violation);
            else
                MessagingCenter.Send(this, "PinClick", index);
            Device.BeginInvokeOnMainThread(() => ViolationsDetails(violation.Id, true));
        }

        /// <summary>
        /// When the address still holds the Loading placeholder, this reverse geocodes the item,
        /// stores the returned address and expands the item, whatever open is. Otherwise it expands
        /// the item only when open is true, and with open false nothing changes. The placeholder
        /// check makes the lookup run once per rebuild of Violations.
        /// </summary>
        public async void ViolationsDetails(string violationId, bool open)
        {
            var violation = Violations.FirstOrDefault(x => x.Id == violationId);
            if (violation.FormattedAddress == Resources.Strings.Loading)
            {
                // Points must be non-empty; only the first point is geocoded.
                var reverseGeoRequest = new ReverseGeocodingRequest() { Coordinate = new Coordinate() { Latitude = violation.Points[0].Latitude, Longitude = violation.Points[0].Longitude } };
                var response = await gateway.PostReverseGeocoding(reverseGeoRequest);
                violation.FormattedAddress = response.Item2.FormattedAddress;
                Violations.FirstOrDefault(x => x.Id == violation.Id).FormattedAddress = response.Item2.FormattedAddress;
                Violations.FirstOrDefault(x => x.Id == violation.Id).Extended = true;
            }
            else if (open)
            {
                Violations.FirstOrDefault(x => x.Id == violation.Id).Extended = true;
            }
        }

        /// <summary>
        /// Building a new UnitMapData from the current fields, rather than setting Markers in
        /// place, gives SelectedData a new reference so SetProperty raises a change for bound
        /// views.
        /// </summary>
        private void OnViolationsActive(Object obj)
        {
            TripActive = false;
            ViolationsActive = true;
            SelectedData = new UnitMapData
            {
                UnitId = this.SelectedData.UnitId,
                UnitName = this.SelectedData.UnitName,
                LatZoom = selectedData.LatZoom,
                LonZoom = selectedData.LonZoom,
                DistanceZoom = selectedData.DistanceZoom,
                MapDatas = this.SelectedData.MapDatas,
                Markers = true
            };
        }
        /// <summary>
        /// Same copy as OnViolationsActive, with Markers off for the trip tab.
        /// </summary>
        private void OnTripActive(Object obj)
        {
            TripActive = true;
            ViolationsActive = false;
            SelectedData = new UnitMapData
            {
                UnitId = this.SelectedData.UnitId,
                UnitName = this.SelectedData.UnitName,
                LatZoom = selectedData.LatZoom,
                LonZoom = selectedData.LonZoom,
                DistanceZoom = selectedData.DistanceZoom,
                MapDatas = this.SelectedData.MapDatas,
                Markers = false
            };
        }

        /// <summary>
        /// The bound check uses MapData.MapDatas.Count, but EcoScoresList is indexed the same way,
        /// so it needs at least as many entries. With two units, stepping from 0 to 1 hides forward
        /// and shows back.
        /// </summary>
        private void AddUnitId()
        {
            if (unitId < (MapData.MapDatas.Count - 1))
            {
                unitId += 1;
                EcoScore = EcoScoresList[unitId];
                SelectedData = MapData.MapDatas[unitId];
                // SelectedData now holds the raw map entry, so the violations tab's Markers copy
                // is applied again; the trip tab keeps the entry as stored.
                if (ViolationsActive)
                    OnViolationsActive(null);
                UnitData = EcoScore.UnitMoments;
                getViolations();
                
                SubVisible = true;
                if (unitId < (MapData.MapDatas.Count - 1))
                {
                    AddVisible = true;
                }
                else
                {
                    AddVisible = false;
                }
            }
            else
            {
                AddVisible = false;
            }
        }
        /// <summary>
        /// At index 0 this does nothing. Back is already hidden there, because the constructor and
        /// the step to index 0 both clear SubVisible.
        /// </summary>
        private void SubUnitId()
        {
            if (unitId > 0)
            {
                unitId -= 1;
                EcoScore = EcoScoresList[unitId];
                SelectedData = MapData.MapDatas[unitId];
                if (ViolationsActive)
                    OnViolationsActive(null);
                UnitData = EcoScore.UnitMoments;
                getViolations();
                
                AddVisible = true;
                if (unitId > 0)
                {
                    SubVisible = true;
                }
                else
                {
                    SubVisible = false;
                }
            }
        }

        /// <summary>
        /// Builds the violation list from the current unit's non-green items. Each rebuild gives
        /// every item a new Guid, so ids taken from an earlier list no longer match. Each rebuild
        /// also resets the address to Loading, so the lookup runs again. The items are changed in
        /// place inside MapData. A new collection is assigned so the view sees one replacement
        /// rather than many adds.
        /// Each rebuild closes every item too.
        /// </summary>
        private void getViolations()
        {
            var observable = new ObservableCollection<MapDataItem>();
            // With no map data the list ends up empty rather than null.
            if (MapData != null && MapData.MapDatas != null)
                foreach (MapDataItem item in MapData.MapDatas[unitId].MapDatas)
                {
                    if (!item.Green)
                    {
                        item.Id = Guid.NewGuid().ToString();
                        item.FormattedAddress = Resources.Strings.Loading;
                        item.Extended = false;
                        observable.Add(item);
                    }
                }
            Violations = observable;
        }

        /// <summary>
        /// The constructor leaves Violations and UnitData empty, so this call is what fills them
        /// for the current unit.
        /// </summary>
        public void LoadMoreMomentData()
        {
            UnitData = EcoScore.UnitMoments;
            getViolations();
        }

        #region IPageAppearing

        /// <summary>
        /// Both IPageAppearing members are empty, so appearing and disappearing trigger no loading.
        /// </summary>
        public void OnAppearing()
        {
        }

        public void OnDisappearing()
        {
        }

        #endregion
    }
}

/*
 * Loads one day's eco-driving scores for the person and turns the day's GPS samples into map
 * segments. A date change from the SelectedDate setter, the arrow commands or the picker runs
 * OnSelectedDate, which updates the title and calls GetData under RunIsBusyTaskAsync. GetData
 * posts the date, copies identity into the session, sums the totals and calls CalcMapDataItems, or
 * shows a retry popup on failure. The route page gets the results through static properties set
 * just before navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

using Microsoft.Extensions.DependencyInjection;

using MvvmHelpers;

using DorvoRix.Base;
using DorvoRix.Interfaces;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;

using Eco.Helpers.DistanceCalculation;
using Eco.Models;
using Eco.Services.Session;
using Eco.Views;
using Eco.Views.Popups;

namespace Eco.ViewModels
{
	public class PersonDayViewModel : BaseViewModel, IPageAppearing
	{
		/// <summary>
		/// Assigning the fields rather than the properties keeps the SelectedDate setter from
		/// starting a load here. AllowedGetData and Init start true so the first OnAppearing
		/// fetches today.
		/// </summary>
		public PersonDayViewModel(INavigation navigation)
		{
			gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
			session = App.ServiceProvider.GetRequiredService<ISessionService>();

			selectedDate = DateTime.Today;
			maxDate = DateTime.Today;

			dateTitle = Resources.Strings.today;

			disableAddDate = true;

			AllowedGetData = true;

			Init = true;

			this.navigation = navigation;
		}
		readonly IBralaVoService gateway;
		readonly ISessionService session;

		INavigation navigation { get; set; }

		/// <summary>
		/// Cleared while a request is in flight and set again when it ends. GetData does nothing
		/// while it is false, so callers set it true before changing the date.
		/// </summary>
		private bool AllowedGetData;
		private DateTime selectedDate;
		public DateTime SelectedDate { get => selectedDate;
			// Every assignment, including the picker binding, starts OnSelectedDate on a
			// thread-pool task without awaiting it.
			set
			{
				SetProperty(ref selectedDate, value);
				Task.Run(async () =>
				{
					await OnSelectedDate(SelectedDate);
				});
			}
		}

		private DateTime maxDate;
		public DateTime MaxDate { get => maxDate; set => SetProperty(ref maxDate, value); }

		private string dateTitle;
		public string DateTitle { get => dateTitle; set => SetProperty(ref dateTitle, value); }

		private bool disableAddDate;
		public bool DisableAddDate { get => disableAddDate; set => SetProperty(ref disableAddDate, value); }



		public ICommand OpenDatePickerCommand => new Command<object>(OpenDatePicker);

		public ICommand AddDateCommand => new Command(AddDate);

		public ICommand SubtractDateCommand => new Command(SubtractDate);

		public ICommand OpenMoreInfoCommand => new Command(OpenMoreInfo);

		public ICommand OpenRouteDetailsCommand => new Command(OpenRouteDetails);

		public async void OpenRouteDetails()
        {
			// CanNavToRouteDetail is static, so it is shared by every instance, and it blocks a
			// second navigation while one runs or data is loading.
			if (Loading == false && CanNavToRouteDetail)
            {
				CanNavToRouteDetail = false;

				RouteDetailsPage.MapDatas = CalculatedMapData;
				RouteDetailsPage.EcoScores = Scores.EcoScores;

				await Shell.Current.GoToAsync("RouteDetailsPage");

				CanNavToRouteDetail = true;

				await Task.Run(async () =>
				{
					await Task.Delay(500);
					CanNavToRouteDetail = true;
				});
			}
		}

		private static bool CanOpenMoreInfo = true;
		private static bool CanNavToRouteDetail = true;

		private bool loading;
		public bool Loading { get => loading; set => SetProperty(ref loading, value); }

		private async void OpenMoreInfo()
		{
			// The static flag comes back only 500 ms after the push, so taps in that window are
			// dropped instead of stacking popups.
			if (Loading == false && CanOpenMoreInfo)
			{
				CanOpenMoreInfo = false;

				await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MoreInfoPopup(SelectedDate, Scores), true);

				await Task.Run(async () =>
				{
					await Task.Delay(500);
					CanOpenMoreInfo = true;
				});
			}
		}

		private async void AddDate()
		{
			if (!DisableAddDate)
			{
				AllowedGetData = true;

				// The setter has already started one OnSelectedDate run, so this is a second one.
				// A run that finds AllowedGetData cleared skips the request.
				SelectedDate = SelectedDate.AddDays(1);

				await Task.Run(async () =>
				{
					await OnSelectedDate(SelectedDate);
				});
			}
		}

		private void SubtractDate()
		{
			AllowedGetData = true;

			SelectedDate = SelectedDate.AddDays(-1);

			Task.Run(async () =>
			{
				await OnSelectedDate(SelectedDate);
			});
		}

		private void OpenDatePicker(object obj)
		{
			((DatePicker)obj).Focus();

			// Re-arming the flag lets the date picked in the opened picker, written through the
			// SelectedDate binding, trigger a load.
			AllowedGetData = true;
		}

		private async Task OnSelectedDate(DateTime date)
		{
			// Today disables the forward button and shows the today title; other days show their date.
			if (date == DateTime.Today)
			{
				DisableAddDate = true;
				DateTitle = Resources.Strings.today;
			}
			else
			{
				DisableAddDate = false;

				// Both formats give the abbreviated weekday and a two-digit day. iOS uses the
				// abbreviated month name and other platforms use the full one.
				if (Device.RuntimePlatform == Device.iOS)
					DateTitle = date.ToString("ddd, MMM dd");
				else
					DateTitle = date.ToString("ddd, MMMM dd");
			}

			await DorvoRix.Utils.RunIsBusyTaskAsync.Execute(async () =>
			{
				await GetData();
			});
		}

		public async Task GetData()
		{
			if (AllowedGetData)
			{
				AllowedGetData = false;
				Loading = true;

				// The request reads the selectedDate field, not the date passed to OnSelectedDate.
				var (response, scores) = await gateway.PostEcoScores(new EcoScoresRequest { Date = selectedDate });

				if (response.Success is true)
				{
					session.FirstName = scores.FirstName;
					session.LastName = scores.LastName;

					session.PersonId = scores.RelatedPerson;

					// A null TotalScore hides the view and leaves Scores, the totals and the map
					// data from the previous load in place.
					if (scores.TotalScore == null)
						Visible = false;
					else
					{
						Visible = true;
						Scores = scores;

						TotalDistance = 0;
						TotalDuration = 0;
						TotalViolations = 0;
						foreach (var ecoScore in scores.EcoScores)
						{
							// Each entry is truncated to int before it is added, so distances 1.7
							// and 2.6 sum to 3. TotalDuration is in milliseconds.
							TotalDistance += (int)ecoScore.Distance;
							TotalDuration += (int)ecoScore.DurationMillis;
							TotalViolations += ecoScore.NrViolations;
						}

						CalcMapDataItems(Scores.EcoScores);
					}
					Loading = false;
					AllowedGetData = true;
				}
				else
				{
					// The flag is restored before any popup is shown, so the retry action each
					// popup receives can run GetData again.
					Loading = false;
					AllowedGetData = true;

					if(response.Content != null)
                    {
						// A body naming IllegalAccess opens NoRelatedPerson and skips the
						// connectivity check. Otherwise no internet opens NoInternetView and
						// anything else opens NoItemsLoaded.
						if (response.Content.Contains(ReasonPhrase.IllegalAccess.ToString()))
						{
							Action action = null;
							action = new Action(async () => await GetData());
							await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NoRelatedPerson(action), true);
							return;
						}
					}

					var noInternetService = App.ServiceProvider.GetRequiredService<DorvoRix.Services.Internet.INoInternetService>();
					if (!await noInternetService.HasInternet(false))
                    {
						Action Action = null;
						Action = new Action(async () => await GetData());
						await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NoInternetView(Action), true);
					}
					else
                    {
						Action action = null;
						action = new Action(async () => await GetData());
						await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NoItemsLoaded(action), true);
					}
				}
            }
		}

        /// <summary>
        /// Splits each unit's samples into segments: a run of consecutive SPEED violations, a
        /// single g-force violation sample, or a Green run of samples not in violation. For samples
        /// G,G,S,S,G,G (S a speed violation) the segments are [0,1], [2,3] and [4]. Each unit gets
        /// its own centre and zoom, and the whole day gets one from every point.
        /// </summary>
        public void CalcMapDataItems(List<EcoScoresMo> scores)
        {
			var mapDatas = new List<UnitMapData>();

			var lstLat = new List<double>();
			var lstLon = new List<double>();

			var count = 0;

			if(scores != null)
            {
				foreach (var unit in scores)
				{
					var mapDataItem = new UnitMapData();
					var lstLatItem = new List<double>();
					var lstLonItem = new List<double>();

					mapDataItem.UnitId = unit.UnitId;
					mapDataItem.UnitName = unit.UnitName;
					mapDataItem.MapDatas = new List<MapDataItem>();
					if (unit.MapData != null)
					{
						for (int i = 0; i < unit.MapData.Count; i++)
						{
							MapDataItem item = new MapDataItem();
							item.Points = new List<Position>();

							item.TimeStamp = unit.MapData[i].Timestamp;

							var any = false;
							var speedAux = new List<double>();
							var maxSpeedAux = new List<int>();
							// Only a sample that is in violation and is not the last one starts
							// this loop. The type comes from the first entry of ViolationTypes.
							while (unit.MapData[i].InViolation && i < unit.MapData.Count - 1)
							{
								item.Green = false;

								item.Points.Add(new Position(unit.MapData[i].Lat, unit.MapData[i].Lon));
								any = true;
								lstLat.Add(unit.MapData[i].Lat);
								lstLon.Add(unit.MapData[i].Lon);
								lstLatItem.Add(unit.MapData[i].Lat);
								lstLonItem.Add(unit.MapData[i].Lon);

								if (unit.MapData[i].ViolationTypes[0] == ViolationType.SPEED)
								{
									item.ViolationType = ViolationTypeEnum.Speed;
									speedAux.Add(unit.MapData[i].Speed ?? 0);
									maxSpeedAux.Add(unit.MapData[i].MaxSpeed ?? 0);
								}

								else if (unit.MapData[i].ViolationTypes[0] == ViolationType.G_FORCE_X_MODERATE ||
									unit.MapData[i].ViolationTypes[0] == ViolationType.G_FORCE_X_SEVERE)
								{
									// A negative AccelerationX is labelled Accelerate and a
									// non-negative one Braking.
									item.ViolationType = unit.MapData[i].AccelerationX < 0 ?
										ViolationTypeEnum.Accelerate : ViolationTypeEnum.Braking;
									// A null AccelerationX fails the < 0 test, so it is labelled
									// Braking and recorded as 0. For g-force segments speedAux
									// holds acceleration readings.
									speedAux.Add(unit.MapData[i].AccelerationX ?? 0);
								}

								else if (unit.MapData[i].ViolationTypes[0] == ViolationType.G_FORCE_Y_MODERATE ||
									unit.MapData[i].ViolationTypes[0] == ViolationType.G_FORCE_Y_SEVERE)
								{
									item.ViolationType = ViolationTypeEnum.Turning;
									speedAux.Add(unit.MapData[i].AccelerationY ?? 0);
								}

								i++;
								// The run goes on only when the new sample is also in violation,
								// is not the last, and it and the previous sample are both SPEED.
								// Any other violation ends the segment after one sample.
								if (!(unit.MapData[i].InViolation && i < unit.MapData.Count - 1 &&
									unit.MapData[i - 1].ViolationTypes[0] == ViolationType.SPEED &&
									unit.MapData[i].ViolationTypes[0] == ViolationType.SPEED))
									break;
							}

							// Only when no violation segment was started, this collects samples
							// not in violation up to the next violation or the last sample.
							if (!any)
							{
								while (!unit.MapData[i].InViolation && i < unit.MapData.Count - 1)
								{
									item.Green = true;
									item.ViolationType = ViolationTypeEnum.None;

									item.Points.Add(new Position(unit.MapData[i].Lat, unit.MapData[i].Lon));
									any = true;
									lstLat.Add(unit.MapData[i].Lat);
									lstLon.Add(unit.MapData[i].Lon);
									lstLatItem.Add(unit.MapData[i].Lat);
									lstLonItem.Add(unit.MapData[i].Lon);
									i++;
								}
							}

							if (any)
							{
								if (maxSpeedAux.Count > 0)
									item.MaxSpeed = maxSpeedAux.Max();

								if (speedAux.Count > 0)
									item.Speed = speedAux.Max();

								count++;
								mapDataItem.MapDatas.Add(item);
								// i now points at the first unconsumed sample. Stepping back
								// cancels the for loop's increment, so that sample starts the next
								// segment.
								i--;
							}
						}

						// A unit whose MapData yields no points (for example a single sample)
						// keeps its place in the list, with a zero zoom.
						var latmin = lstLatItem.DefaultIfEmpty().Min();
						var latmax = lstLatItem.DefaultIfEmpty().Max();
						var lonmin = lstLonItem.DefaultIfEmpty().Min();
						var lonmax = lstLonItem.DefaultIfEmpty().Max();

						// For latitudes 10 to 12 and longitudes 4 to 6 the centre is (11, 5).
						// DistanceZoom is the distance between the corners (10, 4) and (12, 6).
						var latitude = (latmin + latmax) / 2;
						var longitude = (lonmin + lonmax) / 2;
						var radiusAux = GeoCodeCalc.CalcDistance(latmin, lonmin, latmax, lonmax);

						mapDataItem.LatZoom = latitude;
						mapDataItem.LonZoom = longitude;
						mapDataItem.DistanceZoom = radiusAux;

						mapDatas.Add(mapDataItem);
					}
				}

				// Appending the next segment's first point makes consecutive segments share an
				// endpoint, so in the example they become [0,1,2], [2,3,4] and [4]. Points[0]
				// exists because a segment is added only once it has a point.
				for (int i = 0; i < mapDatas.Count; i++)
				{
					for (int j = 0; j < mapDatas[i].MapDatas.Count - 1; j++)
					{
						mapDatas[i].MapDatas[j].Points.Add(mapDatas[i].MapDatas[j + 1].Points[0]);
					}
				}

				// With no points at all, CalculatedMapData keeps its earlier value.
				if (lstLat.Count == 0)
				{
					Loading = false;
					return;
				}

				var latMin = lstLat.Min();
				var latMax = lstLat.Max();
				var lonMin = lstLon.Min();
				var lonMax = lstLon.Max();

				var latitudeZoom = (latMin + latMax) / 2;
				var longitudeZoom = (lonMin + lonMax) / 2;
				var radius = GeoCodeCalc.CalcDistance(latMin, lonMin, latMax, lonMax);

				CalculatedMapData = new MapData
				{
					LatZoom = latitudeZoom,
					LonZoom = longitudeZoom,
					DistanceZoom = radius,
					MapDatas = mapDatas
				};
			}
			Loading = false;
        }

		private MapData calculatedMapData;
		public MapData CalculatedMapData { get => calculatedMapData; set => SetProperty(ref calculatedMapData, value); }

		private DorvoRix.BralaVo.Contracts.EcoScoresResponse scores;
		public DorvoRix.BralaVo.Contracts.EcoScoresResponse Scores { get => scores; set => SetProperty(ref scores, value); }

		private bool visible;
		public bool Visible { get => visible; set => SetProperty(ref visible, value); }

		private bool Init;

		#region Day Details

		private int totalDistance;
		public int TotalDistance { get => totalDistance; set => SetProperty(ref totalDistance, value); }

		private int totalDuration;
		public int TotalDuration { get => totalDuration; set => SetProperty(ref totalDuration, value); }

		private int totalViolations;
		public int TotalViolations { get => totalViolations; set => SetProperty(ref totalViolations, value); }

		public async void OnAppearing()
		{
			// This writes the field directly, so no change notification is raised for MaxDate.
			// Only the first appearance loads data.
			maxDate = DateTime.Today;

			if (Init == true)
			{
				await GetData();
				Init = false;
			}
		}

		public void OnDisappearing()
		{
		}
		#endregion
	}
}

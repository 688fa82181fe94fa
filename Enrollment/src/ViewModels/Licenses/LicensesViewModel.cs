/*
 * Loads license usage from the gateway each time the page appears and turns each license into a
 * donut chart in Charts, which the view binds to. A successful response replaces the whole chart
 * list. A failed one leaves the previous charts in place and shows a warning popup. Chart colours
 * come from named application resources, and the label size depends on screen density.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Enrollment.Resources;
using Microcharts;
using MvvmHelpers;
using SkiaSharp;
using DorvoRix.Interfaces;
using DorvoRix.Services.Navigation;
using DorvoRix.BralaVo;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Enrollment.ViewModels.Licenses
{
	public class LicensesViewModel : BaseViewModel, IPageAppearing
	{
		private readonly IBralaVoService gatewayService;
		private readonly INavigationService navigationService;

		public ObservableCollection<LabeledChart> Charts { get; set; }

		public LicensesViewModel(
			IBralaVoService gatewayService,
			INavigationService navigationService)
		{
			this.navigationService = navigationService;
			this.gatewayService = gatewayService;

			Title = Strings.licenses;
			this.Charts = new ObservableCollection<LabeledChart>();
		}

		/// <summary>
		/// Runs on every appearance, so the charts are refetched each time. Being async void, an
		/// exception from LoadCharts is not returned to the caller.
		/// </summary>
		public async void OnAppearing()
		{
			await this.LoadCharts();
		}

		public async void OnDisappearing()
		{
		}

		private async Task LoadCharts()
		{
			var (response, customerLicenses) = await this.gatewayService.GetLicenses();
			if (response.Success)
			{
				// Cleared only after a successful response, so the old charts stay visible until
				// new data is ready.
				this.Charts.Clear();
				foreach (var item in customerLicenses)
                {
					var blueColor = ((Color) Application.Current.Resources["SliderOnColor"]).ToHex();
					var orangeColor = ((Color) Application.Current.Resources["SliderThumbColor"]).ToHex();
					var redColor = ((Color) Application.Current.Resources["ErrorTextColor"]).ToHex();

					// Both values are clamped at zero, so only one of them can be positive. For
					// example, Max 10 and Used 7 give remaining 3 and overLimit 0, while Used 12
					// and Max 10 give remaining 0 and overLimit 2.
					var remaining = Math.Max(0, item.Max - item.Used);
					var overLimit = Math.Max(0, item.Used - item.Max);

					var charts = new List<ChartEntry>
					{
						new ChartEntry(item.Used)
						{
							Color = SKColor.Parse(blueColor),
							TextColor = SKColor.Parse(blueColor),
							ValueLabel = item.Used.ToString(),
							Label = Strings.used
						},
						new ChartEntry(remaining)
						{
							Color = SKColor.Parse(orangeColor),
							TextColor = SKColor.Parse(orangeColor),
							ValueLabel = remaining.ToString(),
							Label = Strings.remaining
						}
					};
					var overChart = new List<ChartEntry>
					{
						new ChartEntry(item.Used)
						{
							Color = SKColor.Parse(blueColor),
							TextColor = SKColor.Parse(blueColor),
							ValueLabel = item.Used.ToString(),
							Label = Strings.used
						},
						new ChartEntry(remaining)
						{
							Color = SKColor.Parse(orangeColor),
							TextColor = SKColor.Parse(orangeColor),
							ValueLabel = remaining.ToString(),
							Label = Strings.remaining
						},
						new ChartEntry(overLimit)
						{
							Color = SKColor.Parse(redColor),
							TextColor = SKColor.Parse(redColor),
							ValueLabel = overLimit.ToString(),
							Label = Strings.overLimit
						}
					};

					// High-density screens (density above 2) get the Large named size scaled by
					// 1.5. All other screens use the Default size.
					var textSize = DeviceDisplay.MainDisplayInfo.Density > 2
						? Device.GetNamedSize(NamedSize.Large, typeof(Label)) * 1.5
						: Device.GetNamedSize(NamedSize.Default, typeof(Label));

					// The third, red over-limit slice is used only when overLimit is positive.
					// Otherwise the chart has just the used and remaining slices.
					var donutChart = new DonutChart
					{
						Entries = overLimit <= 0 ? charts : overChart,
						LabelTextSize = (float)textSize,
						HoleRadius = 0.7f
					};

					// A license with nothing allocated and nothing used gets no chart, even though
					// one was built for it above.
					if (item.Used == 0 && item.Max == 0) continue;
					Charts.Add(new LabeledChart
						{Description = item.Description, Chart = donutChart});
                }
            }
			else
			{
				await MainThread.InvokeOnMainThreadAsync(async () =>
				{
					await this.navigationService.ShowPopupAsync<DialogViewModel>(
						new WarningDialogConfigModel(Strings.errorMessage,
							null, Strings.alertError, closeOnYes: true, closeDialogAfter: 2000));
				});
			}
		}
	}

	/// <summary>
	/// Pairs a license description with its chart so one list item can show both.
	/// </summary>
	public class LabeledChart
	{
		public string Description { get; set; }
		public DonutChart Chart { get; set; }

    }
}

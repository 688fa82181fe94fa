/*
 * Stores which backend environment the app should use as two boolean preferences, test and
 * acceptance, with production meaning both are false. Each mode command goes through SetMode, and
 * the cancel command closes the popup.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using MvvmHelpers;

using Rg.Plugins.Popup.Services;

using DorvoRix.Base;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace Eco.ViewModels
{
    public class EnvironmentViewModel : BaseViewModel
    {
		private static string KEY_TEST = "TESTMODE";
		private static string KEY_ACCEPTANCE = "ACCEPTANCEMODE";

		#region Properties
		private bool switched;
		public bool Switched { get => switched; set => SetProperty(ref switched, value); }
		#endregion Properties

		#region Commands

		public ICommand SetTestCommand => new Command(() =>
		{
			SetMode(KEY_TEST);
		});
		public ICommand SetAcceptanceCommand => new Command(() =>
		{
			SetMode(KEY_ACCEPTANCE);
		});
		public ICommand SetProductionCommand => new Command(() =>
		{
			SetMode(null);
		});

		public ICommand CancelCommand => new Command(async () =>
		{
			await DorvoRix.Utils.RunIsBusyTaskAsync.Execute(async () =>
			{
				await OnCancel();
			});
		});

		#endregion Commands

		#region Constructor

		public EnvironmentViewModel()
        {
		}
		#endregion Constructor

		#region Functions

		/// <summary>
		/// Both flags are written on every call, so at most one is true. With a null mode both
		/// Equals calls return false, so production clears both. Switched is raised after the flags
		/// are written.
		/// </summary>
		private void SetMode(string mode)
        {
			Preferences.Set(KEY_TEST, KEY_TEST.Equals(mode));
			Preferences.Set(KEY_ACCEPTANCE, KEY_ACCEPTANCE.Equals(mode));

			Switched = true;
        }

		private async Task OnCancel()
		{
			await PopupNavigation.Instance.PopAsync(true);
		}

		#endregion Functions

	}
}

/*
 * Lets the user switch the backend environment by writing two boolean flags to device preferences;
 * production is the state where both flags are false.
 */
using System;
using System.Windows.Input;
using MvvmHelpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Enrollment.ViewModels.Popups
{
    public class EnvironmentViewModel : BaseViewModel
    {
        public static string KEY_TEST = "TESTMODE";
        public static string KEY_ACCEPTANCE = "ACCEPTANCEMODE";

        private bool switched;

        public bool Switched
        {
            get => switched;
            set
            {
                SetProperty(ref switched, value);
            }
        }

        public ICommand SetTestCommand => new Command(() => { SetMode(KEY_TEST); });

        public ICommand SetAcceptanceCommand => new Command(() => { SetMode(KEY_ACCEPTANCE); });

        public ICommand SetProductionCommand => new Command(() => { SetMode(null); });

        public EnvironmentViewModel()
        {
        }

        /// <summary>
        /// Each call writes both keys. With KEY_TEST only the test flag is true, and with null both
        /// are false. Switched then turns true and is never reset here.
        /// </summary>
        void SetMode(string mode)
        {
            Preferences.Set(KEY_TEST, KEY_TEST.Equals(mode));
            Preferences.Set(KEY_ACCEPTANCE, KEY_ACCEPTANCE.Equals(mode));

            Switched = true;
        }
    }
}

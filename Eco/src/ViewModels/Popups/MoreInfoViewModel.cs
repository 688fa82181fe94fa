/*
 * Shows one eco score entry at a time from a score response inside a popup, with controls to step
 * forward and back through the entries. The private index unitId points into Score.EcoScores. The
 * step methods move it by one and reassign Selectedscores, which also recomputes DrivingPercent.
 * They also set AddVisible and SubVisible, so forward shows only when a later entry exists and
 * back only when an earlier one does. The constructor starts at the first entry and builds
 * DateTitle once.
 */
using MvvmHelpers;
using Command = MvvmHelpers.Commands.Command;
using Rg.Plugins.Popup.Services;
using System;
using System.Windows.Input;
using DorvoRix.BralaVo.Contracts;
using Eco.Models;
using Xamarin.Forms;

namespace Eco.ViewModels.Popups
{
    public class MoreInfoViewModel : BaseViewModel
    {
        private int unitId;
        private DateTime date;
        public DateTime Date { get => date; set { SetProperty(ref date, value); } }
        private EcoScoresMo selectedscores;
        /// <summary>
        /// The ?? operator binds looser than -, so the subtraction happens first and only a null
        /// result falls back to 0.
        /// </summary>
        public EcoScoresMo Selectedscores { get => selectedscores; set { SetProperty(ref selectedscores, value); DrivingPercent = 100 - value.IdlingTimePercent ?? 0; } }
        private EcoScoresResponse score;
        public EcoScoresResponse Score { get => score; set { SetProperty(ref score, value); } }
        private int drivingPercent;
        public int DrivingPercent { get => drivingPercent; set { SetProperty(ref drivingPercent, value); } }
        private bool subVisible;
        public bool SubVisible { get => subVisible; set { SetProperty(ref subVisible, value); } }
        private bool addVisible;
        public bool AddVisible { get => addVisible; set { SetProperty(ref addVisible, value); } }
        private string dateTitle;
        public string DateTitle { get => dateTitle; set { SetProperty(ref dateTitle, value); } }

        public MoreInfoViewModel(DateTime date, EcoScoresResponse scores)
        {
            unitId = 0;
            Date = date;
            Score = scores;
            // Score.EcoScores must be non-empty, or this indexing throws. Selecting an entry sets
            // the driving share, the complement of idling: 35 percent idling gives 65, no value 0.
            Selectedscores = Score.EcoScores[unitId];
            // With a single entry neither step control shows; otherwise only forward shows, since
            // the index starts at 0.
            if (Score.EcoScores.Count == 1)
            {
                AddVisible = false;
                SubVisible = false;
            }
            else
            {
                AddVisible = true;
                SubVisible = false;
            }

            // DateTime equality includes the time of day, so the resource text is used only when
            // date is today at midnight.
            if (Date == DateTime.Today)
            {
                DateTitle = Resources.Strings.dateText;
            }
            else
            {
                // iOS gets the abbreviated month name (MMM) and other platforms the full name
                // (MMMM); both follow the current culture.
                if (Device.RuntimePlatform == "iOS")
                {
                    DateTitle = date.ToString("ddd, MMM dd");
                }
                else
                {
                    DateTitle = date.ToString("ddd, MMMM dd");
                }
            }
        }

        #region Commands

        /// <summary>
        /// Each read of this property creates a new Command instance.
        /// </summary>
        public ICommand ClosePopupCommand => new Command(closePopup);

        public ICommand AddUnitIdCommand => new Command(AddUnitId);
        public ICommand SubUnitIdCommand => new Command(SubUnitId);

        #endregion

        #region Methods
        /// <summary>
        /// Stepping forward with three entries: from 0 to 1 both controls show, and from 1 to 2
        /// forward hides. A call made at the last entry only hides forward.
        /// </summary>
        private void AddUnitId()
        {
            if (unitId < (Score.EcoScores.Count - 1))
            {
                unitId += 1;
                Selectedscores = Score.EcoScores[unitId];
                SubVisible = true;
                if (unitId < (Score.EcoScores.Count - 1))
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
        private void SubUnitId()
        {
            // Mirror of AddUnitId: reaching index 0 hides back, and forward always shows after a
            // step because a later entry then exists.
            if (unitId > 0)
            {
                unitId -= 1;
                Selectedscores = Score.EcoScores[unitId];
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
            else
            {
                SubVisible = false;
            }
        }


        private async void closePopup()
        {
            await PopupNavigation.Instance.PopAsync();
        }
        #endregion
    }
}

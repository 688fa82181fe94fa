using System;
using DorvoRix.BralaVo.Contracts;
using MvvmHelpers;

namespace Time.Models
{
    /// <summary>
    /// One status registration as a row of a list: the status, when it started, how long it ran,
    /// its site, project and vehicle, and the state of the check-in it caused.
    /// </summary>
    public class TemplateStatusActivity : ObservableObject
    {
        public long Id { get; set; }
        public long? StatusId { get; set; }
        public long IdentificationId { get; set; }
        public long? PersonId { get; set; }
        public string StatusDescription { get; set; }
        public string StatusColor { get; set; }
        public DateTime StartTime { get; set; }
        public TimeSpan DurationDiff { get; set; }
        public string Project { get; set; }
        public string Site { get; set; }
        public long? CheckinId { get; set; }
        public bool Edited { get; set; }
        public bool Editing { get; set; }
        public bool AddEditing { get; set; }
        public long? UnitId { get; set; }
        public string UnitName { get; set; }
        public byte[] UnitAvatar { get; set; }

        private string duration;
        public string Duration
        {
            get => duration;
            set => SetProperty(ref duration, value);
        }

        private CheckinState checkinStatus;
        public CheckinState CheckinStatus
        {
            get => checkinStatus;
            set => SetProperty(ref checkinStatus, value);
        }

        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }
    }
}

/*
 * Tests a Time wall clock signed in with a time clock's commissioning code, driving its home view
 * model directly instead of the page. Badges are simulated through the phone's NFC reader with
 * `Badge`. Results are checked in three places: the clock's own flags, the session's selected
 * persons and status, and the person's current state fetched from the server gateway.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorvoRix.BralaVo.Contracts;
using Rg.Plugins.Popup.Services;
using Time.ViewModels.TimeClockSection;
using Time.Views.Popups;
using Xunit;
using static DorvoRix.Tests.Time.CommissioningTests;
using static DorvoRix.Tests.Time.PersonJobsTests;
using static DorvoRix.Tests.Time.VehicleJobsTests;
using static DorvoRix.Tests.Waits;

namespace DorvoRix.Tests.Time
{
    /// <summary>
    /// A wall time clock in Time, signed in with a time clock's commissioning code: persons hold
    /// their badge to it.
    /// </summary>
    [Collection("Time")]
    public class TimeClockJobsTests : IDisposable
    {
        private const long Dina = 1004;

        /// <summary>
        /// xUnit builds a new instance for each test, so `FreshPhone` runs before every test in the
        /// shared Time collection.
        /// </summary>
        public TimeClockJobsTests(TimeAppFixture time)
        {
            FreshPhone();
        }

        public void Dispose()
        {
            // Pops every popup without animation and blocks until done, so a popup left by one
            // test cannot answer for the next.
            PopupNavigation.Instance.PopAllAsync(false).Wait();
        }

        private static TimeClockHomeViewModel TimeClock(string code)
        {
            // A new view model is created and `OnAppearing` is called by hand, since no page is
            // bound to it.
            Continue(code, true);
            Eventually(() => Location.Contains("TimeClockHomeView"), "the time clock signs in");
            var clock = new TimeClockHomeViewModel();
            clock.OnAppearing();
            return clock;
        }

        [Fact]
        public void EasyIdBadgeStartsTheDayAtOnce()
        {
            var clock = TimeClock(EasyIdTimeClockCode);

            Badge("04A1B2C3D4E504");

            Eventually(() => clock.NfcScanSucces == NfcEnum.success, "the badge is registered at once");
            // `Item2` of the fetched tuple holds the person's current time state.
            var state = Gateway.GetTimeCurrentState(Dina).Result.Item2;
            // Only an identification from the last minute counts, so earlier runs' identifications
            // for this person cannot pass the check.
            Assert.Contains(state.LastIdentifications, i => i.IdentificationTimestamp > DateTime.Now.AddMinutes(-1));
            Assert.True(Location.Contains("TimeClockHomeView"));
        }

        [Fact]
        public void BadgeWithoutEasyIdAsksForTheStatusThenSuggestsItToTheNext()
        {
            TimeClock(TimeClockCode);
            // Ids of Anna's identifications already on the server, with a null list read as empty,
            // so the check below sees only the one this badge adds.
            var earlier = (Gateway.GetTimeCurrentState(Anna).Result.Item2.LastIdentifications ?? new List<TimeIdentificationMo>()).Select(i => i.Id).ToList();

            Badge(AnnaBadge);

            Eventually(() => Location.Contains("SetStatusView"), "the statuses open for the badge's person");
            Assert.Equal(Anna, Session.SelectedPersons.Single().PersonId);
            Details("Work").ConfirmStatusCommand.Execute(null);
            Eventually(() => Gateway.GetTimeCurrentState(Anna).Result.Item2.LastIdentifications?.Any(i => i.Status == 1 && !earlier.Contains(i.Id)) == true, "Anna's Work is posted");

            Badge(BramBadge);
            // `SingleOrDefault` throws while two persons are selected; `Eventually` reads that as
            // not settled yet rather than failing.
            Eventually(() => Session.SelectedPersons.SingleOrDefault()?.PersonId == Bram && Session.SelectedStatus?.StatusDescription == "Work", "Anna's status is suggested to Bram");
            OpenedDetails().ConfirmStatusCommand.Execute(null);
            Eventually(() => Gateway.GetTimeCurrentState(Bram).Result.Item2.LastIdentifications?.Any(i => i.Status == 1) == true, "Bram's suggested status is posted");
        }

        [Fact]
        public void UnknownBadgeCanBeRegisteredForANewPerson()
        {
            TimeClock(TimeClockCode);

            Badge("04FFFFFFFFFF01");
            Answer<RegisterBadgeView>().ConfirmCommand.Execute(null);

            Eventually(() => Location.Contains("CreatePersonView"), "a new person is created for the badge");
            // The app keeps the badge UID with its byte order reversed: 04 FF FF FF FF FF 01 is
            // stored as 01 FF FF FF FF FF 04.
            Assert.Equal("01FFFFFFFFFF04", Session.NfcValue);
        }
    }
}

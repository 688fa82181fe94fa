/*
 * Covers the PIN page's jobs and the rules the person's jobs rely on. Every test starts signed in
 * through SignIn, and Dispose closes any popups left open. PIN tests set Session.PincodePerson and
 * the page's query parameters, then press digits and accept as a user would, with Enter. Other
 * tests write rows straight through the DAOs and check what the local queries return, or build
 * status details with Details and read its flags. Results that come from commands are polled with
 * Eventually.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.ViewModels.PinCodeSection;
using Time.ViewModels.StatusSelection;
using Xamarin.Essentials;
using Xunit;
using static DorvoRix.Tests.Time.PersonJobsTests;
using static DorvoRix.Tests.Waits;

namespace DorvoRix.Tests.Time
{
    /// <summary>
    /// The PIN page's jobs and the rules the person's jobs rest on: PIN tries and blocking, the
    /// status-details rules, recent sites kept to ten, and the local queries.
    /// </summary>
    [Collection("Time")]
    public class PersonJobsRulesTests : IDisposable
    {
        public PersonJobsRulesTests(TimeAppFixture time)
        {
            // xUnit builds a new instance for each test, so each test starts signed in.
            SignIn();
        }

        public void Dispose()
        {
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(false).Wait();
        }

        /// <summary>
        /// Session.PincodePerson is set before the view model is built, then the mode is set as a
        /// query parameter would set it.
        /// </summary>
        private static PinCodeInputViewModel PinPage(PersonModel person, string mode)
        {
            Session.PincodePerson = person;
            var page = new PinCodeInputViewModel();
            page.QPPageMode = mode;
            return page;
        }

        /// <summary>
        /// Presses one digit at a time, then accepts.
        /// </summary>
        private static void Enter(PinCodeInputViewModel page, string pin)
        {
            foreach (char digit in pin)
            {
                page.AddNumberCommand.Execute(digit.ToString());
            }
            page.AcceptPinCommand.Execute(null);
        }

        /// <summary>
        /// SHA-256 of the PIN's UTF-8 bytes as 64 lowercase hex characters: the form QPPinToCheck
        /// takes for the PIN to confirm.
        /// </summary>
        private static string Hash(string pin)
        {
            return string.Concat(SHA256.HashData(Encoding.UTF8.GetBytes(pin)).Select(b => b.ToString("x2")));
        }

        [Fact]
        public void ThreeWrongPinsBlockThenTheRightOneAddsTheMember()
        {
            // Bram's PIN is 2345; the three PINs entered below are all wrong.
            var page = PinPage(new PersonModel { PersonId = Bram, Name = "Bram Janssens", PinCode = "2345" }, "AUTHORIZE");

            Enter(page, "1111");
            Enter(page, "2222");
            // After two wrong PINs the page shows the error but is not yet blocked.
            Assert.True(page.WrongPin && !page.Blocked);
            Enter(page, "3333");
            // The third wrong PIN blocks the page and stores BlockedTimer in Preferences.
            Assert.True(page.Blocked);
            Assert.True(Preferences.ContainsKey("BlockedTimer"));

            // Removing the timer lifts the block, so a new page accepts the right PIN.
            Preferences.Remove("BlockedTimer");
            var again = PinPage(new PersonModel { PersonId = Bram, Name = "Bram Janssens", PinCode = "2345" }, "AUTHORIZE");
            Enter(again, "2345");
            Eventually(() => Session.TeamMembers.Any(m => m.PersonId == Bram), "the right PIN adds Bram");
        }

        [Fact]
        public void ConfirmedPinCreatesThePerson()
        {
            // Confirm step of creating a person: the hash of the PIN chosen on the first step is
            // passed in, and entering the same PIN completes it.
            var page = PinPage(new PersonModel { FirstName = "Zoe", LastName = "Nieuw", Name = "Zoe Nieuw" }, "CONFIRM");
            page.QPFlowMode = "CREATE";
            page.QPPinToCheck = Hash("1357");

            Enter(page, "1357");

            Eventually(() => Session.TeamMembers.Any(m => m.Name == "Zoe Nieuw" && m.PersonId != null), "Zoe is created and added");
            long id = Session.TeamMembers.First(m => m.Name == "Zoe Nieuw").PersonId.Value;
            // Item2 of the gateway's result holds the person, whose PIN is now the confirmed 1357.
            Assert.Equal("1357", Gateway.GetPerson(id).Result.Item2.Pincode);
        }

        [Fact]
        public void PinMismatchAsksAgainAndKeepsTheBadge()
        {
            Session.PincodePerson = new PersonModel { FirstName = "Nina", LastName = "Badge", Name = "Nina Badge" };
            Session.NfcValue = "01FFFFFFFFFF04";
            // Opened through a Shell route, so the page is built from query parameters and can
            // change mode in place. QPNfc=True ties the badge in NfcValue to the new person.
            Xamarin.Forms.Shell.Current.GoToAsync($"PinCodeInputView?QPPageMode=CONFIRM&QPFlowMode=CREATE&QPNfc=True&QPPinToCheck={Hash("1357")}").Wait();

            // 2468 does not match the hash of 1357, so the page returns to CREATE with WrongPin
            // set and still keeps the badge.
            Enter(Page(), "2468");
            Eventually(() => Page().QPPageMode == "CREATE" && Page().WrongPin, "the PIN is asked again");
            Assert.True(Page().Nfc);
            Enter(Page(), "1357");
            Eventually(() => Page().QPPageMode == "CONFIRM", "the PIN is confirmed");
            // Entering 1357 again on the CONFIRM step matches and creates Nina.
            Enter(Page(), "1357");

            Eventually(() => Session.TeamMembers.Any(m => m.Name == "Nina Badge" && m.PersonId != null), "Nina is created and added");
            // Scanning the badge finds the person just created, so the badge was saved with her.
            var scan = Gateway.PostPersonsScan(new DorvoRix.BralaVo.Contracts.EntityScanRequest { Identifier = "01FFFFFFFFFF04", ScanType = DorvoRix.BralaVo.Contracts.AssetInfoScanType.NFC }).Result;
            Assert.Equal(Session.TeamMembers.First(m => m.Name == "Nina Badge").PersonId, scan.Item2.Id);
        }

        /// <summary>
        /// Read afresh on each call, because the current page can change between steps.
        /// </summary>
        private static PinCodeInputViewModel Page() => (PinCodeInputViewModel)Xamarin.Forms.Shell.Current.CurrentPage.BindingContext;

        [Fact]
        public void SkippingThePinCreatesThePersonWithoutOne()
        {
            var page = PinPage(new PersonModel { FirstName = "Yves", LastName = "Zonder", Name = "Yves Zonder" }, "CREATE");

            // Skipping creates and adds the person with no PIN, as the null Pincode below shows.
            page.SkipPinCommand.Execute(null);

            Eventually(() => Session.TeamMembers.Any(m => m.Name == "Yves Zonder" && m.PersonId != null), "Yves is created and added");
            Assert.Null(Gateway.GetPerson(Session.TeamMembers.First(m => m.Name == "Yves Zonder").PersonId.Value).Result.Item2.Pincode);
        }

        [Fact]
        public void StatusDetailsFollowTheStatusAndThePerson()
        {
            // Only the signed-in user is selected.
            Session.User.IsSelected = true;
            var drive = Details("Drive");
            // Drive offers mobility options and lets the user drive, with no remark or site.
            Assert.True(drive.ShowMobilityOptions && drive.CanBeDriver);
            Assert.False(drive.EnableRemark || drive.ShowSite);

            // Passenger never allows driving.
            Assert.False(Details("Passenger").CanBeDriver);

            var siteWork = Details("Site work (check-in)");
            // Site work (check-in) takes a remark and a site; WrittenRemark stays false.
            Assert.True(siteWork.EnableRemark && siteWork.ShowSite && !siteWork.WrittenRemark);

            Session.User.IsSelected = false;
            Session.SelectedPersons.Add(new PersonModel { PersonId = Chris, Name = "Chris Maes" });
            // With the user unselected and another person selected, Drive no longer allows
            // driving.
            Assert.False(Details("Drive").CanBeDriver);
        }

        [Fact]
        public void RecentSitesAreKeptToTen()
        {
            var dao = new RecentSitesDao();
            // Ten old sites, ids 100 to 109, created 10 days ago down to 1 day ago, so 100 is the
            // oldest.
            for (int i = 0; i < 10; i++)
            {
                dao.Insert(new SiteModel { SiteId = 100 + i, SiteDescription = $"Old {i}", CreateTime = DateTime.Now.AddDays(-10 + i), LoginId = dao.GetLoginId() }).Wait();
            }
            Session.User.IsSelected = true;
            var details = Details("Work");
            details.SelectedSite = new TemplateSite { Id = 3, Description = "Site Brussels North", LastSelected = DateTime.Now };

            // Confirming Work with site 3 records it as a recent site.
            details.ConfirmStatusCommand.Execute(null);

            Eventually(() => dao.SelectRecent(false).Result.Any(s => s.SiteId == 3), "the site is kept as recent");
            var recent = dao.SelectRecent(false).Result;
            // Eleven sites reduced to ten: site 3 is in and the oldest, 100, is gone.
            Assert.Equal(10, recent.Count);
            Assert.DoesNotContain(recent, s => s.SiteId == 100);
        }

        [Fact]
        public void LocalQueriesKeepToThePersonTheLoginAndTheLastThirtyDays()
        {
            var dao = new TimeIdentificationDao();
            long? login = dao.GetLoginId();
            // Only rows 2 and 3 fit person, login and the last 30 days. Row 1 is 31 days old, row
            // 4 is Bram's and row 5 belongs to another login.
            dao.InsertAll(new[]
            {
                new TimeIdentificationsModel { IdentificationId = 1, PersonId = Anna, LoginId = login, StatusDescription = "Old", IdentificationTimestamp = DateTime.Now.AddDays(-31) },
                new TimeIdentificationsModel { IdentificationId = 2, PersonId = Anna, LoginId = login, StatusDescription = "Newest", IdentificationTimestamp = DateTime.Now.AddMinutes(-1) },
                new TimeIdentificationsModel { IdentificationId = 3, PersonId = Anna, LoginId = login, StatusDescription = "Earlier", IdentificationTimestamp = DateTime.Now.AddHours(-2) },
                new TimeIdentificationsModel { IdentificationId = 4, PersonId = Bram, LoginId = login, StatusDescription = "Bram's", IdentificationTimestamp = DateTime.Now },
                new TimeIdentificationsModel { IdentificationId = 5, PersonId = Anna, LoginId = login + 1, StatusDescription = "Other login", IdentificationTimestamp = DateTime.Now }
            }.ToList()).Wait();

            Assert.Equal("Newest", dao.SelectCurrentIdentification(Anna).Result.StatusDescription);
            // Newest first: row 2 (1 minute ago) before row 3 (2 hours ago).
            Assert.Equal(new long[] { 2, 3 }, dao.SelectIdentifications(Anna).Result.Select(i => i.IdentificationId));

            var sites = new RecentSitesDao();
            sites.Insert(new SiteModel { SiteId = 1, SiteDescription = "Ended", Stop = DateTime.Now.AddDays(-1), CreateTime = DateTime.Now, LoginId = login }).Wait();
            sites.Insert(new SiteModel { SiteId = 2, SiteDescription = "Open", CreateTime = DateTime.Now.AddMinutes(-5), LoginId = login }).Wait();
            // Called without an argument, the query gives only the site with no Stop; with false
            // it gives both.
            Assert.Equal(new long[] { 2 }, sites.SelectRecent().Result.Select(s => s.SiteId));
            Assert.Equal(2, sites.SelectRecent(false).Result.Count);
        }
    }
}

/*
 * Enrollment tests drive view models through Steps and check the outcome with the gateway's own
 * calls, polling with Waits.Eventually. They cover linking a scanned QR code to consumable 503,
 * unlinking it for a chosen reason through a retry popup, storing a tracker's battery type, and
 * drawing a donut chart for each licence. The constructor signs in before every test and Dispose
 * closes any popups afterwards. Tests that link FreeCode unlink it in a finally block, so the next
 * test finds the code free. The shared "Enrollment" collection makes xUnit run these tests one
 * after another rather than in parallel.
 */
using System;
using System.Linq;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Enums;
using DorvoRix.ViewModels.PopUps;
using Enrollment.Models;
using Enrollment.ViewModels.DetailsAsset;
using Enrollment.ViewModels.DetailsConsumable;
using Enrollment.ViewModels.Licenses;
using Enrollment.ViewModels.Popups;
using Enrollment.ViewModels.TagDetail;
using Xunit;

namespace DorvoRix.Tests.Enrollment
{
    /// <summary>
    /// Linking and unlinking tags, a tracker's battery and the licences.
    /// </summary>
    [Collection("Enrollment")]
    public class TagJobsTests : IDisposable
    {
        /// <summary>
        /// The QR code that the tests link and unlink. Every test that links it unlinks it again in
        /// finally, so a test may assume it starts unlinked.
        /// </summary>
        private const string FreeCode = "QR-NEW-709";

        public TagJobsTests(EnrollmentAppFixture enrollment)
        {
            Steps.SignedInAtDepotBoom(enrollment);
        }

        public void Dispose() => Steps.ClosePopups();

        /// <summary>
        /// Blocks on the gateway call and keeps Item2 of the result tuple, the tag info response
        /// for the code.
        /// </summary>
        private static TagInfoResponse TagInfo(string code) =>
            Steps.Gateway.PostTagInfo(new TagInfoRequest { Code = code, ScanType = AssetInfoScanType.QR }).Result.Item2;

        /// <summary>
        /// Unlinks FreeCode from the consumable directly at the gateway, without any view model. It
        /// serves both as cleanup and as a second device acting on the same tag.
        /// </summary>
        private static void FreeTheCode(long consumable) =>
            Steps.Gateway.PostTagUnlink(new TagUnlinkRequest { ScanType = AssetInfoScanType.QR, ScanValue = FreeCode, TargetType = LinkTargetType.CONSUMABLE, TargetId = consumable, UnlinkReason = "OTHER" }).Wait();

        /// <summary>
        /// Links FreeCode to the consumable directly at the gateway and waits for the call to
        /// finish.
        /// </summary>
        private static void LinkTheCode(long consumable) =>
            Steps.Gateway.PostTagLink(new TagLinkRequest { ScanType = AssetInfoScanType.QR, ScanValue = FreeCode, TargetType = LinkTargetType.CONSUMABLE, TargetId = consumable }).Wait();

        [Fact]
        public void ScannedCodeTagIsLinkedToTheConsumable()
        {
            var detection = Steps.Open<TagDetectionViewModel>(Steps.Gateway.GetConsumableById(503).Result.Item2);
            try
            {
                // The detection screen was opened with consumable 503, so the scanned code is
                // linked to that consumable.
                detection.HardwareScan(FreeCode);

                Waits.Eventually(() => Steps.Shown is DetailsConsumableInfoViewModel, "the linked consumable's details open");
                Assert.Equal(503, TagInfo(FreeCode).Consumable.Id);
            }
            finally
            {
                FreeTheCode(503);
            }
        }

        [Fact]
        public void TagIsUnlinkedForTheChosenReasonOnRetry()
        {
            // The unlink screen is given the tag's current info, so the tag has to be linked
            // before the screen opens.
            LinkTheCode(503);
            var unlink = Steps.Open<UnlinkTagViewModel>(new TagScanResult { Value = FreeCode, Source = ScanSource.QR, TagInfoResponse = TagInfo(FreeCode) });
            try
            {
                unlink.OnAppearing();
                // The reasons load after OnAppearing, so the test waits for them before picking
                // one.
                Waits.Eventually(() => unlink.UnlinkReasons?.Count > 0, "the reasons are listed");
                unlink.SelectedReason = unlink.UnlinkReasons.Single(r => r.Key == "LOST");
                // Another phone unlinks it first, so this unlink fails; then the tag is linked again.
                FreeTheCode(503);
                unlink.SaveCommand.Execute(null);
                Waits.Eventually(() => Steps.Popup<RetryTaskViewModel>() != null, "the failed unlink offers a retry");
                // Linking again before the retry gives the retried unlink something to remove. The
                // final check can then pass only if the retry really runs.
                LinkTheCode(503);

                Steps.Popup<RetryTaskViewModel>().RetryCommand.Execute(null);

                // Polls the gateway until the tag reports itself unlinked.
                Waits.Eventually(() => !TagInfo(FreeCode).Linked, "the retry unlinks the tag");
            }
            finally
            {
                FreeTheCode(503);
            }
        }

        [Fact]
        public void ChosenBatteryIsLinkedToTheTracker()
        {
            var battery = Steps.Open<SetAssetBatteryViewModel>(TagInfo("TRACK-705"));
            battery.OnAppearing();
            // Waits for more than one battery type, not just any entry, before choosing one by
            // name.
            Waits.Eventually(() => battery.BatteryList.Count > 1, "the battery types are listed");

            battery.SelectItemCommand.Execute(battery.BatteryList.Single(b => b.Name == "AA Lithium"));

            Waits.Eventually(() => TagInfo("TRACK-705").CurrentBattery == "AA Lithium", "the tracker's battery is stored");
            // Sets unit 403's battery through the gateway once the wait has succeeded. Without a
            // finally block, this step is skipped when the wait fails.
            Steps.Gateway.PostBatteryLink(new BatteryLinkRequest { UnitId = 403, BatteryName = "CR2477" }).Wait();
        }

        [Fact]
        public void EachLicenceGetsADonutOfUsedAndRemaining()
        {
            var licences = Steps.Open<LicensesViewModel>(null);

            licences.OnAppearing();

            // The expected values come from the gateway's current licence list, so the test holds
            // for whatever licences it serves.
            var served = Steps.Gateway.GetLicenses().Result.Item2;
            Waits.Eventually(() => licences.Charts.Count == served.Count, "a chart per licence");
            var first = licences.Charts[0];
            Assert.Equal(served[0].Description, first.Description);
            // The first two entries are used and remaining. For example, Used 3 with Max 10 gives
            // the values 3 and 7.
            Assert.Equal(new float[] { served[0].Used, served[0].Max - served[0].Used }, first.Chart.Entries.Take(2).Select(e => e.Value));
        }
    }
}

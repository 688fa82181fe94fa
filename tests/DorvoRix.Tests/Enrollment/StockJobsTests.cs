/*
 * Exercises creating and editing SKUs of consumables and counting stock at the current location
 * through the app's view models. Each view model is opened directly with prepared data, and every
 * outcome is checked against the server through Steps.Gateway. Each test starts signed in at Depot
 * Boom and ends with popups closed. NewSku builds the data for a new SKU from the server's copy of
 * a consumable, and StoredSku reads a SKU back by its description. Tests that store a SKU remove
 * it, and any tag link, in finally, so the same descriptions and codes work on the next run.
 */
using System;
using System.Linq;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Enums;
using DorvoRix.Models;
using DorvoRix.ViewModels.PopUps;
using Enrollment.Models;
using Enrollment.Resources;
using Enrollment.ViewModels.DetailsConsumable;
using Enrollment.ViewModels.DetailsSku;
using Enrollment.ViewModels.Shared;
using Enrollment.ViewModels.TagDetail;
using Xunit;

namespace DorvoRix.Tests.Enrollment
{
    /// <summary>
    /// SKUs of consumables and the stock count at the current location.
    /// </summary>
    [Collection("Enrollment")]
    public class StockJobsTests : IDisposable
    {
        public StockJobsTests(EnrollmentAppFixture enrollment)
        {
            Steps.SignedInAtDepotBoom(enrollment);
        }

        public void Dispose() => Steps.ClosePopups();

        /// <summary>
        /// The consumable is read from the server, so the SKU's Id and name match it. It is wrapped
        /// as a consumable tag scan result, the ConsumableResult that SkuDetailsData carries along
        /// with the SKU.
        /// </summary>
        private static SkuDetailsData NewSku(long consumableId, string description, int amount)
        {
            var consumable = Steps.Gateway.GetConsumableById(consumableId).Result.Item2;
            return new SkuDetailsData
            {
                PageFlow = PageFlow.ADD,
                ConsumableResult = new TagScanResult { TagInfoResponse = new TagInfoResponse { Consumable = consumable, LinkedItemType = LinkType.CONSUMABLE } },
                Sku = new DetailsSkuModel { Consumable = consumable.Id, ConsumableName = consumable.Description, Description = description, Amount = amount }
            };
        }

        /// <summary>
        /// Gives null when no SKU has the description. Descriptions are unique per consumable, as
        /// ServersSkuValidationErrorsAreShown shows, so Single does not meet two matches.
        /// </summary>
        private static StockKeepingUnitMo StoredSku(long consumableId, string description) =>
            Steps.Gateway.GetConsumableById(consumableId).Result.Item2.StockKeepingUnits.SingleOrDefault(s => s.Description == description);

        [Fact]
        public void NewSkuTakesTheScannedCodeAndIsStored()
        {
            var details = Steps.Open<DetailsSkuViewModel>(NewSku(503, "Bag of 50", 50));
            // OnAppearing is called by hand, because that lets the page take hardware scans. The
            // finally block pairs it with OnDisappearing.
            details.OnAppearing();
            try
            {
                // In the ADD flow, a hardware scan fills the new SKU's code.
                details.HardwareScan("SKU-TEST-50");
                Waits.Eventually(() => details.SkuDetailsData.Sku.Code == "SKU-TEST-50", "the scanned code fills the SKU's code");

                details.SaveSkuCommand.Execute(null);

                Waits.Eventually(() => StoredSku(503, "Bag of 50")?.Code == "SKU-TEST-50", "the SKU is stored with its code");
                Steps.Dismiss();
                Waits.Eventually(() => Steps.Shown is DetailsConsumableInfoViewModel shown && shown.ScanResult.TagInfoResponse.Consumable.StockKeepingUnits.Any(s => s.Description == "Bag of 50"), "the consumable's details list it");
            }
            finally
            {
                details.OnDisappearing();
                // Deletes the SKU only if the save reached the server.
                if (StoredSku(503, "Bag of 50") is StockKeepingUnitMo sku)
                {
                    Steps.Gateway.DeleteSkuById(sku.Id).Wait();
                }
            }
        }

        [Fact]
        public void ServersSkuValidationErrorsAreShown()
        {
            // "Box of 100" is already a description of consumable 501, so saving is refused with
            // the description-not-unique message.
            var create = Steps.Open<DetailsSkuViewModel>(NewSku(501, "Box of 100", 10));
            create.SaveSkuCommand.Execute(null);
            Waits.Eventually(() => Steps.Popup<DialogViewModel>()?.Config.Body == Strings.descriptionNotUnique, "a description the consumable has is refused");
            Steps.ClosePopups();

            var sku = StoredSku(501, "Box of 500");
            // An edit of the stored "Box of 500" that gives it code SKU-601, which another SKU
            // already has. The server must refuse it and keep SKU-602.
            var edit = Steps.Open<DetailsSkuViewModel>(new SkuDetailsData
            {
                PageFlow = PageFlow.EDIT,
                ConsumableResult = NewSku(501, null, 0).ConsumableResult,
                Sku = new DetailsSkuModel { Id = sku.Id, Consumable = 501, Description = sku.Description, Amount = sku.Amount, Code = "SKU-601" }
            });
            edit.EditSkuCommand.Execute(null);

            Waits.Eventually(() => Steps.Popup<DialogViewModel>()?.Config.Body == Strings.qrCodeNotUnique, "a code another SKU has is refused");
            Assert.Equal("SKU-602", StoredSku(501, "Box of 500").Code);
        }

        [Fact]
        public void ScannedConsumableGetsASkuWithTheTagsCode()
        {
            // QR-NEW-709 is an unlinked code, so LinkSkuViewModel waits for a consumable's tag to
            // link it to.
            var tag = new TagScanResult { Value = "QR-NEW-709", Source = ScanSource.QR, TagInfoResponse = Steps.Gateway.PostTagInfo(new TagInfoRequest { Code = "QR-NEW-709", ScanType = AssetInfoScanType.QR }).Result.Item2 };
            var link = Steps.Open<LinkSkuViewModel>(tag);
            link.OnAppearing();
            try
            {
                // Scanning QR-TAG-702 opens a new SKU for consumable 501, with the first tag's
                // code already filled in.
                link.HardwareScan("QR-TAG-702");
                Waits.Eventually(() => Steps.Shown is DetailsSkuViewModel, "the scanned consumable's new SKU opens");
                var details = (DetailsSkuViewModel)Steps.Shown;
                Assert.Equal("QR-NEW-709", details.SkuDetailsData.Sku.Code);
                details.SkuDetailsData.Sku.Description = "Tagged bag";
                details.SkuDetailsData.Sku.Amount = 20;

                details.SaveSkuCommand.Execute(null);

                Waits.Eventually(() => StoredSku(501, "Tagged bag")?.Code == "QR-NEW-709", "the SKU is stored with the tag's code");
            }
            finally
            {
                link.OnDisappearing();
                if (StoredSku(501, "Tagged bag") is StockKeepingUnitMo sku)
                {
                    // The tag is unlinked from the SKU before the SKU is deleted.
                    Steps.Gateway.PostTagUnlink(new TagUnlinkRequest { ScanType = AssetInfoScanType.QR, ScanValue = "QR-NEW-709", TargetType = LinkTargetType.SKU, TargetId = sku.Id, UnlinkReason = "OTHER" }).Wait();
                    Steps.Gateway.DeleteSkuById(sku.Id).Wait();
                }
            }
        }

        [Fact]
        public void CountedAndBatchScannedStockIsSaved()
        {
            var stock = Steps.Open<SetConsumablesAtLocationViewModel>(Steps.Gateway.GetConsumableById(502).Result.Item2);
            // One "Pair" is added, and then a "Pack of 10 pairs" is batch scanned. 11 is the count
            // expected back on this page.
            stock.AddCommand.Execute(stock.SkuUnitMos.Single(s => s.Description == "Pair"));

            stock.ScanCommand.Execute(null);
            Waits.Eventually(() => Steps.Shown is BatchScanningViewModel, "batch scanning opens");
            var batch = (BatchScanningViewModel)Steps.Shown;
            batch.HandleScan(new ScanResult { Value = "SKU-604", Source = ScanSource.QR });
            Waits.Eventually(() => batch.LastScanned == "Pack of 10 pairs", "the scanned SKU is reported back");
            batch.EndCommand.Execute(null);
            Waits.Eventually(() => Steps.Shown == stock, "the count is back");
            Assert.Equal(11, stock.NewValue);

            stock.SaveCommand.Execute(null);

            // Saving must store 11 as consumable 502's stock at the current location.
            Waits.Eventually(() => Steps.Gateway.GetConsumableById(502).Result.Item2.NrInStockCurrentLocation == 11, "the new stock is stored at Depot Boom");
        }
    }
}

/*
 * Lists of changes gathered together for upload: damage creations and fixes, event executions,
 * transfer creations and confirmations, attachments with content, inventories and asset status
 * requests, each typed by its matching request class.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class OfflineDataUpload
    {
        public List<DamageCreateRequest> Damages { get; set; }
        public List<ExecutionSaveMo> EventExecutions { get; set; }
        public List<DamageFixRequest> FixedDamages { get; set; }
        public List<TransferConfirmRequest> TransferConfirms { get; set; }
        public List<TransferCreateRequest> Transfers { get; set; }
        public List<AttachmentWithContentMo> Attachments { get; set; }
        public List<InventorySaveMo> Inventories { get; set; }
        public List<AssetSetStatusRequest> SetStatusRequests { get; set; }
    }
}

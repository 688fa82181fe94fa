using System;
using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Leave OverrideInTransferState null unless several in-transfer states exist at the target.
    /// </summary>
    public class TransferSendRequest
    {
        /// <summary>
        /// Identifier of the intransferstate that needs to be overridden in case multiple intransferstates are available
        /// at the target location for the identification of the target transferobject.
        /// </summary>
        public Nullable<long> OverrideInTransferState { get; set; }
    }
}

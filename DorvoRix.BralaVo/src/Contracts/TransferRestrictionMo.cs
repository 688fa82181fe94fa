using System;
using System.Collections.Generic;
using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Id is nullable, unlike CustomerId and AssetGroupId, which read as 0 when omitted. The group
    /// lists are null, not empty, when the response leaves them out.
    /// </summary>
    public class TransferRestrictionMo
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public Nullable<long> Id { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Customer Id
        /// </summary>
        public long CustomerId { get; set; }

        /// <summary>
        /// Asset group Id
        /// </summary>
        public long AssetGroupId { get; set; }

        /// <summary>
        /// List with Cost Location Group identifiers.
        /// </summary>
        public List<long> CostLocationGroups { get; set; }

        /// <summary>
        /// List with Stock Location Group identifiers.
        /// </summary>
        public List<long> StockLocationGroups { get; set; }
    }
}

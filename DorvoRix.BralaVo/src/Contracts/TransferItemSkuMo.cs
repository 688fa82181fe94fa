using System;
using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Amount is nullable but SkuAmount is not, so a missing SkuAmount reads as 0 and would cap the
    /// transferable amount at zero.
    /// </summary>
    public class TransferItemSkuMo
    {
        /// <summary>
        /// Id of the sku.
        /// </summary>
        public Nullable<long> SkuId { get; set; }

        /// <summary>
        /// Sku name.
        /// </summary>
        public string SkuName { get; set; }

        /// <summary>
        /// Amount to be transfered.
        /// </summary>
        public Nullable<int> Amount { get; set; }

        /// <summary>
        /// Amount of skus available at the source location plus the amount of skus in the transfer send
        /// in case the transfer is already sent. Use this parameter to limit the amount to transfer.
        /// </summary>
        public int SkuAmount { get; set; }

        /// <summary>
        /// sku code
        /// </summary>
        public string Code { get; set; }
    }
}

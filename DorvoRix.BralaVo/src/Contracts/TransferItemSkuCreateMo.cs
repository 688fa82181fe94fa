/*
 * Request data pairing an optional sku id with an optional amount to create.
 */
using System;
using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
  public class TransferItemSkuCreateMo {
    public Nullable<long> SkuId { get; set; }
    public Nullable<int> Amount { get; set; }
  }
}

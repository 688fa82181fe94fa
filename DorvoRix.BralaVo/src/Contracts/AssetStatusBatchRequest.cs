/*
 * Batch form of the status request: one status id with a list of asset ids and a list of scans.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class AssetStatusBatchRequest
    {
        public long StatusId { get; set; }
        public List<long> AssetIds { get; set; }
        public List<AssetScan> Scans { get; set; }
    }
}

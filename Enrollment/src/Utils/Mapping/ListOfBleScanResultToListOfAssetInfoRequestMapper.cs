/*
 * Converts each BLE scan result into an asset info request through the injected Mapper, treating
 * every item as a ScanResult so that the ScanResult mapping applies.
 */
using System.Collections.Generic;
using Enrollment.Models;
using DorvoRix.Models;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Utils.Mapping
{
    public class ListOfBleScanResultToListOfAssetInfoRequestMapper : IMapper<List<BleScanResult>, List<AssetInfoRequest>>
    {
        private readonly Mapper mapper;

        public ListOfBleScanResultToListOfAssetInfoRequestMapper(Mapper mapper)
        {
            this.mapper = mapper;
        }

        public List<AssetInfoRequest> Map(List<BleScanResult> from, List<AssetInfoRequest> to = null)
        {
            if (to == null)
            {
                to = new List<AssetInfoRequest>();
            }

            // Results are appended in input order after any items already in a passed-in list; a
            // null source list throws.
            foreach (var bleScanResult in from)
            {
                to.Add(mapper.MapThis<ScanResult>(bleScanResult).To<AssetInfoRequest>());
                
            }

            return to;
        }
    }
}

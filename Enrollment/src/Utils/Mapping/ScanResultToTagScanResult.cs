/*
 * Copies a scan's value and source into a TagScanResult, filling the given target or a new one if
 * none is passed.
 */
using ScanResult = DorvoRix.Models.ScanResult;
using TagScanResult = Enrollment.Models.TagScanResult;

namespace Enrollment.Utils.Mapping
{
	public class ScanResultToTagScanResult : IMapper<ScanResult, TagScanResult>
	{
		public TagScanResult Map(ScanResult from, TagScanResult to = null)
		{
			if (to == null)
			{
				to = new TagScanResult();
			}

			to.Value = from.Value;
			to.Source = from.Source;

			return to;
		}
	}
}

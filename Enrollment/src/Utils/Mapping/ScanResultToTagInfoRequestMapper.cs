using Enrollment.Models;
using DorvoRix.Enums;
using DorvoRix.Models;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Utils.Mapping
{
	public class ScanResultToTagInfoRequestMapper : IMapper<ScanResult, TagInfoRequest>
	{
		/// <summary>
		/// Fills the given request in place, or a new one when none is passed.
		/// </summary>
		public TagInfoRequest Map(ScanResult from, TagInfoRequest to = null)
		{
			if (to == null)
			{
				to = new TagInfoRequest();
			}

			to.Code = from.Value;
			to.ScanType = ScanSourceToTagInfoScanTypeMapper(from.Source);

			return to;
		}


		/// <summary>
		/// Keyboard, webview, camera, a picked file and any unlisted source all go out as QR, the
		/// code kind the back end knows for them.
		/// </summary>
		public static AssetInfoScanType ScanSourceToTagInfoScanTypeMapper(ScanSource from)
		{
			switch (from)
			{
				case ScanSource.PhysicalKeyboard:
				case ScanSource.Webview:
					return AssetInfoScanType.QR;
				case ScanSource.Camera:
					return AssetInfoScanType.QR;
				case ScanSource.File:
					return AssetInfoScanType.QR;
				default:
					return AssetInfoScanType.QR;
			}
		}
	}
}

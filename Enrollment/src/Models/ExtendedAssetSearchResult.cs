using DorvoRix.BralaVo.Contracts;
using DorvoRix.Styles;
using Xamarin.Forms;

namespace Enrollment.Models
{
    /// <summary>
    /// A search result row with what the list shows beside the server's fields.
    /// </summary>
    public class ExtendedAssetSearchResult : AssetSearchResult
    {
        public bool IsAssetInCurrentLocation { get; set; }

        public ImageSource CurrentLocationImage => ImageHelper.Instance().Get("current-location.svg");

        public bool ContainsOverdueSchedulesOrOpenDamages => NrOverdueEvents > 0 || NrOpenDamages > 0;

        public string Message => $"{Description}: {NrOverdueEvents} overdue, {NrOpenDamages} open damage(s)";
    }
}

/*
 * Provides a titled group of status activities that a grouped list can bind to.
 */
using System.Collections.ObjectModel;

namespace Time.Models
{
    public class TimeLineListGroupHeader : ObservableCollection<TemplateStatusActivity>
    {
        public string GroupTitle
        {
            get; set;
        }
    }
}

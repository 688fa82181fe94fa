/*
 * Chooses templates the same way as RouteDataTemplateSelector, but its constructor builds all
 * three from the iOS view types. The properties are therefore filled before the first item is
 * selected, and they can still be replaced afterwards.
 */
using System;

using Xamarin.Forms;
using DorvoRix.BralaVo.Contracts;

namespace Eco.Views.Templates
{
    public class RouteDataTemplateSelectorIOS : DataTemplateSelector
    {
        public DataTemplate MovingTemplate { get; set; }
        public DataTemplate ParkedTemplate { get; set; }
        public DataTemplate IdlingTemplate { get; set; }

        public RouteDataTemplateSelectorIOS()
        {
            // A type-based DataTemplate creates a new instance of that view type for each item it
            // displays.
            this.MovingTemplate = new DataTemplate(typeof(MovingTemplateIOS));
            this.ParkedTemplate = new DataTemplate(typeof(ParkedTemplateIOS));
            this.IdlingTemplate = new DataTemplate(typeof(IdlingTemplateIOS));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The same cast rule applies: an item that is not a MomentData throws instead of
            // getting a template.
            if (((MomentData)item).Type == UnitMomentType.DRIVING)            {
                return MovingTemplate;
            }
            else if (((MomentData)item).Type == UnitMomentType.IDLING)
            {
                return IdlingTemplate;
            }
            else
            {
                // Parked is the fallback for every remaining moment type.
                return ParkedTemplate;
            }
        }
    }
}

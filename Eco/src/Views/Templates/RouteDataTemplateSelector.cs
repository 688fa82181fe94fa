/*
 * Picks the row template for each route item by casting it to MomentData and checking its Type.
 * Driving gets MovingTemplate, idling gets IdlingTemplate, and any other type gets ParkedTemplate,
 * all three assigned from outside.
 */
using System;
using Xamarin.Forms;
using DorvoRix.BralaVo.Contracts;


namespace Eco.Views.Templates
{
    public class RouteDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MovingTemplate { get; set; }
        public DataTemplate ParkedTemplate { get; set; }
        public DataTemplate IdlingTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Every item must be a MomentData: another type throws InvalidCastException, and null
            // throws NullReferenceException.
            if (((MomentData)item).Type == UnitMomentType.DRIVING)
            {
                return MovingTemplate;
            }
            else if (((MomentData)item).Type == UnitMomentType.IDLING)
            {
                return IdlingTemplate;
            }
            else
            {
                // Any Type other than DRIVING or IDLING ends up here.
                return ParkedTemplate;
            }
        }
    }
}

using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Models
{
    /// <summary>
    /// What the manual code search is opened for, and the asset or consumable a code may be linked to.
    /// </summary>
    public class LinkEntityConfig
    {
        public SearchBehaviour Behaviour { get; set; }

        public UnitMo Asset { get; set; }

        public ConsumableMo Consumable { get; set; }
    }
}

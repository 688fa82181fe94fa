using System.Collections.Generic;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Models
{
    /// <summary>
    /// The type (category) a new asset or consumable is created in, with its custom fields and the
    /// tag link to make after creating it.
    /// </summary>
    public class EntityType
    {
        public long? Id { get; set; }

        public string Description { get; set; }

        public List<CustomFieldMo> CustomFields { get; set; }

        public LinkType LinkType { get; set; }

        public TagLinkRequest TagLinkRequest { get; set; }

        public override bool Equals(object obj)
        {
            return obj is EntityType other && Id == other.Id && LinkType == other.LinkType && Description == other.Description;
        }

        public override int GetHashCode()
        {
            return (Id, LinkType, Description).GetHashCode();
        }
    }
}

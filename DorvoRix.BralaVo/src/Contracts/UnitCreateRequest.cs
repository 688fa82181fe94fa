using DorvoRix.BralaVo.Contracts;
using System.Collections.Generic;
using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Create Asset/Person request
    /// </summary>
    public class UnitCreateRequest
    {
        /// <summary>
        /// Name of the unit.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Category of the unit.
        /// </summary>
        public UnitCategory Category { get; set; } = UnitCategory.ASSET;

        /// <summary>
        /// The three alternate contact fields are optional plain strings with no checks in this
        /// model, and null leaves them unset. Category above defaults to ASSET, so creating a
        /// person needs Category set explicitly.
        /// </summary>
        public string AlternateContact { get; set; }
        /// <summary>
        /// Alternate email as free text; no format check happens in this model.
        /// </summary>
        public string AlternateEmail { get; set; }
        /// <summary>
        /// Alternate telephone as free text, so any formatting is sent unchanged.
        /// </summary>
        public string AlternateTelephone { get; set; }

        /// <summary>
        /// EntityTypeId
        /// </summary>
        public long? EntityType { get; set; }

        /// <summary>
        /// The code of an asset or person can be unique or non unique depending on the settings of the entity type.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// CustomFields
        /// </summary>
        public List<CustomFieldSaveMo> CustomFields { get; set; }

        /// <summary>
        /// AvatarSmall
        /// If you want to create your own preview image and attach this image to the asset/person, 
        /// then this property should be set to the file key of the uploaded preview image. 
        /// Set this property to null if you want the service to create a preview for you.
        /// </summary>
        public long? AvatarSmall { get; set; }

        /// <summary>
        /// AvatarMedium
        /// If you want to create your own preview image and attach this image to the asset/person, 
        /// then this property should be set to the file key of the uploaded preview image. 
        /// Set this property to null if you want the service to create a preview for you.
        /// </summary>
        public long? AvatarMedium { get; set; }

        /// <summary>
        /// AvatarLarge
        /// If you want to create your own preview image and attach this image to the asset/person, 
        /// then this property should be set to the file key of the uploaded preview image. 
        /// Set this property to null if you want the service to create a preview for you.
        /// </summary>
        public long? AvatarLarge { get; set; }
    }
}

using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    //<summary>
    //  Asset management configuration relevant for the inventory of equipment
    //</summary>
    public class InventoryConfigMo
    {
        //<summary>
        // The default asset status for assets that are missing during an inventory
        //</summary>
        public long? DefaultInventoryNotFoundStatus { get; set; }

        //<summary>
        // Are agents allowed to update the status of assets if they are found?
        //</summary>
        public bool AllowInventoryNotFoundStatusOverride { get; set; }

        //<summary>
        // All available statuses for units
        //</summary>
        public List<UnitStatusMo> Statuses { get; set; }
    }
}

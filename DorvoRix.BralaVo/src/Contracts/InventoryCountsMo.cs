using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Summary of a past inventory; Guid is created locally. NrFound, NrMissing and NrUnexpected
    /// count assets, for example 3 found, 1 missing and 0 unexpected.
    /// </summary>
    public class InventoryCountsMo
    {
        //<summary>
        // Locally created unique id
        //</summary>
        public string Guid { get; set; }

        //<summary>
        // Effective time of the inventory
        //</summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime TimeIndicator { get; set; }

        //<summary>
        // Comment specified by the user
        //</summary>
        public string Comment { get; set; }

        //<summary>
        // Amount of found assets
        //</summary>
        public int NrFound { get; set; }

        //<summary>
        // Amount of not found assets
        //</summary>
        public int NrMissing { get; set; }

        //<summary>
        // Amount of unexpected assets
        //</summary>
        public int NrUnexpected { get; set; }
    }
}

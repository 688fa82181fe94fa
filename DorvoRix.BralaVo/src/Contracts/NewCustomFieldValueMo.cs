using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    //<summary>
    // Mo representing a new custom field's existing values
    //</summary>
    public class NewCustomFieldValueMo
    {
        //<summary>
        // The field's existing value elements
        //</summary>
        public string Label { get; set; }

        //<summary>
        // The field's existing value translations
        //</summary>
        public Dictionary<string, string> Translations { get; set; }
    }
}

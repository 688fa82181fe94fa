using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Write-side checklist value; only the field matching InputType is expected to be set, the
    /// others stay null. These are public fields, not properties.
    /// </summary>
    public class ExecutionChecklistItemMo
    {
        //<summary>
        // Id of the checklist item
        //</summary>
        public long ChecklistItemId;

        //<summary>
        // The value if input type is Boolean
        //</summary>
        public bool? BooleanValue;

        //<summary>
        // The value if input type is Defined Input or String
        //</summary>
        public string StringValue;

        //<summary>
        // The value if input type is Numeric
        //</summary>
        public double? NumericValue;

        //<summary>
        // The value if input type is Select
        //</summary>
        public string SelectValue;

        //<summary>
        // The value if input type is Date
        //</summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime? DateValue;

        //<summary>
        // The value if input type is Entity
        //</summary>
        public long? EntityId;

        //<summary>
        // Type of input
        //</summary>
        public ChecklistInputType InputType;

        //<summary>
        // Only for executions: When setting a checklist item to the value of the next execution, but there wasn't a previous execution
        //</summary>
        public bool UseDefaultValue;
    }
}

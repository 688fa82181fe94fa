/*
 * Checklist item name and its value as a string, tagged with its input type.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class ExecutionChecklistItemDataMo
    {
        public string ChecklistItemName { get; set; }
        public string Value { get; set; }
        public ChecklistInputType InputType { get; set; }
    }
}

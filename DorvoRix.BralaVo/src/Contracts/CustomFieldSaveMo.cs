/*
 * Definition id and string value to store for one custom field.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class CustomFieldSaveMo
    {
        public long CustomFieldDefinitionId { get; set; }
        public string Value { get; set; }
    }
}

/*
 * Option label and translated label, the same shape as ChecklistSelectItemMo.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class CustomFieldSelectItemMo
    {
        public string Label { get; set; }
        public string TranslatedLabel { get; set; }
    }
}

/*
 * A selectable option with its raw label and translated label.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class ChecklistSelectItemMo
    {
        public string Label { get; set; }
        public string TranslatedLabel { get; set; }
    }
}

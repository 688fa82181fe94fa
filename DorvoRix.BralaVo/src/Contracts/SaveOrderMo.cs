/*
 * Carries only a picker comment for saving an order.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class SaveOrderMo
    {
        public string PickerComment { get; set; }
    }
}

/*
 * Declares a settable IsValid flag that objects use to expose their validation state.
 */
namespace DorvoRix.Validations.Base
{
    public interface IValidity
    {
        bool IsValid { get; set; }
    }
}

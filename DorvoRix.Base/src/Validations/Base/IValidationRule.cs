/*
 * Declares a rule whose Check tests a value of type T and which carries a settable validation
 * message.
 */
namespace DorvoRix.Validations.Base
{
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }
        bool Check(T value);
    }
}

using DorvoRix.Validations.Base;

namespace DorvoRix.Validations
{
    /// <summary>
    /// Fails for null, and for a string that is empty or only white space.
    /// </summary>
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            if (value == null)
            {
                return false;
            }

            return !(value is string text) || !string.IsNullOrWhiteSpace(text);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using DorvoRix.Validations.Base;
using MvvmHelpers;

namespace DorvoRix.Validations
{
    /// <summary>
    /// A value with the rules it must pass. Validate runs every rule and keeps the messages of
    /// the failed ones in Errors; a value without rules is valid.
    /// </summary>
    public class ValidatableObject<T> : ObservableObject, IValidity
    {
        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        List<string> errors = new List<string>();
        public List<string> Errors
        {
            get => errors;
            set => SetProperty(ref errors, value);
        }

        T value;
        public T Value
        {
            get => value;
            set => SetProperty(ref this.value, value);
        }

        bool isValid = true;
        public bool IsValid
        {
            get => isValid;
            set => SetProperty(ref isValid, value);
        }

        public bool Validate()
        {
            Errors = Validations.Where(rule => !rule.Check(Value)).Select(rule => rule.ValidationMessage).ToList();
            IsValid = !Errors.Any();

            return IsValid;
        }
    }
}

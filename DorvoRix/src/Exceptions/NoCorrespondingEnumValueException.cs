using System;

namespace DorvoRix.Exceptions
{
    /// <summary>
    /// Thrown when a value has no member in the enum it is mapped to.
    /// </summary>
    public class NoCorrespondingEnumValueException : Exception
    {
        public string EnumName { get; }

        public object Value { get; }

        public NoCorrespondingEnumValueException(string enumName, object value)
            : base($"No value of {enumName} corresponds to '{value}'.")
        {
            EnumName = enumName;
            Value = value;
        }
    }
}

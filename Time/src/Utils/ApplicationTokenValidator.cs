/*
 * Formats and checks numeric tokens whose last ten digits are eight digits followed by a two-digit
 * check value. AddHyphens inserts separators for display, Trim strips them again, and IsValid
 * verifies the check value.
 */
using System;
using System.Linq;

namespace Time.Utils
{
    public static class ApplicationTokenValidator
    {
        private static readonly string HYPHEN = "-";

        public static string AddHyphens(string token)
        {
            if (!token.Contains(HYPHEN))
            {
                // Example: "991234567803" becomes "99-1234567803", then "99-1234-567803", then
                // "99-1234-5678-03". Each position is counted from the end of the current string.
                if (token.Length > 10) token = token.Insert(token.Length - 10, HYPHEN);
                token = token.Insert(token.Length - 6, HYPHEN);
                token = token.Insert(token.Length - 2, HYPHEN);
            }
            return token;
        }

        public static string Trim(string token)
        {
            return token.Replace(HYPHEN, "");
        }

        public static Boolean IsValid(string token)
        {
            if (token.All(char.IsDigit))
            {
                if (token == null || string.IsNullOrEmpty(token))
                {
                    return false;
                }
                long number, checkdigits, mod;
                try
                {
                    long.TryParse(token, out number);

                    // A token shorter than ten digits makes Remove throw, and the catch turns that
                    // into false.
                    string numbers = token.Remove(0, token.Length - 10);
                    long.TryParse(numbers.Remove(0, 8), out checkdigits);

                    long.TryParse(numbers.Remove(8, 2), out mod);
                }
                catch (Exception)
                {

                    return false;
                }

                // Example: 12345678 % 97 = 3, so "1234567803" passes. A zero remainder expects
                // "97" instead.
                long remainder = mod % 97;
                if(remainder == 0)
                {
                    remainder = 97;
                }
                if (remainder == checkdigits)
                {
                    return true;
                }

            }
            return false;
        }
    }
}

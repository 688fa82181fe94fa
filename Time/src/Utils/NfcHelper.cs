/*
 * Reverses the order of two-character pairs in a string; for example, "A1B2C3" becomes "C3B2A1".
 */
namespace Time.Utils
{
    public static class NfcHelper
    {
        public static string Reverse(string value)
        {
            string result = "";
            for (int i = 0; i < value.Length; i += 2)
            {
                string temp = value.Substring(i, 2);
                result = temp + result;
            }
            return result;
        }
    }
}

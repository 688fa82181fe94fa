/*
 * Returns the current culture's two-letter language code when it is en, fr, fi or nl, and en
 * otherwise; a German culture, giving de, yields en.
 */
using System.Collections.Generic;
using System.Globalization;

namespace DorvoRix.BralaVo.Utils
{
    public static class CurrentLanguageHelper
    {
        private static readonly List<string> availableLanguages = new List<string>() { "en", "fr", "fi", "nl" };

        public static string GetCurrentLanguage()
        {
            var current = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            if (availableLanguages.Contains(current))
                return current;

            return "en";
        }
    }
}

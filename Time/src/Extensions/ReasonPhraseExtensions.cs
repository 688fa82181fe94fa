/*
 * Adds a check that a string names a given ReasonPhrase member.
 */
using DorvoRix.BralaVo;

namespace Time.Extensions
{
    using System;
    public static class ReasonPhraseExtensions
    {
        public static bool Matches(this string reasonString, ReasonPhrase reasonPhrase)
        {
            // Enum.TryParse is case-sensitive here and also accepts numeric text; a null or
            // unknown string gives false.
            return Enum.TryParse<ReasonPhrase>(reasonString, out var parsedEnum) && reasonPhrase.Equals(parsedEnum);
        }
    }
}

/*
 * Tests whether a string names a given ReasonPhrase, returning false rather than throwing when it
 * parses to no member.
 */
using System;
using DorvoRix.BralaVo;

namespace Enrollment.Extensions
{
    public static class ReasonPhraseExtensions
    {
        public static bool Matches(this string reasonString, ReasonPhrase reasonPhrase)
        {
            // The TryParse overload used here is case-sensitive.
            if (!Enum.TryParse<ReasonPhrase>(reasonString, out var parsedEnum)) return false;

            return reasonPhrase.Equals(parsedEnum);
        }
    }
}

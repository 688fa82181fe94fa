/*
 * Represents the four supported file kinds as fixed instances keyed by extension text, so callers
 * compare kinds with Equals instead of strings. GetExtension maps a file name to one of them by
 * its last extension and returns null for anything else. isKnownFileExtension checks a name's
 * ending against the same four.
 */
using System;

namespace Enrollment.Models.BLE
{
    public class TagConfigFileExtension
    {

        public static readonly TagConfigFileExtension BIN = new TagConfigFileExtension(".bin");
        public static readonly TagConfigFileExtension TNS = new TagConfigFileExtension(".tns");
        public static readonly TagConfigFileExtension HEX01 = new TagConfigFileExtension(".hex01");
        public static readonly TagConfigFileExtension HEX03 = new TagConfigFileExtension(".hex03");

        private readonly string fileExtension;

        /// <summary>
        /// Private, so the four static fields are the only instances.
        /// </summary>
        private TagConfigFileExtension(string fileExtension)
        {
            this.fileExtension = fileExtension;
        }


        /// <summary>
        /// Keeps the text from the last dot when that dot is not the first character, so
        /// "fw.v2.hex01" yields ".hex01" and ".tns" is compared whole. Matching is exact and
        /// case-sensitive, so "a.BIN" gives null.
        /// </summary>
        public static TagConfigFileExtension GetExtension(string substring)
        {

            if (string.IsNullOrEmpty(substring))
            {
                return null;
            }

            if (substring.Contains("."))
            {
                var lastDot = substring.LastIndexOf('.');

                if (lastDot > 0)
                {
                    substring = substring[lastDot..];
                }
            }

            if (substring.Equals(BIN.fileExtension))
            {
                return BIN;
            }

            if (substring.Equals(TNS.fileExtension))
            {
                return TNS;
            }

            if (substring.Equals(HEX01.fileExtension))
            {
                return HEX01;
            }

            if (substring.Equals(HEX03.fileExtension))
            {
                return HEX03;
            }

            return null;
        }

        /// <summary>
        /// Checks only the name's ending, so ".bin" on its own also counts as known.
        /// </summary>
        public static bool isKnownFileExtension(string fileName)
        {
            return !string.IsNullOrEmpty(fileName) && (
                fileName.EndsWith(BIN.fileExtension) ||
                fileName.EndsWith(TNS.fileExtension) ||
                fileName.EndsWith(HEX01.fileExtension) ||
                fileName.EndsWith(HEX03.fileExtension)
                );
        }

        /// <summary>
        /// Two instances are equal when their extension text matches; an object of any other type,
        /// or null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is TagConfigFileExtension))
            {
                return false;
            }

            var extension = (TagConfigFileExtension)obj;
            return fileExtension.Equals(extension.fileExtension);
        }
    }
}

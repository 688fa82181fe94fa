/*
 * Maps file extensions to attachment kinds and back, over the same seven kinds in both directions.
 */
using System;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Extensions
{
    public static class MimeTypeExtensions
    {
        public static AttachmentMimeType ToAttachmentMimeType(this string extension)
        {
            // Upper-casing before the switch makes matching case-insensitive, so "Pdf", "pdf" and
            // ".PDF" all reach the "PDF" arm; a null input stays null and fails the empty check
            // below.
            extension = extension?.ToUpper();
            if (string.IsNullOrEmpty(extension))
                throw new Exception("Extension is empty or null");
            // Only one leading dot is removed, so "..pdf" becomes ".PDF", matches no arm and
            // throws.
            if (extension[0] == '.')
                extension = extension.Substring(1);

            return extension switch
            {
                "DOC" => AttachmentMimeType.DOC,
                "DOCX" => AttachmentMimeType.DOCX,
                "JPG" => AttachmentMimeType.JPG,
                "PDF" => AttachmentMimeType.PDF,
                "PNG" => AttachmentMimeType.PNG,
                "XLS" => AttachmentMimeType.XLS,
                "XLSX" => AttachmentMimeType.XLSX,
                _ => throw new ArgumentOutOfRangeException("Extension " + extension + " is not a known extension")
            };
        }

        /// <summary>
        /// Output is lower case, so JPG gives ".jpg", or "jpg" when prefixDot is false; passing
        /// either form back to ToAttachmentMimeType returns the same kind.
        /// </summary>
        public static string ToExtensionString(this AttachmentMimeType type, bool prefixDot = true)
        {
            var dot = prefixDot ? "." : "";
            return dot + type switch
            {
                AttachmentMimeType.JPG => "jpg",
                AttachmentMimeType.PNG => "png",
                AttachmentMimeType.PDF => "pdf",
                AttachmentMimeType.DOC => "doc",
                AttachmentMimeType.DOCX => "docx",
                AttachmentMimeType.XLS => "xls",
                AttachmentMimeType.XLSX => "xlsx",
                _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
            };
        }
    }
}

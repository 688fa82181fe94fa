/*
 * Upload payload for an attachment: raw bytes, a string id, comment, MIME type text, group text
 * and a timestamp.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class AttachmentCreateRequest
    {
        /// <summary>
        /// These are public fields, not properties, and Newtonsoft still reads and writes them by
        /// default.
        /// </summary>
        public byte[] Content;
        public String Id;
        public String Comment;
        public String MimeType;
        public string Group;
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp;
    }
}

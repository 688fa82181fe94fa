/*
 * Attachment metadata without content: string id, comment, timestamp and a typed MIME value.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class AttachmentMo
    {
        public string Id { get; set; }
        public string Comment { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// This uses the typed AttachmentMimeType, whereas AttachmentCreateRequest carries the MIME
        /// type as plain text.
        /// </summary>
        public AttachmentMimeType MimeType { get; set; }
    }
}

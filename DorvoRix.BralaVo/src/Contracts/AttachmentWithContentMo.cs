/*
 * Full attachment including its bytes. MIME type and group are typed values here rather than the
 * strings used in AttachmentCreateRequest.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class AttachmentWithContentMo
    {
        public byte[] Content { get; set; }
        public string Id { get; set; }
        public string Comment { get; set; }
        public AttachmentMimeType MimeType { get; set; }
        public AttachmentGroup Group { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }
    }
}

/*
 * Identifies a version of a named application with a nullable id and number. Unlike the other
 * dates, ReleaseDate has no custom converter.
 */
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class ApplicationVersion
    {
        public string Application { get; set; }
        public long? Id { get; set; }
        public long? Version { get; set; }
        public DateTime ReleaseDate { get; set; }
    }
}

/*
 * Stores a site available to a login, with its description, an optional distance and a Start/Stop
 * validity window.
 */
using System;
using SQLite;

namespace Time.Database.Tables
{
    public class SiteModel
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        [Indexed]
        public long? LoginId { get; set; }
        public long SiteId { get; set; }
        public string SiteDescription { get; set; }
        /// <summary>
        /// Nullable, so a site without a known distance keeps null instead of zero.
        /// </summary>
        public int? Distance { get; set; }
        public DateTime CreateTime { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? Stop { get; set; }
    }
}

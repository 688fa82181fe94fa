/*
 * Stores a team member seen by a login, with cached status details, avatar bytes and an optional
 * Start/Stop validity window.
 */
using System;
using SQLite;

namespace Time.Database.Tables
{
    public class TeamMemberModel
    {
        [PrimaryKey, AutoIncrement]
        public long? Id { get; set; }
        [Indexed]
        public long? LoginId { get; set; }
        /// <summary>
        /// Indexed alongside LoginId so lookups by person within a login can use an index.
        /// </summary>
        [Indexed]
        public long PersonId { get; set; }
        public string Name { get; set; }
        public long? StatusId { get; set; }
        public string StatusDescription { get; set; }
        public string StatusColor { get; set; }
        public DateTime? StatusStartTime { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? Stop { get; set; }
        public byte[] AvatarByteArr { get; set; }
        public bool NeverDriver { get; set; }
    }
}

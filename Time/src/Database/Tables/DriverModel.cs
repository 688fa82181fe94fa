/*
 * Stores one driver of a unit for a given login, with cached status details, avatar bytes and an
 * optional validity window.
 */
using System;
using SQLite;

namespace Time.Database.Tables
{
    public class DriverModel
    {
        /// <summary>
        /// Null until the row is inserted, when SQLite assigns the auto-increment value.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long? Id { get; set; }
        [Indexed]
        public long? LoginId { get; set; }
        public long PersonId { get; set; }
        public string Name { get; set; }
        public long UnitId { get; set; }
        public bool IsDriver { get; set; }
        public long? StatusId { get; set; }
        public string StatusDescription { get; set; }
        public string StatusColor { get; set; }
        public DateTime? StatusStartTime { get; set; }
        public DateTime TimeAdded { get; set; }
        /// <summary>
        /// Start and Stop bound when the driver applies; DriverDao filters on them through
        /// ValidateDate, and a null side is unbounded.
        /// </summary>
        public DateTime? Start { get; set; }
        public DateTime? Stop { get; set; }
        public byte[] AvatarByteArr { get; set; }
        public bool NeverDriver { get; set; }
    }
}

/*
 * Stores a project code available to a login, with an optional distance and a Start/Stop validity
 * window.
 */
using System;
using SQLite;

namespace Time.Database.Tables
{
    public class ProjectCodeModel
    {
        [PrimaryKey, AutoIncrement]
        public long? Id { get; set; }
        [Indexed]
        public long? LoginId { get; set; }
        public long ProjectCodeId { get; set; }
        public string Code { get; set; }
        public int? Distance { get; set; }
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// Null Start or Stop leaves that side of the window open, matching how
        /// BaseDao.ValidateDate treats them.
        /// </summary>
        public DateTime? Start { get; set; }
        public DateTime? Stop { get; set; }
    }
}

/*
 * Stores a login record with its related person and unit, their names and avatars, and per-login
 * display preferences such as the app view and theme.
 */
using System;
using SQLite;
using Time.Models;

namespace Time.Database.Tables
{
    public class LoginModel
    {
        /// <summary>
        /// Unlike most tables here the key is int?, null until insert assigns it.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public string Value { get; set; }
        public long? UserId { get; set; }
        public LoginValueType ValueType { get; set; }
        public long? RelatedPerson { get; set; }
        public string RelatedPersonName { get; set; } = null;
        public bool NeverDriver { get; set; }
        public byte[] RelatedPersonAvatarByteArr { get; set; }
        public long? RelatedUnit { get; set; }
        public string RelatedUnitName { get; set; } = null;
        public string RelatedUnitCategory { get; set; } = null;
        public DateTime? RelatedUnitTimeStamp { get; set; }
        public byte[] RelatedUnitAvatarByteArr { get; set; }
        public TimeAppView AppView { get; set; }
        /// <summary>
        /// Starts false, so a newly created record does not count as signed in until this is set.
        /// </summary>
        public bool LoggedIn { get; set; } = false;
        /// <summary>
        /// Nullable, so no stored choice stays distinct from an explicit false for theme and unit
        /// switching.
        /// </summary>
        public bool? DarkTheme { get; set; }
        public bool? SwitchUnit { get; set; }
    }
}

namespace Time
{
    /// <summary>
    /// The "Database" section of Time.appsettings.json: the local database's file name and key.
    /// </summary>
    public class DBConfig
    {
        public string Name { get; set; }
        public string Key { get; set; }
    }
}

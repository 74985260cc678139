namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Connection details of the standard, custom and IXMEBEX application (DCA) databases.
    /// </summary>
    public class SettingsManager
    {
        public string StdSourceDB_Server { get; set; }
        public string StdSourceDB_User { get; set; }
        public string StdSourceDB_Password { get; set; }
        public string StdSourceDB_Database { get; set; }

        public string CustomSourceDB_Server { get; set; }
        public string CustomSourceDB_User { get; set; }
        public string CustomSourceDB_Password { get; set; }
        public string CustomSourceDB_Database { get; set; }

        public string DCADB_Server { get; set; }
        public string DCADB_User { get; set; }
        public string DCADB_Password { get; set; }
        public string DCADB_Database { get; set; }
    }
}

using System.IO;

namespace PLM.IXMEBEX.Analyzer
{
    /// <summary>
    /// The connection details of the analysed database, kept in settings.xml in the Utility's
    /// format. They are held as the Utility's custom database, so the Utility's DBConnMgr builds
    /// the connection string from them. The password is stored as plain text.
    /// </summary>
    public class SettingsManager : PLM.IXMEBEX.Utility.SettingsManager
    {
        public string FilePath;

        public SettingsManager(string filePath)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// Takes the details as the current ones and writes them to settings.xml.
        /// </summary>
        public void WriteIntoXML(string server, string user, string password, string database)
        {
            CustomSourceDB_Server = server;
            CustomSourceDB_User = user;
            CustomSourceDB_Password = password;
            CustomSourceDB_Database = database;

            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            WriteIntoXML(FilePath);
        }
    }
}

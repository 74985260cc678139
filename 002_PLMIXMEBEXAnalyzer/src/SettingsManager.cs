using System.IO;
using System.Text;
using System.Xml.Linq;

namespace PLM.IXMEBEX.Analyzer
{
    /// <summary>
    /// The connection details of the analysed database, kept in settings.xml. They are held as the
    /// Utility's custom database, so the Utility's DBConnMgr builds the connection string from them.
    /// The password is stored as plain text.
    /// </summary>
    public class SettingsManager : PLM.IXMEBEX.Utility.SettingsManager
    {
        public string FilePath;

        public SettingsManager(string filePath)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// Writes the details to settings.xml and takes them as the current ones.
        /// </summary>
        public void WriteIntoXML(string server, string user, string password, string database)
        {
            XElement ownerElem = new XElement("Settings");
            ownerElem.SetAttributeValue("Server", server);
            ownerElem.SetAttributeValue("User", user);
            ownerElem.SetAttributeValue("Password", password);
            ownerElem.SetAttributeValue("Database", database);

            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            StreamWriter sw = new StreamWriter(FilePath, false, Encoding.Unicode);
            ownerElem.Save(sw, SaveOptions.None);
            sw.Close();
            sw = null;

            CustomSourceDB_Server = server;
            CustomSourceDB_User = user;
            CustomSourceDB_Password = password;
            CustomSourceDB_Database = database;
        }

        /// <summary>
        /// Reads the details saved by WriteIntoXML; without the file they stay unset.
        /// </summary>
        public void ReadFromXML()
        {
            if (!File.Exists(FilePath))
            {
                return;
            }
            XElement ownerElem = XDocument.Load(FilePath).Root;
            CustomSourceDB_Server = (string)ownerElem.Attribute("Server");
            CustomSourceDB_User = (string)ownerElem.Attribute("User");
            CustomSourceDB_Password = (string)ownerElem.Attribute("Password");
            CustomSourceDB_Database = (string)ownerElem.Attribute("Database");
        }
    }
}

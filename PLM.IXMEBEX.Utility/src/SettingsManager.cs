/*
 * Holds the server, user, password and database name of three databases and saves them to, or
 * loads them from, one XML file. WriteIntoXML builds a Settings root with one child element per
 * database, each given Server, User, Password and Database attributes through DatabaseElement, and
 * writes it as UTF-16. ReadFromXML walks the same names back through ReadValue. The element and
 * attribute names on both sides must match, or the values read back as null.
 */
using System.IO;
using System.Text;
using System.Xml.Linq;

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

        /// <summary>
        /// Reads the details that WriteIntoXML saved. Without the file the details stay as they
        /// are.
        /// </summary>
        public void ReadFromXML(string filePath)
        {
            // A missing file is not an error: the call returns and every property keeps the value
            // it had, which is null on a new instance.
            if (!File.Exists(filePath))
            {
                return;
            }
            // A file that exists but is not well-formed XML makes XDocument.Load throw, and the
            // exception reaches the caller.
            XElement rootElement = XDocument.Load(filePath).Root;

            // All twelve properties are assigned, so an element or attribute absent from the file
            // sets its property to null even if it held a value. A file with only a CustomSourceDB
            // element leaves the StdSourceDB and DCADB properties null.
            StdSourceDB_Server = ReadValue(rootElement, "StdSourceDB", "Server");
            StdSourceDB_User = ReadValue(rootElement, "StdSourceDB", "User");
            StdSourceDB_Password = ReadValue(rootElement, "StdSourceDB", "Password");
            StdSourceDB_Database = ReadValue(rootElement, "StdSourceDB", "Database");

            CustomSourceDB_Server = ReadValue(rootElement, "CustomSourceDB", "Server");
            CustomSourceDB_User = ReadValue(rootElement, "CustomSourceDB", "User");
            CustomSourceDB_Password = ReadValue(rootElement, "CustomSourceDB", "Password");
            CustomSourceDB_Database = ReadValue(rootElement, "CustomSourceDB", "Database");

            DCADB_Server = ReadValue(rootElement, "DCADB", "Server");
            DCADB_User = ReadValue(rootElement, "DCADB", "User");
            DCADB_Password = ReadValue(rootElement, "DCADB", "Password");
            DCADB_Database = ReadValue(rootElement, "DCADB", "Database");
        }

        /// <summary>
        /// Saves the details of the three databases, one element each; the password is kept as
        /// plain text.
        /// </summary>
        public void WriteIntoXML(string filePath)
        {
            XElement rootElement = new XElement("Settings");
            rootElement.Add(DatabaseElement("StdSourceDB", StdSourceDB_Server, StdSourceDB_User, StdSourceDB_Password, StdSourceDB_Database));
            rootElement.Add(DatabaseElement("CustomSourceDB", CustomSourceDB_Server, CustomSourceDB_User, CustomSourceDB_Password, CustomSourceDB_Database));
            rootElement.Add(DatabaseElement("DCADB", DCADB_Server, DCADB_User, DCADB_Password, DCADB_Database));

            // Passing false overwrites an existing file. The UTF-16 writer puts a byte order mark
            // first, which XDocument.Load detects when reading.
            StreamWriter sw = new StreamWriter(filePath, false, Encoding.Unicode);
            rootElement.Save(sw, SaveOptions.None);
            sw.Close();
            sw = null;
        }

        private static XElement DatabaseElement(string name, string server, string user, string password, string database)
        {
            XElement databaseElement = new XElement(name);
            // SetAttributeValue with a null value adds no attribute, so a null property is not
            // written and reads back as null. An empty string is written and reads back as an
            // empty string.
            databaseElement.SetAttributeValue("Server", server);
            databaseElement.SetAttributeValue("User", user);
            databaseElement.SetAttributeValue("Password", password);
            databaseElement.SetAttributeValue("Database", database);
            return databaseElement;
        }

        private static string ReadValue(XElement rootElement, string elementName, string attributeName)
        {
            XElement databaseElement = rootElement.Element(elementName);
            // A missing element and a missing attribute both give null, so a partial file loads
            // without an exception.
            if (databaseElement == null || databaseElement.Attribute(attributeName) == null)
            {
                return null;
            }
            return databaseElement.Attribute(attributeName).Value;
        }
    }
}

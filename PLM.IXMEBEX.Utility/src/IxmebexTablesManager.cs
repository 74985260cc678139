/*
 * Reads five profile tables from the IXMEBEX application database, turns each row into a typed
 * item in a bindable collection and writes each table to its own XML file. ExportFromDB is the
 * single entry point. It runs every query first, then refills the collections, then writes the
 * files, so a failed read stops before either of the later steps. The DBConnMgr given to the
 * constructor supplies the connection string and runs each query. SaveRowsAsXML turns one row list
 * into one file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows;
using System.Xml.Linq;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Holds the migration profile of the IXMEBEX application database: its LN tables, table maps,
    /// table and field map rules and libraries.
    /// </summary>
    public class IxmebexTablesManager
    {
        /// <summary>
        /// Supplies the IXMEBEX_App connection string and runs each QueryDB call inside
        /// ExportFromDB's transaction.
        /// </summary>
        private DBConnMgr _dbConnMgr;

        /// <summary>
        /// Only ExportFromDB fills these, clearing each one and adding items in its query's ORDER
        /// BY order. Items are stored as object, so readers cast them back to IxmebexLnTable,
        /// IxmebexTableMap and so on.
        /// </summary>
        public ObservableCollection<object> IxmebexLnTableColl = new ObservableCollection<object>();
        public ObservableCollection<object> IxmebexTableMapColl = new ObservableCollection<object>();
        public ObservableCollection<object> IxmebexTableMapRuleColl = new ObservableCollection<object>();
        public ObservableCollection<object> IxmebexFieldMapRuleColl = new ObservableCollection<object>();
        public ObservableCollection<object> IxmebexLibraryColl = new ObservableCollection<object>();

        public IxmebexTablesManager(DBConnMgr dbConnMgr)
        {
            _dbConnMgr = dbConnMgr;
        }

        /// <summary>
        /// Reads the profile tables of the IXMEBEX application database in one read-committed
        /// transaction, refills the collections and writes each table to directory + table name +
        /// ".xml" (UTF-16), one Row element per row with every column as an attribute. On a query
        /// error the message is shown and nothing changes.
        /// </summary>
        public void ExportFromDB(string directory)
        {
            // These stay null until the queries run. The code after the try reaches them only once
            // all five queries have returned, because the catch returns.
            List<DbRow> lnTableRows = null;
            List<DbRow> tableMapRows = null;
            List<DbRow> tableMapRuleRows = null;
            List<DbRow> fieldMapRuleRows = null;
            List<DbRow> libraryRows = null;

            // The connection is created outside the try so that the finally can close it on every
            // path, including the early return from the catch.
            SqlConnection conn = new SqlConnection(_dbConnMgr.GetConnectionString(DmDatabaseType.IXMEBEX_App));
            try
            {
                conn.Open();
                // All five reads share one read-committed transaction on the same connection, and
                // each query is passed both of them.
                SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                // The ORDER BY clauses fix the order of both the collection items and the Row
                // elements in the files. For example, field map rules are sorted by LN_TABLE and
                // then LN_FIELD.
                lnTableRows = _dbConnMgr.QueryDB(conn, tran, "SELECT * FROM IXMEBEX_LN_TABLE ORDER BY LN_TABLE");
                tableMapRows = _dbConnMgr.QueryDB(conn, tran, "SELECT * FROM IXMEBEX_TABLE_MAP ORDER BY LN_TABLE");
                tableMapRuleRows = _dbConnMgr.QueryDB(conn, tran, "SELECT * FROM IXMEBEX_TABLE_MAP_RULE ORDER BY LN_TABLE, ICOD");
                fieldMapRuleRows = _dbConnMgr.QueryDB(conn, tran, "SELECT * FROM IXMEBEX_FIELD_MAP_RULE ORDER BY LN_TABLE, LN_FIELD");
                libraryRows = _dbConnMgr.QueryDB(conn, tran, "SELECT * FROM IXMEBEX_LIBRARY ORDER BY LIBRARY");
                tran.Commit();
            }
            catch (Exception ex)
            {
                // Returning here keeps the collections' previous items and writes no files; the
                // finally still closes the connection before the method leaves.
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                conn.Close();
            }

            // Each collection is cleared and refilled rather than replaced, so anything already
            // bound to the same instance sees the new items.
            IxmebexLnTableColl.Clear();
            foreach (DbRow row in lnTableRows)
            {
                IxmebexLnTableColl.Add(new IxmebexLnTable { Table = row.GetValue("LN_TABLE") });
            }

            IxmebexTableMapColl.Clear();
            foreach (DbRow row in tableMapRows)
            {
                IxmebexTableMapColl.Add(new IxmebexTableMap
                {
                    LnTable = row.GetValue("LN_TABLE"),
                    Prtx = row.GetValue("PRTX"),
                    Variables = row.GetValue("VARIABLES"),
                    SourceTables = row.GetValue("SOURCE_TABLES")
                });
            }

            IxmebexTableMapRuleColl.Clear();
            foreach (DbRow row in tableMapRuleRows)
            {
                IxmebexTableMapRuleColl.Add(new IxmebexTableMapRule
                {
                    LnTable = row.GetValue("LN_TABLE"),
                    Icod = row.GetValue("ICOD"),
                    Query = row.GetValue("QUERY")
                });
            }

            IxmebexFieldMapRuleColl.Clear();
            foreach (DbRow row in fieldMapRuleRows)
            {
                IxmebexFieldMapRuleColl.Add(new IxmebexFieldMapRule
                {
                    LnTable = row.GetValue("LN_TABLE"),
                    LnField = row.GetValue("LN_FIELD"),
                    Rule = row.GetValue("RULE")
                });
            }

            IxmebexLibraryColl.Clear();
            foreach (DbRow row in libraryRows)
            {
                IxmebexLibraryColl.Add(new IxmebexLibrary
                {
                    Name = row.GetValue("LIBRARY"),
                    Functions = row.GetValue("FUNCTIONS")
                });
            }

            // Files are written only after every collection has been refilled. Each call replaces
            // the file of the same name in directory.
            SaveRowsAsXML(directory, "IXMEBEX_LN_TABLE", lnTableRows);
            SaveRowsAsXML(directory, "IXMEBEX_TABLE_MAP", tableMapRows);
            SaveRowsAsXML(directory, "IXMEBEX_TABLE_MAP_RULE", tableMapRuleRows);
            SaveRowsAsXML(directory, "IXMEBEX_FIELD_MAP_RULE", fieldMapRuleRows);
            SaveRowsAsXML(directory, "IXMEBEX_LIBRARY", libraryRows);
        }

        /// <summary>
        /// Builds a root element named after the table with one Row element per row, then writes it
        /// to directory + tableName + ".xml". The path is joined by plain concatenation, so
        /// directory must end with a separator: "D:\Mig\IXMEBEXXml\" gives
        /// "D:\Mig\IXMEBEXXml\IXMEBEX_LIBRARY.xml".
        /// </summary>
        private void SaveRowsAsXML(string directory, string tableName, List<DbRow> rows)
        {
            XElement rootElement = new XElement(tableName);
            foreach (DbRow row in rows)
            {
                // Each column becomes an attribute named after it. An empty row list still
                // produces a file that holds only the root element.
                XElement rowElement = new XElement("Row");
                // A NULL column is left out of the element.
                foreach (KeyValuePair<string, string> attribute in row.AttributesList)
                {
                    rowElement.SetAttributeValue(attribute.Key, attribute.Value);
                }
                rootElement.Add(rowElement);
            }
            // The false argument replaces any earlier file instead of appending to it.
            // Encoding.Unicode writes UTF-16 little-endian with a byte order mark.
            StreamWriter streamWriter = new StreamWriter(directory + tableName + ".xml", false, Encoding.Unicode);
            // SaveOptions.None keeps the indented layout, with one Row element per line.
            rootElement.Save(streamWriter, SaveOptions.None);
            // Closing flushes the writer's buffer into the file.
            streamWriter.Close();
        }
    }
}

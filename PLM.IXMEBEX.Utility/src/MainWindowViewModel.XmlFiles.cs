/*
 * Writes the view model's migration data to XML files. It reads schema and logical definitions
 * from a SQL Server database chosen by DmDatabaseType, and it serializes in-memory collections
 * such as list mappings, table mappings, components, pre-conversion operations, pre-checks and
 * tasks. Each database call opens a connection through DBConnMgr, runs its statements inside one
 * read-committed transaction, commits, and only then builds an XElement tree from the returned
 * DbRow values. Standard and custom variants share the code and differ only in the collection,
 * directory and file name they pick. Every file is overwritten as UTF-16 through a StreamWriter,
 * and results and errors are reported with MessageBox.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Linq;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Text;

using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Represents MainWindowViewModel
    /// </summary>
    public partial class MainWindowViewModel : NotifyPropertyChangedBase
    {
        #region Public Methods

        /// <summary>
        /// It exports source tables definitions from appropriate db to xml file in appropriate folder
        /// </summary>
        /// <param name="databaseType">standard or custom</param>
        public void ExportSourceTablesDefinitions(DmDatabaseType databaseType)
        {
            SqlConnection conn = null;
            // Starts as an empty list so that, if opening the connection or running the query
            // throws, the row check further down sees zero rows and no file is written.
            List<DbRow> dbResult = new List<DbRow>();

            //Get basic Fields data from source database
            conn =
                new SqlConnection(DBConnMgr.GetConnectionString(databaseType));
            try
            {
                conn.Open();
                // The read runs in one read-committed transaction that DBConnMgr.QueryDB receives
                // together with the connection, and it is committed straight after the read.
                SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                String sqlQuery = String.Empty;
                // Lists every column of the database's base tables with its data type and
                // character length. The LEFT JOIN adds ATTR_TYPE and UDTP_REFERENCE from
                // ZZ_CLASS_ATTR where a row matches on table and column name, so columns without a
                // match still appear. Tables matching GS_CACHE_OBJECTS%, GS_CACHE_LINKS% or MIG_%
                // are left out; in LIKE the underscore is itself a single-character wildcard.
                // ORDER BY TABLE_NAME is what lets the loop below group columns by watching for a
                // change of table name.
                sqlQuery = "SELECT " +
                            "   INFORMATION_SCHEMA.COLUMNS.TABLE_NAME, " +
                            "   INFORMATION_SCHEMA.COLUMNS.COLUMN_NAME, " +
                            "   INFORMATION_SCHEMA.COLUMNS.DATA_TYPE, " +
                            "   INFORMATION_SCHEMA.COLUMNS.CHARACTER_MAXIMUM_LENGTH, " +
                            "   ZZ_CLASS_ATTR.ATTR_TYPE, " +
                            "   ZZ_CLASS_ATTR.UDTP_REFERENCE " +
                            "FROM INFORMATION_SCHEMA.COLUMNS " +
                            "LEFT JOIN ZZ_CLASS_ATTR " +
                            "  ON ZZ_CLASS_ATTR.CLASS_ID = INFORMATION_SCHEMA.COLUMNS.TABLE_NAME " +
                            " AND ZZ_CLASS_ATTR.ATTR_NAME = INFORMATION_SCHEMA.COLUMNS.COLUMN_NAME" +
                            " WHERE TABLE_NAME IN" +
                            "(SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE') " +
                            "  AND TABLE_NAME NOT LIKE 'GS_CACHE_OBJECTS%' " +
                            "  AND TABLE_NAME NOT LIKE 'GS_CACHE_LINKS%' " +
                            "  AND TABLE_NAME NOT LIKE 'MIG_%' " +
                            "ORDER BY TABLE_NAME, COLUMN_NAME";
                dbResult = DBConnMgr.QueryDB(conn, tran, sqlQuery);
                tran.Commit();
                tran = null;

                // Closing here and setting conn to null tells the finally block that the
                // connection is already closed, so it only closes it when an exception skipped
                // these lines.
                conn.Close();
                conn = null;
            }
            catch (Exception ex)
            {
                // The error is shown but not rethrown, so execution continues to the row check
                // below.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            // Zero rows, from an empty result or a failed query, means no file is written and no
            // success message appears.
            if (dbResult.Count > 0)
            {
                //Generate XML file
                XElement newElem = new XElement("TABLES");
                // lastTableName holds the previous row's table so that consecutive rows of one
                // table land under the same Table element; ownerElem is that current element.
                String lastTableName = null;
                XElement ownerElem = null;
                for (int i = 0; i < dbResult.Count; i++)
                {
                    String TABLE_NAME = null;
                    String COLUMN_NAME = null;
                    String DATA_TYPE = null;
                    String CHARACTER_MAXIMUM_LENGTH = null;
                    String ATTR_TYPE = null;
                    String UDTP_REFERENCE = null;

                    TABLE_NAME = dbResult[i].GetValue("TABLE_NAME");
                    COLUMN_NAME = dbResult[i].GetValue("COLUMN_NAME");
                    DATA_TYPE = dbResult[i].GetValue("DATA_TYPE");
                    CHARACTER_MAXIMUM_LENGTH = dbResult[i].GetValue("CHARACTER_MAXIMUM_LENGTH");
                    ATTR_TYPE = dbResult[i].GetValue("ATTR_TYPE");
                    UDTP_REFERENCE = dbResult[i].GetValue("UDTP_REFERENCE");

                    // Case-insensitive comparison with the previous row's table name. A non-null
                    // first name compared with null is never equal, so the first row always opens
                    // a Table element and ownerElem is set before its first Add. Example: rows
                    // (ITEM, A), (ITEM, B), (PART, A) yield two Table elements, ITEM with columns
                    // A and B, and PART with column A.
                    if (String.Compare(TABLE_NAME, lastTableName, true) != 0)
                    {
                        ownerElem = new XElement("Table");
                        ownerElem.SetAttributeValue("Name", TABLE_NAME);
                        newElem.Add(ownerElem);
                    }

                    XElement elem = new XElement("Column");
                    elem.SetAttributeValue("Name", COLUMN_NAME);
                    elem.SetAttributeValue("DataType", DATA_TYPE);
                    // XElement.SetAttributeValue with a null value adds no attribute. So if
                    // GetValue returns null, for instance for the length of a non-character column
                    // or the joined fields of a column without a ZZ_CLASS_ATTR match, that
                    // attribute is absent rather than empty.
                    elem.SetAttributeValue("CharMaxlength", CHARACTER_MAXIMUM_LENGTH);

                    elem.SetAttributeValue("AttrType", ATTR_TYPE);
                    elem.SetAttributeValue("UdtpReference", UDTP_REFERENCE);

                    ownerElem.Add(elem);

                    lastTableName = TABLE_NAME;
                }

                String sourceAttrFile = null;

                // Standard selects the standard directory and file name, and any other
                // DmDatabaseType value falls to the custom pair. The path is plain string
                // concatenation, so the directory value must already end with a separator.
                if (databaseType == DmDatabaseType.Standard)
                {
                    sourceAttrFile = StandardInputXmlDirectory + StandardSourceTableFieldsFileName;
                }
                else
                {
                    sourceAttrFile = CustomInputXmlDirectory + CustomSourceTableFieldsFileName;
                }

                // append is false, so an existing file is replaced; Encoding.Unicode writes UTF-16
                // little-endian with a byte order mark.
                StreamWriter sw = new StreamWriter(sourceAttrFile, false, Encoding.Unicode);
                newElem.Save(sw, SaveOptions.None);
                sw.Close();
                sw = null;

                MessageBox.Show(String.Format("File generated sucessfully:\n- {0}", sourceAttrFile));
            }
        }

        /// <summary>
        /// It exports the source logical definitions from appropriate db to an xml file in appropriate folder.
        /// </summary>
        /// <param name="databaseType">standard or custom</param>
        public void ExportLogicalObjectDefAndLinkDef(DmDatabaseType databaseType)
        {
            SqlConnection conn = null;
            List<DbRow> resultObjDef = new List<DbRow>();
            List<DbRow> resultLinkDef = new List<DbRow>();
            // All three result lists are filled inside one transaction before any file is touched.
            List<DbRow> resultLogAttrDef = new List<DbRow>();

            //Get Logical Object and Link Definitions
            conn = new SqlConnection(DBConnMgr.GetConnectionString(databaseType));
            try
            {
                conn.Open();
                SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                //Logical Object Definitions
                String sqlQuery = String.Empty;
                // Object definitions with their label text. The LEFT JOIN keeps definitions that
                // have no label row for LANGUAGE '0', and for those the two label columns come
                // back without a value.
                sqlQuery = "SELECT TABLE_NAME, TITLE, LABELS.LABLE_NAME, LABELS.LABLE_VALUE " +
                            "FROM OBJECT_DEF " +
                            "LEFT JOIN LABELS " +
                                "  ON LABELS.LABLE_NAME = OBJECT_DEF.LABEL " +
                                " AND LABELS.[LANGUAGE] = '0' " +
                                "ORDER BY TABLE_NAME, TITLE";
                resultObjDef = DBConnMgr.QueryDB(conn, tran, sqlQuery);

                //Logical Link Definitions
                sqlQuery = "SELECT " +
                    " OBJ_TITLE, TITLE, TABLE_NAME, LABELS.LABLE_NAME, LABELS.LABLE_VALUE " +
                    "FROM LINK_DEF " +
                    "LEFT JOIN LABELS " +
                        "  ON LABELS.LABLE_NAME = LINK_DEF.LABEL" +
                        " AND LABELS.[LANGUAGE] = '0' " +
                        "ORDER BY TABLE_NAME, OBJ_TITLE, TITLE";
                // Link definitions are read with their OBJ_TITLE and the same label join, ordered
                // by table, object title and title.
                resultLinkDef = DBConnMgr.QueryDB(conn, tran, sqlQuery);

                //Logical Attribute Definitions
                sqlQuery = "SELECT" +
                    " OBJ_TITLE, LINK_TITLE, ATTR_NAME, ATTR_TYPE, LEGACY_ATTR, LABELS.LABLE_NAME, LABELS.LABLE_VALUE " +
                    "FROM OBJ_DEF_ATTR " +
                    "LEFT JOIN LABELS " +
                        "  ON LABELS.LABLE_NAME = OBJ_DEF_ATTR.LABEL" +
                        " AND LABELS.[LANGUAGE] = '0' " +
                        "ORDER BY OBJ_TITLE, LINK_TITLE, ATTR_NAME";
                // Attribute definitions are keyed by OBJ_TITLE and LINK_TITLE and go to a separate
                // file below, not into LOGICAL_DEFS.
                resultLogAttrDef = DBConnMgr.QueryDB(conn, tran, sqlQuery);

                // The three statements above only read, and committing ends the transaction before
                // the connection is closed.
                tran.Commit();
                tran = null;

                conn.Close();
                conn = null;

            }
            catch (Exception ex)
            {
                // After an error nothing is written, so both existing files are kept.
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            //Generate XML file
            XElement newElem = new XElement("LOGICAL_DEFS");
            // Object rows come first in LOGICAL_DEFS, followed by all link rows, each group in the
            // order set by its query's ORDER BY.
            for (int i = 0; i < resultObjDef.Count; i++)
            {
                String TABLE_NAME = null;
                String TITLE = null;
                String LABLE_NAME = null;
                String LABLE_VALUE = null;

                TABLE_NAME = resultObjDef[i].GetValue("TABLE_NAME");
                TITLE = resultObjDef[i].GetValue("TITLE");
                LABLE_NAME = resultObjDef[i].GetValue("LABLE_NAME");
                LABLE_VALUE = resultObjDef[i].GetValue("LABLE_VALUE");
                // A missing label is replaced by an empty string. Unlike null, an empty value
                // still produces the LabelName and Description attributes, so every ObjectDef and
                // LinkDef element carries both.
                if (LABLE_NAME == null)
                {
                    LABLE_NAME = "";
                }
                if (LABLE_VALUE == null)
                {
                    LABLE_VALUE = "";
                }


                // ObjectDef and LinkDef share one attribute layout, and Type tells them apart. An
                // object has an empty LinkTitle and takes ObjTitle from TITLE, while a link takes
                // ObjTitle from OBJ_TITLE and LinkTitle from TITLE.
                XElement elem = new XElement("ObjectDef");
                elem.SetAttributeValue("Type", "Object");
                elem.SetAttributeValue("Table", TABLE_NAME);
                elem.SetAttributeValue("ObjTitle", TITLE);
                elem.SetAttributeValue("LinkTitle", "");
                elem.SetAttributeValue("LabelName", LABLE_NAME);
                elem.SetAttributeValue("Description", LABLE_VALUE);

                newElem.Add(elem);
            }

            for (int i = 0; i < resultLinkDef.Count; i++)
            {
                String TABLE_NAME = null;
                String OBJ_TITLE = null;
                String TITLE = null;
                String LABLE_NAME = null;
                String LABLE_VALUE = null;

                TABLE_NAME = resultLinkDef[i].GetValue("TABLE_NAME");
                OBJ_TITLE = resultLinkDef[i].GetValue("OBJ_TITLE");
                TITLE = resultLinkDef[i].GetValue("TITLE");
                LABLE_NAME = resultLinkDef[i].GetValue("LABLE_NAME");
                LABLE_VALUE = resultLinkDef[i].GetValue("LABLE_VALUE");
                if (LABLE_NAME == null)
                {
                    LABLE_NAME = "";
                }
                if (LABLE_VALUE == null)
                {
                    LABLE_VALUE = "";
                }

                XElement elem = new XElement("LinkDef");
                elem.SetAttributeValue("Type", "Link");
                elem.SetAttributeValue("Table", TABLE_NAME);
                elem.SetAttributeValue("ObjTitle", OBJ_TITLE);
                elem.SetAttributeValue("LinkTitle", TITLE);
                elem.SetAttributeValue("LabelName", LABLE_NAME);
                elem.SetAttributeValue("Description", LABLE_VALUE);

                newElem.Add(elem);
            }

            // Despite its name, sourceAttrFile holds the logical definitions path here, and the
            // final message reports it.
            String sourceAttrFile = null;
            if (databaseType == DmDatabaseType.Standard)
            {
                sourceAttrFile = StandardInputXmlDirectory + StandardSourceLogicalDefsFileName;
            }
            else
            {
                sourceAttrFile = CustomInputXmlDirectory + CustomSourceLogicalDefsFileName;
            }

            // This file is saved before the attribute tree is built, so if the second write
            // throws, the logical definitions file has already been replaced.
            StreamWriter sw = new StreamWriter(sourceAttrFile, false, Encoding.Unicode);
            newElem.Save(sw, SaveOptions.None);
            sw.Close();
            sw = null;

            //Logical Attribute Definitions
            XElement ownerElem = new XElement("LOGICAL_ATTR_DEFS");
            // Attribute definitions get their own root and file. ObjTitle, LinkTitle, AttrType and
            // LegacyAttr are passed as read, so any that come back null are left out of the
            // element, while the two label fields default to empty.
            for (int i = 0; i < resultLogAttrDef.Count; i++)
            {
                String OBJ_TITLE = null;
                String LINK_TITLE = null;
                String ATTR_NAME = null;
                String ATTR_TYPE = null;
                String LEGACY_ATTR = null;
                String LABLE_NAME = null;
                String LABLE_VALUE = null;

                OBJ_TITLE = resultLogAttrDef[i].GetValue("OBJ_TITLE");
                LINK_TITLE = resultLogAttrDef[i].GetValue("LINK_TITLE");
                ATTR_NAME = resultLogAttrDef[i].GetValue("ATTR_NAME");
                ATTR_TYPE = resultLogAttrDef[i].GetValue("ATTR_TYPE");
                LEGACY_ATTR = resultLogAttrDef[i].GetValue("LEGACY_ATTR");
                LABLE_NAME = resultLogAttrDef[i].GetValue("LABLE_NAME");
                LABLE_VALUE = resultLogAttrDef[i].GetValue("LABLE_VALUE");
                if (LABLE_NAME == null)
                {
                    LABLE_NAME = "";
                }
                if (LABLE_VALUE == null)
                {
                    LABLE_VALUE = "";
                }

                XElement elem = new XElement("AttrDef");
                elem.SetAttributeValue("ObjTitle", OBJ_TITLE);
                elem.SetAttributeValue("LinkTitle", LINK_TITLE);
                elem.SetAttributeValue("AttrName", ATTR_NAME);
                elem.SetAttributeValue("AttrType", ATTR_TYPE);
                elem.SetAttributeValue("LegacyAttr", LEGACY_ATTR);
                elem.SetAttributeValue("LabelName", LABLE_NAME);
                elem.SetAttributeValue("Description", LABLE_VALUE);

                ownerElem.Add(elem);
            }

            // Uses the same directory choice as above, with the attribute definitions file name.
            String sourceLogAttrDefFile = null;

            if (databaseType == DmDatabaseType.Standard)
            {
                sourceLogAttrDefFile = StandardInputXmlDirectory + StandardSourceLogicalAttrDefsFileName;
            }
            else
            {
                sourceLogAttrDefFile = CustomInputXmlDirectory + CustomSourceLogicalAttrDefsFileName;
            }

            sw = new StreamWriter(sourceLogAttrDefFile, false, Encoding.Unicode);
            ownerElem.Save(sw, SaveOptions.None);
            sw.Close();
            sw = null;

            // Reached only after both files were written.
            MessageBox.Show(String.Format("Files generated sucessfully:\n- {0}\n- {1}", sourceAttrFile, sourceLogAttrDefFile));
        }

        /// <summary>
        /// It saves provided list mappings into a xml file in appropriate folder.
        /// </summary>
        /// <param name="databaseType">standard or custom</param>
        public void SaveListMapping(DmDatabaseType databaseType)
        {

            String listMappingFile = null;
            ObservableCollection<Object> listMappingColl = null;
            // The database type picks both the in-memory collection and the target file, so
            // standard and custom mappings are never mixed in one file.
            if (databaseType == DmDatabaseType.Standard)
            {
                listMappingColl = StandardListMappingColl;
                listMappingFile = StandardInputXmlDirectory + StandardListMappingFileName;
            }
            else
            {
                listMappingColl = CustomListMappingColl;
                listMappingFile = CustomInputXmlDirectory + CustomListMappingFileName;
            }

            // Validation runs before any XML is built, so a repeated pair leaves the existing file
            // untouched.
            Boolean isValid = ValidateListMappings(listMappingColl);

            if (!isValid)
            {
                MessageBox.Show("Duplicate combination of TYPE_NAME and DOMAIN not allowed.");
                return;
            }

            XElement ownerElem = new XElement("ListMappings");
            // The collection is typed as Object, and the foreach casts each item to ListMapping,
            // as ValidateListMappings already did.
            foreach (ListMapping listMapping in listMappingColl)
            {
                XElement listMappingElem = null;

                // Parent elements carry TypeName, Domain and the VBScript name and function name.
                listMappingElem = new XElement("ListMapping");
                listMappingElem.SetAttributeValue("TypeName", listMapping.TypeName);
                listMappingElem.SetAttributeValue("Domain", listMapping.Domain);
                listMappingElem.SetAttributeValue("VBScriptName", listMapping.VBScriptName);
                listMappingElem.SetAttributeValue("VBScriptFunctionName", listMapping.VBScriptFunctionName);
                ownerElem.Add(listMappingElem);

                foreach (ListValueMapping listValueMapping in listMapping.ValueMappingsList)
                {
                    XElement listValueMappingElem = null;

                    // Value mappings are nested under their parent and reuse the element name
                    // ListMapping. They differ from parents by their depth and by carrying ValueID
                    // and Constant, the latter taken from ConstantID.
                    listValueMappingElem = new XElement("ListMapping");
                    listValueMappingElem.SetAttributeValue("ValueID", listValueMapping.ValueID);
                    listValueMappingElem.SetAttributeValue("Constant", listValueMapping.ConstantID);
                    listMappingElem.Add(listValueMappingElem);
                }
            }

            StreamWriter sw = new StreamWriter(listMappingFile, false, Encoding.Unicode);
            ownerElem.Save(sw, SaveOptions.None);
            sw.Close();
            sw = null;

            MessageBox.Show(String.Format("Saved the file {0} successfully.", listMappingFile));
        }

        /// <summary>
        /// It validates list mappings
        /// </summary>
        /// <param name="ListMappingColl">provided list mappings to be validated</param>
        /// <returns>true if valid</returns>
        private Boolean ValidateListMappings(ObservableCollection<Object> ListMappingColl)
        {
            // Compares the item count with the number of distinct TypeName and Domain pairs, and
            // any difference means at least one pair repeats.
            int totalItems = ListMappingColl.Count;
            // Anonymous types compare by value, field by field, with default string equality, so
            // matching is case-sensitive. Example: (T, D1), (T, D2), (T, D1) gives 3 items but 2
            // distinct pairs, so the result is false, while (t, D1) next to (T, D1) counts as
            // distinct. An empty collection gives 0 and 0 and is valid.
            int distinctItems = ListMappingColl.Cast<ListMapping>()
                          .Select(m => new { A = m.TypeName, B = m.Domain })
                          .Distinct()
                          .ToList()
                          .Count;
            if (totalItems == distinctItems)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// It saves tables mapping into a xml file in appropriate folder.
        /// </summary>
        /// <param name="databaseType">standard or custom</param>
        public void SaveTablesMapping(DmDatabaseType databaseType)
        {
            String tablesMappingFile = null;
            ObservableCollection<Object> targetTablesColl = null;
            ObservableCollection<Object> tablesMapping = null;
            // Standard and custom each have their own target tables, mapping collection and file.
            if (databaseType == DmDatabaseType.Standard)
            {
                targetTablesColl = StandardTargetTablesColl;
                tablesMapping = StandardTablesMappingColl;
                tablesMappingFile = StandardInputXmlDirectory + StandardTablesMappingFileName;
            }
            else
            {
                targetTablesColl = CustomTargetTablesColl;
                tablesMapping = CustomTablesMappingColl;
                tablesMappingFile = CustomInputXmlDirectory + CustomTablesMappingFileName;
            }

            XElement ownerElem = new XElement("TablesMapping");

            // An empty mapping collection is seeded from the target tables, with one
            // ProvTableMapping per table and one ProvFieldMapping per field, and descriptions are
            // looked up per table and per field. The seed goes into the shared collection itself,
            // so it stays in memory after the save, and this branch does not run again while the
            // collection holds entries.
            if (tablesMapping.Count == 0)
            {
                foreach (TargetTable table in targetTablesColl)
                {
                    ProvTableMapping tableMapping = new ProvTableMapping();
                    tableMapping.TargetTableName = table.Name;
                    // Source table and field names are not set while seeding, so new entries keep
                    // whatever ProvTableMapping and ProvFieldMapping start with.
                    tableMapping.TargetTableDescription = GetTargetTableDescription(databaseType, table.Name);
                    foreach (TargetField field in table.Fields)
                    {
                        String targetFieldDesc = null;
                        targetFieldDesc = GetTargetFieldDescription(databaseType, table.Name, field.Name);

                        ProvFieldMapping fieldMapping = new ProvFieldMapping();
                        fieldMapping.TargetTableName = tableMapping.TargetTableName;
                        fieldMapping.TargetFieldName = field.Name;
                        fieldMapping.TargetFieldDescription = targetFieldDesc;
                        tableMapping.FieldsMapping.Add(fieldMapping);
                    }

                    tablesMapping.Add(tableMapping);
                }
            }

            // Every entry is written, whether seeded or edited. Table and field descriptions are
            // not part of this file; the comments export below writes the table description.
            foreach (ProvTableMapping tableMapping in tablesMapping)
            {
                XElement tableMappingElem = null;

                tableMappingElem = new XElement("TableMapping");
                tableMappingElem.SetAttributeValue("TargetTable", tableMapping.TargetTableName);
                tableMappingElem.SetAttributeValue("SoureBaseTable", tableMapping.SourceBaseTableName);
                // LINQ to XML formats non-string values itself, so a Boolean becomes lowercase
                // true or false, and a null value drops the attribute.
                tableMappingElem.SetAttributeValue("Migrated", tableMapping.Migrated);
                tableMappingElem.SetAttributeValue("Completed", tableMapping.Completed);
                tableMappingElem.SetAttributeValue("Complexity", tableMapping.Complexity);
                tableMappingElem.SetAttributeValue("Comments", tableMapping.Comments);
                ownerElem.Add(tableMappingElem);

                foreach (ProvFieldMapping fieldMapping in tableMapping.FieldsMapping)
                {
                    XElement fieldMappingElem = null;
                    fieldMappingElem = new XElement("FieldMapping");
                    fieldMappingElem.SetAttributeValue("TargetFieldName", fieldMapping.TargetFieldName);
                    fieldMappingElem.SetAttributeValue("SourceBaseFieldName", fieldMapping.SourceBaseFieldName);
                    tableMappingElem.Add(fieldMappingElem);
                }
            }


            StreamWriter sw = new StreamWriter(tablesMappingFile, false, Encoding.Unicode);
            ownerElem.Save(sw, SaveOptions.None);
            sw.Close();
            sw = null;

            MessageBox.Show(String.Format("Saved the file {0} successfully.", tablesMappingFile));
        }

        /// <summary>
        /// It exports tables and theirs comments into an appropriate xml file in appropriate folder.
        /// </summary>
        /// <param name="databaseType">standard or custom</param>
        public void ExportTablesMappingCommentsAsXML(DmDatabaseType databaseType)
        {

            String tablesMappingFile = null;
            ObservableCollection<Object> tablesMapping = null;
            // Uses the same mapping collections as SaveTablesMapping but its own comments file
            // name.
            if (databaseType == DmDatabaseType.Standard)
            {
                tablesMapping = StandardTablesMappingColl;
                tablesMappingFile = StandardInputXmlDirectory + StandardTablesMappingCommentsFileName;
            }
            else
            {
                tablesMapping = CustomTablesMappingColl;
                tablesMappingFile = CustomInputXmlDirectory + CustomTablesMappingCommentsFileName;
            }

            XElement ownerElem = new XElement("TablesMapping");
            // Writes the collection as it is, without the seeding SaveTablesMapping does, so an
            // empty collection yields an empty TablesMapping root. Each TableMapping here adds
            // TargetTableDescription and has no FieldMapping children.
            foreach (ProvTableMapping tableMapping in tablesMapping)
            {
                XElement tableMappingElem = null;

                tableMappingElem = new XElement("TableMapping");
                tableMappingElem.SetAttributeValue("TargetTable", tableMapping.TargetTableName);
                tableMappingElem.SetAttributeValue("TargetTableDescription", tableMapping.TargetTableDescription);
                tableMappingElem.SetAttributeValue("SoureBaseTable", tableMapping.SourceBaseTableName);
                tableMappingElem.SetAttributeValue("Migrated", tableMapping.Migrated);
                tableMappingElem.SetAttributeValue("Completed", tableMapping.Completed);
                tableMappingElem.SetAttributeValue("Complexity", tableMapping.Complexity);
                tableMappingElem.SetAttributeValue("Comments", tableMapping.Comments);
                ownerElem.Add(tableMappingElem);
            }

            StreamWriter sw = new StreamWriter(tablesMappingFile, false, Encoding.Unicode);
            ownerElem.Save(sw, SaveOptions.None);
            sw.Close();
            sw = null;

            MessageBox.Show(String.Format("Saved the file {0} successfully.", tablesMappingFile));
        }

        /// <summary>
        /// It generates queries that could be modified manually by user, for handling TEXT fields.
        /// </summary>
        public void GenerateTextFieldQueries()
        {
            SqlConnection conn = null;
            List<DbRow> dbResult = new List<DbRow>();

            // Always uses the custom database connection; this method takes no database type.
            conn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                conn.Open();
                SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                String sqlQuery = String.Empty;
                // Runs the stored procedure inside the transaction committed just below. Any rows
                // it returns are collected in dbResult but not used.
                sqlQuery = "EXEC MIG_CREATE_ENTRIES_IN_TEXT_FIELDS_QUERIES_Sp";
                dbResult = DBConnMgr.QueryDB(conn, tran, sqlQuery);
                tran.Commit();
                tran = null;

                conn.Close();
                conn = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            // This confirmation appears only when the procedure succeeded.
            MessageBox.Show("Queries List generated for Text Fields.");
        }

        /// <summary>
        /// It exports queries list to handle for TEXT fields into an appropriate xml file.
        /// </summary>
        public void ExportTextFieldQueries()
        {
            // The path comes from XmlDataDirectory, not from the standard or custom input
            // directories, and it is built before the query so the final message can name it.
            String textFieldQueriesFile = XmlDataDirectory + TextsFieldsQueriesFileName;

            SqlConnection conn = null;
            List<DbRow> dbResult = new List<DbRow>();

            conn =
                new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                conn.Open();
                SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                String sqlQuery = String.Empty;
                // Reads from the custom database, ordered by ID so that records appear in the file
                // in ID order.
                sqlQuery = "SELECT * FROM MIG_TEXT_FIELDS_QUERIES ORDER BY ID";
                dbResult = DBConnMgr.QueryDB(conn, tran, sqlQuery);
                tran.Commit();
                tran = null;

                conn.Close();
                conn = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            // No file is written when the table is empty. The success message below still
            // appears.
            if (dbResult.Count > 0)
            {
                XElement ownerElem = new XElement("TextFields");
                for (int i = 0; i < dbResult.Count; i++)
                {
                    String ID = null;
                    String TARGET_TABLE = null;
                    String TARGET_FIELD = null;
                    String SQL_QUERY = null;

                    ID = dbResult[i].GetValue("ID");
                    TARGET_TABLE = dbResult[i].GetValue("TARGET_TABLE");
                    TARGET_FIELD = dbResult[i].GetValue("TARGET_FIELD");
                    SQL_QUERY = dbResult[i].GetValue("SQL_QUERY");

                    // Table and field go into attributes, and the query text becomes the element's
                    // content, where LINQ to XML escapes characters such as < and &. Setting Value
                    // to null throws ArgumentNullException, so a null SQL_QUERY from GetValue
                    // would stop the method before the file is written.
                    XElement elem = new XElement("Record");
                    elem.SetAttributeValue("ID", ID);
                    elem.SetAttributeValue("Table", TARGET_TABLE);
                    elem.SetAttributeValue("Field", TARGET_FIELD);
                    elem.Value = SQL_QUERY;

                    ownerElem.Add(elem);
                }

                StreamWriter sw = new StreamWriter(textFieldQueriesFile, false, Encoding.Unicode);
                ownerElem.Save(sw, SaveOptions.None);
                sw.Close();
                sw = null;
            }

            MessageBox.Show(String.Format("Saved the file {0} successfully.", textFieldQueriesFile));
        }

        /// <summary>
        /// It generates XML file that contains the details of components and their migration status..
        /// </summary>
        public void SaveComponentsListAsXML(Boolean showMessage = true)
        {
            String componentsFile = XmlDataDirectory + ComponentsFileName;

            XElement ownerElem = new XElement("Components");
            // Items with Order 0 keep 0 and are not counted, and every other item gets the next
            // number from 1 in collection order. Example: orders 5, 0, 9, 2 become 1, 0, 2, 3. The
            // new numbers are written back to the Component objects, not only to the file.
            int lastOrder = 1;
            foreach (Component comp in ComponentsColl)
            {
                if (comp.Order != 0)
                {
                    comp.Order = lastOrder;
                    lastOrder++;
                }

                XElement compElem = null;

                compElem = new XElement("Component");
                compElem.SetAttributeValue("Order", comp.Order);
                compElem.SetAttributeValue("Type", comp.Type);
                compElem.SetAttributeValue("Name", comp.Name);
                compElem.SetAttributeValue("Description", comp.Description);
                compElem.SetAttributeValue("Status", comp.Status);
                // IgnoreComponent, Directory and Filename are stored alongside the status, and
                // Filename is taken from the FileName property.
                compElem.SetAttributeValue("IgnoreComponent", comp.IgnoreComponent);

                compElem.SetAttributeValue("Directory", comp.Directory);
                compElem.SetAttributeValue("Filename", comp.FileName);

                ownerElem.Add(compElem);
            }

            StreamWriter sw = new StreamWriter(componentsFile, false, Encoding.Unicode);
            ownerElem.Save(sw, SaveOptions.None);
            sw.Close();
            sw = null;

            // The reset methods pass false so that only their own confirmation is shown.
            if (showMessage)
            {
                MessageBox.Show(String.Format("Saved the file {0} successfully.", componentsFile));
            }
        }

        /// <summary>
        /// It generates XML file that contains the details of pre-Conversion operations with status.
        /// </summary>
        public void SavePreConversionOperationsListAsXML(Boolean showMessage = true)
        {
            String preConvOpertionsFile = XmlDataDirectory + PreConvOperationFileName;

            XElement ownerElem = new XElement("PreConvOperations");
            // Starts at 0 and increments before assigning, which numbers items from 1 in the same
            // way as the components save, and Order 0 is again kept and skipped.
            int lastOrder = 0;
            foreach (PreConvOperation item in PreConversionOperationsColl)
            {
                if (item.Order != 0)
                {
                    lastOrder++;
                    item.Order = lastOrder;
                }
                
                XElement elem = null;

                elem = new XElement("PreConvOperation");
                elem.SetAttributeValue("Order", item.Order);
                elem.SetAttributeValue("Operation", item.Operation);
                elem.SetAttributeValue("Details", item.Details);
                elem.SetAttributeValue("Status", item.Status);
                elem.SetAttributeValue("StoredProcedure", item.StoredProcedure);
               

                ownerElem.Add(elem);
            }

            StreamWriter sw = new StreamWriter(preConvOpertionsFile, false, Encoding.Unicode);
            ownerElem.Save(sw, SaveOptions.None);
            sw.Close();
            sw = null;

            if (showMessage)
            {
                MessageBox.Show(String.Format("Saved the file {0} successfully.", preConvOpertionsFile));
            }
        }

        /// <summary>
        /// It saves the list of pre-checks into an XML file in appropriate folder.
        /// </summary>
        public void SavePreChecksListAsXML(Boolean showMessage = true)
        {
            String preChecksFile = XmlDataDirectory + PreChecksFileName;

            XElement ownerElem = new XElement("PreChecks");
            // Same numbering as the pre-conversion operations: non-zero orders become 1, 2, 3 in
            // collection order, and zero stays zero.
            int lastOrder = 0;
            foreach (PreCheck item in PreChecksColl)
            {
                if (item.Order != 0)
                {
                    lastOrder++;
                    item.Order = lastOrder;
                }

                XElement elem = null;

                elem = new XElement("PreCheck");
                elem.SetAttributeValue("Order", item.Order);
                elem.SetAttributeValue("Name", item.Name);
                elem.SetAttributeValue("Details", item.Details);
                // Status is always written empty, whatever item.Status holds, while Message is
                // written from the item, so a saved pre-check list never stores a status.
                elem.SetAttributeValue("Status", "");
                elem.SetAttributeValue("Message", item.Message);
                elem.SetAttributeValue("StoredProcedure", item.StoredProcedure);

                ownerElem.Add(elem);
            }

            StreamWriter sw = new StreamWriter(preChecksFile, false, Encoding.Unicode);
            ownerElem.Save(sw, SaveOptions.None);
            sw.Close();
            sw = null;

            if (showMessage)
            {
                MessageBox.Show(String.Format("Saved the file {0} successfully.", preChecksFile));
            }
        }

        /// <summary>
        /// It resets the status of prechecks and then saves into an XML file in appropriate folder.
        /// </summary>
        public void ResetPreChecksListAndSaveAsXML()
        {
            // Clears both status and message in memory first, so the save writes the cleared
            // messages and the in-memory items match the file.
            foreach (PreCheck item in PreChecksColl)
            {
                item.Status = String.Empty;
                item.Message = String.Empty;
            }
            // Passing false suppresses the save's own message, so only the reset confirmation
            // appears; the save also renumbers Order.
            SavePreChecksListAsXML(false);
            MessageBox.Show("Reset is successful.");
        }

        /// <summary>
        /// It resets the status of components and then saves into an XML file in appropriate folder.
        /// </summary>
        public void ResetComponentsStatusAndSaveAsXML()
        {
            foreach (Component comp in ComponentsColl)
            {
                comp.Status = String.Empty;
            }
            // Saving writes the cleared statuses and renumbers Order, and the progress text is
            // cleared only after the file is written.
            SaveComponentsListAsXML(false);
            ComponentsProgressInfo = "";
            MessageBox.Show("Reset is successful.");
        }

        /// <summary>
        /// It resets the status of pre conversions operations and then saves into an XML file in appropriate folder.
        /// </summary>
        public void ResetPreConversionsStatusAndSaveAsXML()
        {
            foreach (PreConvOperation preConvItem in PreConversionOperationsColl)
            {
                preConvItem.Status = String.Empty;
            }
            // Saving persists the cleared statuses with renumbered Order before the progress text
            // is cleared.
            SavePreConversionOperationsListAsXML(false);
            PreConversionsProgressInfo = "";
            MessageBox.Show("Reset is successful.");
        }

        /// <summary>
        /// It saves the list of tasks to do into an XML file in appropriate folder.
        /// </summary>
        public void SaveTasksToDoAsXML()
        {
            String tasksToDoFile = XmlDataDirectory + TasksToDoFileName;

            XElement ownerElem = new XElement("TasksToDo");
            // Tasks are written in collection order with no renumbering, and the success message
            // always appears.
            foreach (TaskToDo item in TasksToDoColl)
            {
                XElement elem = null;

                elem = new XElement("TaskToDo");
                elem.SetAttributeValue("Topic", item.Topic);
                elem.SetAttributeValue("Status", item.Status);
                elem.SetAttributeValue("Comments", item.Comments);

                ownerElem.Add(elem);
            }

            StreamWriter sw = new StreamWriter(tasksToDoFile, false, Encoding.Unicode);
            ownerElem.Save(sw, SaveOptions.None);
            sw.Close();
            sw = null;

            MessageBox.Show(String.Format("Saved the file {0} successfully.", tasksToDoFile));
        }
        #endregion
    }
}

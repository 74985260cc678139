/*
 * Fills the analyzer's result tabs from the saved database on a background STA thread. List types
 * and table columns are compared with XML baselines, and the code also gathers record counts, text
 * data volumes, unsupported object tables, columns holding non-ASCII characters and route system
 * commands. GenerateData starts the thread. The thread opens one SqlConnection, empties every
 * result collection, and then runs each part inside its own try block, so a failed part only adds
 * a message. Results reach the bound ObservableCollections through RefillCollection. The
 * comparisons share GroupRows, CompareRows and SameName, so names match ignoring case and a null
 * name counts as empty.
 */
using Integration.Controls;
using PLM.IXMEBEX.Analyzer.DataModel;
using PLM.IXMEBEX.Analyzer.Models;
using PLM.IXMEBEX.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Linq;

namespace PLM.IXMEBEX.Analyzer
{
    public partial class MainWindowViewModel : NotifyPropertyChangedBase
    {
        #region Members

        /// <summary>
        /// These are the values of the Differs column on every detail row. The per-type and
        /// per-table counts select details by equality with these same constants.
        /// </summary>
        public const string Modified = "Modified";
        public const string NewlyAdded = "Newly Added";
        public const string Missing = "Missing";

        // The tables of the topics that the Utility converts with their own tools: masks, sync
        // rules, security rules, roles and preferences.
        public static readonly string[,] ComplexTopicTables =
        {
            { "Masks", "ZZ_MASK" }, { "Masks", "MASK_RULES" }, { "Masks", "PROJ_MASK" },
            { "Sync Rules", "SYNC_RULES" }, { "Security Rules", "SEC_RULES" },
            { "Roles", "ROLE" }, { "Roles", "ROLE_ACTIONS" }, { "Preferences", "SYS_PROPS" }
        };

        // The object tables that the Utility migrates (items, documents, folders and their files).
        public static readonly string[] PrimeTables = { "ITEM", "DOC", "FOLDER", "DATASET" };

        /// <summary>
        /// GetHighAsciiTableFields scans only the columns whose DATA_TYPE equals one of these
        /// names, ignoring case.
        /// </summary>
        public static readonly string[] CharacterDataTypes = { "char", "varchar", "nchar", "nvarchar" };

        #endregion

        #region Generate Data

        public void GenerateData()
        {
            // The thread is kept in TasksProcessingThread. The STA apartment must be set before
            // Start, because a started thread's apartment cannot change. The MessageBox calls in
            // the thread method run on this thread.
            this.TasksProcessingThread = new Thread(new ParameterizedThreadStart(T_GenerateDataUsingBackgroundThread));
            this.TasksProcessingThread.SetApartmentState(ApartmentState.STA);
            this.TasksProcessingThread.Start();
        }

        /// <summary>
        /// Fills every result tab from the saved database. A part that fails leaves its tab empty
        /// and its error in the message at the end; the other parts still run.
        /// </summary>
        private void T_GenerateDataUsingBackgroundThread(object parameter)
        {
            List<string> errors = new List<string>();
            SqlConnection sqlConnection = null;
            try
            {
                // If the connection cannot be opened, the method returns before any collection is
                // cleared, so the results of an earlier run stay on screen.
                sqlConnection = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
                sqlConnection.Open();
            }
            catch (Exception ex)
            {
                this.InformationText = "Generate Data failed: " + ex.Message;
                MessageBox.Show(ex.Message);
                return;
            }

            // The results of an earlier run go first, so a part that fails shows no stale rows.
            foreach (ObservableCollection<object> collection in new ObservableCollection<object>[] { ModifiedListTypesColl, ModifiedListTypeDetailsColl, NewlyAddedListTypesColl, MissingListTypesColl, ModifiedTablesColl, ModifiedTablesDetailsColl, NewlyAddedTablesColl, MissingTablesColl, ComplexTopicsRecordsInfoColl, TextDataRecordsInfoColl, PrimeTablesRecordsInfoColl, UnsupportedObjectsRecordsInfoColl, HighAsciiTableFieldsColl, WorkflowAndBPSystemCommandsColl })
            {
                RefillCollection(collection, new object[0]);
            }

            // These are declared outside the try blocks because later parts reuse them.
            // objectDefRows feeds the unsupported object types part, and tableColumnRows feeds the
            // high ASCII scan. If their query fails or never runs, they stay empty and those parts
            // report nothing.
            List<DbRow> objectDefRows = new List<DbRow>();
            List<DbRow> tableColumnRows = new List<DbRow>();

            this.InformationText = "Generating data: list types ....";
            try
            {
                // The ORDER BY keeps each type's values in VALUE_ID order. GroupRows keeps that
                // order inside each group, so the detail rows follow it too.
                List<DbRow> listValueRows = DBConnMgr.QueryDB(sqlConnection, null, "SELECT * FROM ZZ_UDCDTYPE ORDER BY TYPE_NAME, VALUE_ID");
                List<DbRow> classAttrRows = DBConnMgr.QueryDB(sqlConnection, null, "SELECT CLASS_ID, ATTR_NAME, ATTR_TYPE, UDTP_REFERENCE FROM ZZ_CLASS_ATTR WHERE UDTP_REFERENCE IS NOT NULL ORDER BY CLASS_ID, ATTR_NAME");
                // The LEFT JOIN keeps definitions that have no label in language '0'. Only
                // LABLE_NAME and LABLE_VALUE are then left without a value.
                objectDefRows = DBConnMgr.QueryDB(sqlConnection, null, "SELECT TABLE_NAME, TITLE, LABELS.LABLE_NAME, LABELS.LABLE_VALUE " +
                            "FROM OBJECT_DEF " +
                            "LEFT JOIN LABELS " +
                                "  ON LABELS.LABLE_NAME = OBJECT_DEF.LABEL " +
                                " AND LABELS.[LANGUAGE] = '0' " +
                                "ORDER BY TABLE_NAME, TITLE");
                List<DbRow> linkDefRows = DBConnMgr.QueryDB(sqlConnection, null, "SELECT " +
                    " OBJ_TITLE, TITLE, TABLE_NAME, LABELS.LABLE_NAME, LABELS.LABLE_VALUE " +
                    "FROM LINK_DEF " +
                    "LEFT JOIN LABELS " +
                        "  ON LABELS.LABLE_NAME = LINK_DEF.LABEL" +
                        " AND LABELS.[LANGUAGE] = '0' " +
                        "ORDER BY TABLE_NAME, OBJ_TITLE, TITLE");
                List<DbRow> attrDefRows = DBConnMgr.QueryDB(sqlConnection, null, "SELECT" +
                    " OBJ_TITLE, LINK_TITLE, ATTR_NAME, ATTR_TYPE, LEGACY_ATTR, LABELS.LABLE_NAME, LABELS.LABLE_VALUE " +
                    "FROM OBJ_DEF_ATTR " +
                    "LEFT JOIN LABELS " +
                        "  ON LABELS.LABLE_NAME = OBJ_DEF_ATTR.LABEL" +
                        " AND LABELS.[LANGUAGE] = '0' " +
                        "ORDER BY OBJ_TITLE, LINK_TITLE, ATTR_NAME");

                // The path is the directory and the file name joined as plain strings, so the
                // directory value must end with a separator. A missing file throws here and is
                // reported as a List types error.
                List<DbRow> standardRows = ReadStandardListValues(UtilityViewModel.StandardInputXmlDirectory + UtilityViewModel.StandardSourceListValuesFileName);
                // The class attribute and logical attribute lists are built once and then searched
                // for every list type that is reported.
                PrepareListTypesDifferences(listValueRows, standardRows, GetZzClassAttrs(classAttrRows), GetObjDefAttrs(attrDefRows, objectDefRows, linkDefRows));
            }
            catch (Exception ex)
            {
                errors.Add("List types: " + ex.Message);
            }

            this.InformationText = "Generating data: tables ....";
            try
            {
                // Reads every column of the base tables. The left join adds the attribute type and
                // list reference wherever ZZ_CLASS_ATTR defines the column. The result columns
                // match the names that ReadStandardTableFields produces, so FieldDefinition reads
                // both sides alike.
                tableColumnRows = DBConnMgr.QueryDB(sqlConnection, null, "SELECT " +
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
                            "ORDER BY TABLE_NAME, COLUMN_NAME");
                List<DbRow> standardRows = ReadStandardTableFields(UtilityViewModel.StandardInputXmlDirectory + UtilityViewModel.StandardSourceTableFieldsFileName);
                PrepareTablesDifferences(tableColumnRows, standardRows);
            }
            catch (Exception ex)
            {
                errors.Add("Tables: " + ex.Message);
            }

            this.InformationText = "Generating data: pre-checks ....";
            // The pre-checks are produced by the Utility's view model; their results go into none
            // of this class's collections.
            UtilityViewModel.GenerateOrExecutePreChecks();

            this.InformationText = "Generating data: complex topics ....";
            try
            {
                List<object> records = new List<object>();
                // GetLength(0) is the number of topic and table pairs, which is eight. Column 0 is
                // the topic shown on the row and column 1 is the table counted.
                for (int i = 0; i < ComplexTopicTables.GetLength(0); i++)
                {
                    // CountRecords catches its own query errors, so a table that cannot be counted
                    // gives a row with Comments instead of failing the whole part.
                    records.Add(CountRecords(sqlConnection, ComplexTopicTables[i, 0], ComplexTopicTables[i, 1]));
                }
                RefillCollection(ComplexTopicsRecordsInfoColl, records);
            }
            catch (Exception ex)
            {
                errors.Add("Complex topics: " + ex.Message);
            }

            this.InformationText = "Generating data: text data ....";
            try
            {
                RefillCollection(TextDataRecordsInfoColl, GetTextDataRecordsInfo(sqlConnection));
            }
            catch (Exception ex)
            {
                errors.Add("Quantum of text data: " + ex.Message);
            }

            this.InformationText = "Generating data: prime tables ....";
            try
            {
                List<object> records = new List<object>();
                foreach (string tableName in PrimeTables)
                {
                    // A prime table uses its own name as the topic.
                    records.Add(CountRecords(sqlConnection, tableName, tableName));
                }
                RefillCollection(PrimeTablesRecordsInfoColl, records);
            }
            catch (Exception ex)
            {
                errors.Add("Prime tables: " + ex.Message);
            }

            this.InformationText = "Generating data: unsupported object types ....";
            try
            {
                List<object> records = new List<object>();
                // The topic is the definition's TITLE. The list is empty when the list types part
                // failed before objectDefRows was read.
                foreach (DbRow objectDefRow in GetUnsupportedObjectDefs(objectDefRows))
                {
                    records.Add(CountRecords(sqlConnection, objectDefRow["TITLE"], objectDefRow["TABLE_NAME"]));
                }
                RefillCollection(UnsupportedObjectsRecordsInfoColl, records);
            }
            catch (Exception ex)
            {
                errors.Add("Unsupported object types: " + ex.Message);
            }

            this.InformationText = "Generating data: high ASCII characters ....";
            try
            {
                // Uses the columns read by the tables part; if that query failed, the list is
                // empty and nothing is scanned.
                RefillCollection(HighAsciiTableFieldsColl, GetHighAsciiTableFields(sqlConnection, tableColumnRows));
            }
            catch (Exception ex)
            {
                errors.Add("High ASCII table fields: " + ex.Message);
            }

            this.InformationText = "Generating data: system commands ....";
            try
            {
                RefillCollection(WorkflowAndBPSystemCommandsColl, GetSystemCommands(sqlConnection));
            }
            catch (Exception ex)
            {
                errors.Add("Workflow/BP system commands: " + ex.Message);
            }

            // All parts share this one connection, so it is closed only here, after the last part.
            sqlConnection.Close();
            sqlConnection = null;

            // Each error line starts with the name of its part, for example "Tables: " followed by
            // the exception message.
            this.InformationText = (errors.Count == 0) ? "Data generated." : "Data generated with errors:\n" + string.Join("\n", errors);
            if (errors.Count > 0)
            {
                MessageBox.Show(this.InformationText);
            }
        }

        /// <summary>
        /// Clears the collection and adds the items, on the window's thread when the collection is
        /// bound there.
        /// </summary>
        internal void RefillCollection(ObservableCollection<object> collection, IEnumerable<object> items)
        {
            // Clearing and adding run in one delegate, so the items are enumerated on the same
            // thread that changes the collection.
            SendOrPostCallback refill = delegate
            {
                collection.Clear();
                foreach (object item in items)
                {
                    collection.Add(item);
                }
            };
            // Send blocks until the delegate has run on the window's thread. Refills therefore
            // take effect in call order, such as details before masters. When no context is set,
            // or the caller is already on it, the delegate runs in place.
            if (_uiContext != null && _uiContext != SynchronizationContext.Current)
            {
                _uiContext.Send(refill, null);
            }
            else
            {
                refill(null);
            }
        }

        #endregion

        #region List Types

        /// <summary>
        /// Reads the standard baseline of list values, in the format of the Utility's list export
        /// (ZZ_UDCDTYPE / GROUP TYPE_NAME / ROW VALUE_ID SHORT_DESCR), as rows of ZZ_UDCDTYPE.
        /// </summary>
        internal static List<DbRow> ReadStandardListValues(string filePath)
        {
            // Each ROW becomes one row that carries its GROUP's TYPE_NAME. An absent attribute
            // yields null through the explicit string conversion of XAttribute.
            List<DbRow> dbRows = new List<DbRow>();
            // The file check turns a missing baseline into a clear error for the list types part.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("Standard baseline not found: " + filePath);
            }
            foreach (XElement groupElement in XDocument.Load(filePath).Root.Elements("GROUP"))
            {
                foreach (XElement rowElement in groupElement.Elements("ROW"))
                {
                    DbRow dbRow = new DbRow();
                    dbRow["TYPE_NAME"] = (string)groupElement.Attribute("TYPE_NAME");
                    dbRow["VALUE_ID"] = (string)rowElement.Attribute("VALUE_ID");
                    dbRow["SHORT_DESCR"] = (string)rowElement.Attribute("SHORT_DESCR");
                    dbRows.Add(dbRow);
                }
            }
            return dbRows;
        }

        /// <summary>
        /// Copies the four queried columns one to one; rows without a UDTP_REFERENCE are already
        /// excluded by the query.
        /// </summary>
        internal static List<ZzClassAttr> GetZzClassAttrs(List<DbRow> classAttrRows)
        {
            List<ZzClassAttr> zzClassAttrs = new List<ZzClassAttr>();
            foreach (DbRow dbRow in classAttrRows)
            {
                ZzClassAttr zzClassAttr = new ZzClassAttr();
                zzClassAttr.ClassID = dbRow["CLASS_ID"];
                zzClassAttr.AttrName = dbRow["ATTR_NAME"];
                zzClassAttr.AttrType = dbRow["ATTR_TYPE"];
                zzClassAttr.UdtpReference = dbRow["UDTP_REFERENCE"];
                zzClassAttrs.Add(zzClassAttr);
            }
            return zzClassAttrs;
        }

        /// <summary>
        /// The logical attributes with the table of their object definition (OBJ_TITLE =
        /// OBJECT_DEF.TITLE) or, when they belong to a link, of their link definition (OBJ_TITLE
        /// and LINK_TITLE = LINK_DEF.OBJ_TITLE and TITLE).
        /// </summary>
        internal static List<ObjDefAttr> GetObjDefAttrs(List<DbRow> attrDefRows, List<DbRow> objectDefRows, List<DbRow> linkDefRows)
        {
            List<ObjDefAttr> objDefAttrs = new List<ObjDefAttr>();
            foreach (DbRow dbRow in attrDefRows)
            {
                ObjDefAttr objDefAttr = new ObjDefAttr();
                objDefAttr.ObjTitle = dbRow["OBJ_TITLE"];
                objDefAttr.LinkTitle = dbRow["LINK_TITLE"];
                objDefAttr.AttrName = dbRow["ATTR_NAME"];
                objDefAttr.AttrType = dbRow["ATTR_TYPE"];
                objDefAttr.LegacyAttr = dbRow["LEGACY_ATTR"];
                objDefAttr.LabelName = dbRow["LABLE_NAME"];
                objDefAttr.Description = dbRow["LABLE_VALUE"];

                DbRow defRow = null;
                if (string.IsNullOrEmpty(objDefAttr.LinkTitle))
                {
                    // FirstOrDefault takes the first definition whose title matches, ignoring
                    // case. Definitions are searched once per attribute.
                    defRow = objectDefRows.FirstOrDefault(r => SameName(r["TITLE"], objDefAttr.ObjTitle));
                }
                else
                {
                    // A link attribute needs both its object title and its link title to match one
                    // LINK_DEF row.
                    defRow = linkDefRows.FirstOrDefault(r => SameName(r["OBJ_TITLE"], objDefAttr.ObjTitle) && SameName(r["TITLE"], objDefAttr.LinkTitle));
                }
                // A null TableName means no definition matched; FillListType then never pairs this
                // attribute with a ZZ_CLASS_ATTR row.
                objDefAttr.TableName = (defRow == null) ? null : defRow["TABLE_NAME"];
                objDefAttrs.Add(objDefAttr);
            }
            return objDefAttrs;
        }

        /// <summary>
        /// Compares the list values of the database with the standard baseline, list types and
        /// values matched by name ignoring case: a list type in both whose values differ is
        /// modified (each differing value is a detail row), one only in the database is newly
        /// added, and one only in the baseline is missing. When either side is empty nothing is
        /// compared and the results stay empty.
        /// </summary>
        internal void PrepareListTypesDifferences(List<DbRow> customRows, List<DbRow> standardRows, List<ZzClassAttr> zzClassAttrs, List<ObjDefAttr> objDefAttrs)
        {
            List<object> modifiedListTypes = new List<object>();
            List<object> modifiedDetails = new List<object>();
            List<object> newlyAddedListTypes = new List<object>();
            List<object> missingListTypes = new List<object>();

            // The refills below still run when this test fails, so an empty side leaves all four
            // list type tabs empty.
            if (customRows.Count > 0 && standardRows.Count > 0)
            {
                // The keys ignore case, so "Color" and "COLOR" form one type named by whichever
                // spelling comes first. TryGetValue and ContainsKey below ignore case too.
                Dictionary<string, List<DbRow>> customTypes = GroupRows(customRows, "TYPE_NAME");
                Dictionary<string, List<DbRow>> standardTypes = GroupRows(standardRows, "TYPE_NAME");

                foreach (KeyValuePair<string, List<DbRow>> customType in customTypes)
                {
                    List<DbRow> standardValues = null;
                    // A type absent from the baseline is newly added. Its ValuesCount counts the
                    // database values.
                    if (!standardTypes.TryGetValue(customType.Key, out standardValues))
                    {
                        newlyAddedListTypes.Add(FillListType(new BaseListType(), customType.Key, customType.Value.Count, zzClassAttrs, objDefAttrs));
                        continue;
                    }

                    // A type found on both sides with no differing value is not reported at all.
                    List<ListTypeDetails> details = CompareListValues(customType.Key, customType.Value, standardValues);
                    if (details.Count == 0)
                    {
                        continue;
                    }
                    // FillListType returns the object it was given, so the cast gets back the new
                    // ListType.
                    ListType listType = (ListType)FillListType(new ListType(), customType.Key, customType.Value.Count, zzClassAttrs, objDefAttrs);
                    listType.StandardValuesCount = standardValues.Count;
                    // Details of Modified, Newly Added and Newly Added give 1 modified, 2 newly
                    // added and 0 missing.
                    listType.ModifiedValues = details.Count(d => d.Differs == Modified);
                    listType.NewlyAddedValues = details.Count(d => d.Differs == NewlyAdded);
                    listType.MissingValues = details.Count(d => d.Differs == Missing);
                    modifiedListTypes.Add(listType);
                    modifiedDetails.AddRange(details);
                }

                foreach (KeyValuePair<string, List<DbRow>> standardType in standardTypes)
                {
                    if (!customTypes.ContainsKey(standardType.Key))
                    {
                        // Here ValuesCount counts the baseline values, because the database has
                        // none for this type.
                        missingListTypes.Add(FillListType(new BaseListType(), standardType.Key, standardType.Value.Count, zzClassAttrs, objDefAttrs));
                    }
                }
            }

            // The details come first, so a selected master row always finds its details.
            RefillCollection(ModifiedListTypeDetailsColl, modifiedDetails);
            RefillCollection(ModifiedListTypesColl, modifiedListTypes);
            RefillCollection(NewlyAddedListTypesColl, newlyAddedListTypes);
            RefillCollection(MissingListTypesColl, missingListTypes);
        }

        /// <summary>
        /// Values are matched on VALUE_ID; one whose SHORT_DESCR differs (case counts) is modified.
        /// ShortDescription holds the database's description and Comments the baseline's.
        /// </summary>
        private static List<ListTypeDetails> CompareListValues(string typeName, List<DbRow> customValues, List<DbRow> standardValues)
        {
            // VALUE_ID matching ignores case, but the description compare does not, so "red"
            // against "Red" is Modified. For a missing value customValue is null, so the VALUE_ID
            // comes from the baseline and ShortDescription is null. For a newly added value,
            // Comments is null.
            return CompareRows(customValues, standardValues, "VALUE_ID",
                (customValue, standardValue) => string.Compare(customValue["SHORT_DESCR"], standardValue["SHORT_DESCR"], ignoreCase: false) != 0,
                (customValue, standardValue, differs) => NewListTypeDetails(typeName, (customValue ?? standardValue)["VALUE_ID"], customValue?["SHORT_DESCR"], standardValue?["SHORT_DESCR"], differs));
        }

        private static ListTypeDetails NewListTypeDetails(string typeName, string valueId, string shortDescription, string standardShortDescription, string differs)
        {
            ListTypeDetails listTypeDetails = new ListTypeDetails();
            listTypeDetails.TypeName = typeName;
            int id;
            // A VALUE_ID that does not parse as an int leaves ValueID unset.
            if (int.TryParse(valueId, out id))
            {
                listTypeDetails.ValueID = id;
            }
            listTypeDetails.ShortDescription = shortDescription;
            listTypeDetails.Comments = standardShortDescription;
            listTypeDetails.Differs = differs;
            return listTypeDetails;
        }

        /// <summary>
        /// Sets the name and the number of values, and adds the ZZ_CLASS_ATTR attributes whose
        /// UDTP_REFERENCE is the list type and the logical attributes that show one of them
        /// (their table is the CLASS_ID and LEGACY_ATTR the ATTR_NAME).
        /// </summary>
        private static BaseListType FillListType(BaseListType listType, string typeName, int valuesCount, List<ZzClassAttr> zzClassAttrs, List<ObjDefAttr> objDefAttrs)
        {
            // For each ZZ_CLASS_ATTR row that refers to this type, every logical attribute is
            // checked. For example, UDTP_REFERENCE "COLOR" on class ITEM, attribute COLOR_CD,
            // attaches to type "Color". It also brings in the logical attribute whose TableName is
            // ITEM and whose LegacyAttr is COLOR_CD.
            listType.TypeName = typeName;
            listType.ValuesCount = valuesCount;
            foreach (ZzClassAttr zzClassAttr in zzClassAttrs)
            {
                if (!SameName(zzClassAttr.UdtpReference, typeName))
                {
                    continue;
                }
                listType.ZzClassAttrsList.Add(zzClassAttr);
                foreach (ObjDefAttr objDefAttr in objDefAttrs)
                {
                    // Contains keeps a logical attribute from being listed twice when several
                    // class attributes lead to it.
                    if (SameName(objDefAttr.TableName, zzClassAttr.ClassID) && SameName(objDefAttr.LegacyAttr, zzClassAttr.AttrName) && !listType.ObjDefAttrsList.Contains(objDefAttr))
                    {
                        listType.ObjDefAttrsList.Add(objDefAttr);
                    }
                }
            }
            return listType;
        }

        #endregion

        #region Tables

        /// <summary>
        /// Reads the standard baseline of tables, in the format of the Utility's table export
        /// (TABLES / Table Name / Column Name DataType CharMaxlength AttrType UdtpReference), as
        /// rows of the columns query.
        /// </summary>
        internal static List<DbRow> ReadStandardTableFields(string filePath)
        {
            // Each Column element becomes one row under its Table element's Name. The XML
            // attribute names are mapped onto the column names of the columns query.
            List<DbRow> dbRows = new List<DbRow>();
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("Standard baseline not found: " + filePath);
            }
            foreach (XElement tableElement in XDocument.Load(filePath).Root.Elements("Table"))
            {
                foreach (XElement columnElement in tableElement.Elements("Column"))
                {
                    DbRow dbRow = new DbRow();
                    dbRow["TABLE_NAME"] = (string)tableElement.Attribute("Name");
                    dbRow["COLUMN_NAME"] = (string)columnElement.Attribute("Name");
                    dbRow["DATA_TYPE"] = (string)columnElement.Attribute("DataType");
                    dbRow["CHARACTER_MAXIMUM_LENGTH"] = (string)columnElement.Attribute("CharMaxlength");
                    dbRow["ATTR_TYPE"] = (string)columnElement.Attribute("AttrType");
                    dbRow["UDTP_REFERENCE"] = (string)columnElement.Attribute("UdtpReference");
                    dbRows.Add(dbRow);
                }
            }
            return dbRows;
        }

        /// <summary>
        /// Compares the table columns of the database with the standard baseline, tables and
        /// fields matched by name ignoring case: a table in both with a field that differs is
        /// modified (each differing field is a detail row), one only in the database is newly
        /// added, and one only in the baseline is missing. When either side is empty nothing is
        /// compared and the results stay empty.
        /// </summary>
        internal void PrepareTablesDifferences(List<DbRow> customRows, List<DbRow> standardRows)
        {
            List<object> modifiedTables = new List<object>();
            List<object> modifiedFields = new List<object>();
            List<object> newlyAddedTables = new List<object>();
            List<object> missingTables = new List<object>();

            // As with list types, the refills still run, so an empty side leaves all four table
            // tabs empty.
            if (customRows.Count > 0 && standardRows.Count > 0)
            {
                Dictionary<string, List<DbRow>> customTables = GroupRows(customRows, "TABLE_NAME");
                Dictionary<string, List<DbRow>> standardTables = GroupRows(standardRows, "TABLE_NAME");

                foreach (KeyValuePair<string, List<DbRow>> customTable in customTables)
                {
                    List<DbRow> standardColumns = null;
                    // A table absent from the baseline is newly added, with its database column
                    // count.
                    if (!standardTables.TryGetValue(customTable.Key, out standardColumns))
                    {
                        newlyAddedTables.Add(NewTableList(customTable.Key, customTable.Value.Count));
                        continue;
                    }

                    List<TableField> fields = CompareTableFields(customTable.Key, customTable.Value, standardColumns);
                    // A table whose every field matches the baseline is not reported.
                    if (fields.Count == 0)
                    {
                        continue;
                    }
                    // FieldsCount counts the database columns and StandardFieldsCount the
                    // baseline's. The three per-kind counts come from the field details.
                    TableList tableList = NewTableList(customTable.Key, customTable.Value.Count);
                    tableList.StandardFieldsCount = standardColumns.Count;
                    tableList.ModifiedFields = fields.Count(f => f.Differs == Modified);
                    tableList.NewlyAddedFields = fields.Count(f => f.Differs == NewlyAdded);
                    tableList.MissingFields = fields.Count(f => f.Differs == Missing);
                    modifiedTables.Add(tableList);
                    modifiedFields.AddRange(fields);
                }

                foreach (KeyValuePair<string, List<DbRow>> standardTable in standardTables)
                {
                    if (!customTables.ContainsKey(standardTable.Key))
                    {
                        // A missing table's FieldsCount counts its baseline columns.
                        missingTables.Add(NewTableList(standardTable.Key, standardTable.Value.Count));
                    }
                }
            }

            // These follow the same order as for list types: field details first, then the master
            // tables.
            RefillCollection(ModifiedTablesDetailsColl, modifiedFields);
            RefillCollection(ModifiedTablesColl, modifiedTables);
            RefillCollection(NewlyAddedTablesColl, newlyAddedTables);
            RefillCollection(MissingTablesColl, missingTables);
        }

        /// <summary>
        /// Fields are matched on COLUMN_NAME; one whose data type, length, attribute type or list
        /// reference differs is modified. The row holds the database's definition (the baseline's
        /// for a missing one) and Comments the baseline's of a modified one.
        /// </summary>
        private static List<TableField> CompareTableFields(string tableName, List<DbRow> customColumns, List<DbRow> standardColumns)
        {
            // Definitions compare through SameName, so differences of case alone do not count.
            // NewTableField gets the database row when one exists and the baseline row otherwise.
            // The baseline definition goes into Comments only for Modified.
            return CompareRows(customColumns, standardColumns, "COLUMN_NAME",
                (customColumn, standardColumn) => !SameName(FieldDefinition(customColumn), FieldDefinition(standardColumn)),
                (customColumn, standardColumn, differs) => NewTableField(tableName, customColumn ?? standardColumn, differs, (differs == Modified) ? FieldDefinition(standardColumn) : null));
        }

        private static string FieldDefinition(DbRow column)
        {
            // Null parts print as empty before the Trim. DATA_TYPE nvarchar, length 50, ATTR_TYPE
            // Text and no reference give "nvarchar(50) Text". An int column with no length gives
            // "int()".
            return $"{column["DATA_TYPE"]}({column["CHARACTER_MAXIMUM_LENGTH"]}) {column["ATTR_TYPE"]} {column["UDTP_REFERENCE"]}".Trim();
        }

        private static TableField NewTableField(string tableName, DbRow column, string differs, string comments)
        {
            TableField tableField = new TableField();
            tableField.Table = tableName;
            tableField.Name = column["COLUMN_NAME"];
            tableField.DataType = column["DATA_TYPE"];
            int length;
            // An empty or non-numeric length, as for an int column, leaves CharMaxLength unset.
            if (int.TryParse(column["CHARACTER_MAXIMUM_LENGTH"], out length))
            {
                tableField.CharMaxLength = length;
            }
            tableField.AttrType = column["ATTR_TYPE"];
            tableField.UdtpReference = column["UDTP_REFERENCE"];
            tableField.Differs = differs;
            tableField.Comments = comments;
            return tableField;
        }

        private static TableList NewTableList(string name, int fieldsCount)
        {
            TableList tableList = new TableList();
            tableList.Name = name;
            tableList.FieldsCount = fieldsCount;
            return tableList;
        }

        #endregion

        #region Pre-Checks, Records And Commands

        private RecordsInfo CountRecords(SqlConnection sqlConnection, string topic, string tableName)
        {
            RecordsInfo recordsInfo = new RecordsInfo();
            recordsInfo.Topic = topic;
            recordsInfo.TableName = tableName;
            try
            {
                // The table name is bracketed before it goes into the SQL text, so the query stays
                // well formed for names with spaces or reserved words.
                List<DbRow> dbRows = DBConnMgr.QueryDB(sqlConnection, null, "SELECT COUNT(*) AS COUNT FROM " + QuoteName(tableName));
                recordsInfo.RecordsCount = Convert.ToInt32(dbRows[0]["COUNT"]);
            }
            catch (Exception ex)
            {
                // A table that this database lacks is reported on its row.
                recordsInfo.Comments = ex.Message;
            }
            return recordsInfo;
        }

        private static string QuoteName(string name)
        {
            // A closing bracket inside the name is doubled, so "A]B" becomes "[A]]B]".
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// The queries of the text fields (MIG_TEXT_FIELDS_QUERIES, filled by its procedure when
        /// empty), each with the number of records it returns and their characters of text.
        /// </summary>
        private List<object> GetTextDataRecordsInfo(SqlConnection sqlConnection)
        {
            // The queries table is filled by its procedure only when it is empty, so an existing
            // set of queries is reused on later runs.
            if (Convert.ToInt32(DBConnMgr.QueryDB(sqlConnection, null, "SELECT COUNT(*) AS COUNT FROM MIG_TEXT_FIELDS_QUERIES")[0]["COUNT"]) == 0)
            {
                DBConnMgr.QueryDB(sqlConnection, null, "EXEC MIG_CREATE_ENTRIES_IN_TEXT_FIELDS_QUERIES_Sp");
            }
            List<object> records = new List<object>();
            foreach (DbRow queryRow in DBConnMgr.QueryDB(sqlConnection, null, "SELECT * FROM MIG_TEXT_FIELDS_QUERIES ORDER BY ID"))
            {
                RecordsInfo recordsInfo = new RecordsInfo();
                recordsInfo.Topic = queryRow["TARGET_TABLE"] + "." + queryRow["TARGET_FIELD"];
                recordsInfo.TableName = queryRow["TARGET_TABLE"];
                try
                {
                    // Each stored SQL_QUERY runs exactly as stored. A failing query is reported on
                    // its own row, and the remaining queries still run.
                    List<DbRow> textRows = DBConnMgr.QueryDB(sqlConnection, null, queryRow["SQL_QUERY"]);
                    recordsInfo.RecordsCount = textRows.Count;
                    // The lengths of FILE_CONTENT are summed as long, and null content counts as
                    // 0. Two rows of 3 and 5 characters give RecordsCount 2 and "8 characters".
                    recordsInfo.Comments = textRows.Sum(r => (long)(r["FILE_CONTENT"] ?? "").Length) + " characters";
                }
                catch (Exception ex)
                {
                    recordsInfo.Comments = ex.Message;
                }
                records.Add(recordsInfo);
            }
            return records;
        }

        /// <summary>
        /// The object definitions whose table is not one of the prime tables, one per table.
        /// </summary>
        internal static List<DbRow> GetUnsupportedObjectDefs(List<DbRow> objectDefRows)
        {
            List<DbRow> unsupportedObjectDefs = new List<DbRow>();
            foreach (DbRow objectDefRow in objectDefRows)
            {
                string tableName = objectDefRow["TABLE_NAME"];
                // Rows without a table are skipped. Because the rows arrive ordered by TABLE_NAME
                // and TITLE, the first definition of each table is the one kept, and its title
                // becomes the topic.
                if (string.IsNullOrEmpty(tableName) || PrimeTables.Any(t => SameName(t, tableName)) || unsupportedObjectDefs.Any(r => SameName(r["TABLE_NAME"], tableName)))
                {
                    continue;
                }
                unsupportedObjectDefs.Add(objectDefRow);
            }
            return unsupportedObjectDefs;
        }

        /// <summary>
        /// The character columns with values holding a character outside 7-bit ASCII, with the
        /// number of such records.
        /// </summary>
        private List<object> GetHighAsciiTableFields(SqlConnection sqlConnection, List<DbRow> tableColumnRows)
        {
            List<object> fields = new List<object>();
            // Any character outside 0x01-0x7F, compared by code point.
            string pattern = "%[^" + (char)1 + "-" + (char)127 + "]%";
            foreach (DbRow columnRow in tableColumnRows)
            {
                // Columns of any other data type are not scanned.
                if (!CharacterDataTypes.Any(t => SameName(t, columnRow["DATA_TYPE"])))
                {
                    continue;
                }
                string column = QuoteName(columnRow["COLUMN_NAME"]);
                // The pattern is passed as an NVarChar parameter of length 10, which holds its 8
                // characters.
                SqlParameter patternParameter = new SqlParameter("@pattern", SqlDbType.NVarChar, 10);
                patternParameter.Value = pattern;
                // The binary collation makes LIKE compare code points, so the range 1 to 127 is
                // exact rather than ordered by collation rules. A value such as "café" matches,
                // because "é" is 233. Each scanned column costs one query over its whole table.
                List<DbRow> dbRows = DBConnMgr.QueryDB(sqlConnection, null, "SELECT COUNT(*) AS COUNT FROM " + QuoteName(columnRow["TABLE_NAME"]) +
                    " WHERE " + column + " COLLATE Latin1_General_BIN LIKE @pattern", patternParameter);
                int count = Convert.ToInt32(dbRows[0]["COUNT"]);
                // Only columns with at least one matching record are listed.
                if (count > 0)
                {
                    HighAsciiTableField field = new HighAsciiTableField();
                    field.TableName = columnRow["TABLE_NAME"];
                    field.FieldName = columnRow["COLUMN_NAME"];
                    field.DataType = columnRow["DATA_TYPE"];
                    field.RecordsCount = count;
                    fields.Add(field);
                }
            }
            return fields;
        }

        /// <summary>
        /// The system commands of the workflow routes and then of the BP (engineering order)
        /// routes, read by the Utility's loaders from the correction tables that their procedures
        /// fill when empty.
        /// </summary>
        private List<object> GetSystemCommands(SqlConnection sqlConnection)
        {
            // Each correction table is filled by its procedure only when it is empty. The
            // Utility's loaders then read both tables into its collections.
            if (Convert.ToInt32(DBConnMgr.QueryDB(sqlConnection, null, "SELECT COUNT(*) AS COUNT FROM MIG_CORRECT_RT_SYS_CMD")[0]["COUNT"]) == 0)
            {
                DBConnMgr.QueryDB(sqlConnection, null, "EXEC MIG_CORRECT_RT_SYS_CMD_Sp");
            }
            if (Convert.ToInt32(DBConnMgr.QueryDB(sqlConnection, null, "SELECT COUNT(*) AS COUNT FROM MIG_CORRECT_EO_RT_SYS_CMD")[0]["COUNT"]) == 0)
            {
                DBConnMgr.QueryDB(sqlConnection, null, "EXEC MIG_CORRECT_EO_RT_SYS_CMD_Sp");
            }
            UtilityViewModel.LoadRouteSysCmdMappingInfoFromDB();
            UtilityViewModel.LoadEoRouteSysCmdMappingInfoFromDB();
            // The new list holds the items current at this moment, with the workflow commands
            // first and then the BP ones.
            List<object> commands = new List<object>(UtilityViewModel.MigRouteSysCommandColl);
            commands.AddRange(UtilityViewModel.MigEORouteSysCommandColl);
            return commands;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Groups the rows by the value of the column ignoring case, in the order they come; the
        /// first row's spelling names the group.
        /// </summary>
        private static Dictionary<string, List<DbRow>> GroupRows(List<DbRow> dbRows, string column)
        {
            Dictionary<string, List<DbRow>> groups = new Dictionary<string, List<DbRow>>(StringComparer.OrdinalIgnoreCase);
            foreach (DbRow dbRow in dbRows)
            {
                // A null value becomes "", so rows without the column share one group.
                string key = dbRow[column] ?? "";
                List<DbRow> group = null;
                if (!groups.TryGetValue(key, out group))
                {
                    group = new List<DbRow>();
                    groups.Add(key, group);
                }
                group.Add(dbRow);
            }
            return groups;
        }

        /// <summary>
        /// Matches the rows of the database with those of the baseline on the key column ignoring
        /// case: a row only in the database is newly added, one in both that differs is modified,
        /// and one only in the baseline is missing. newDetail gets the database's row and the
        /// baseline's (null where a side lacks it) and the difference.
        /// </summary>
        private static List<T> CompareRows<T>(List<DbRow> customRows, List<DbRow> standardRows, string keyColumn, Func<DbRow, DbRow, bool> differ, Func<DbRow, DbRow, string, T> newDetail)
        {
            // For every database row the baseline is scanned with FirstOrDefault, and for every
            // baseline row the database is scanned, so the cost grows with the square of the group
            // size. With database keys 1, 2 and 4, baseline keys 1, 2 and 3, and key 2 differing,
            // the result is 2 Modified, 4 Newly Added and then 3 Missing.
            List<T> details = new List<T>();
            foreach (DbRow customRow in customRows)
            {
                DbRow standardRow = standardRows.FirstOrDefault(r => SameName(r[keyColumn], customRow[keyColumn]));
                if (standardRow == null)
                {
                    details.Add(newDetail(customRow, null, NewlyAdded));
                }
                else if (differ(customRow, standardRow))
                {
                    details.Add(newDetail(customRow, standardRow, Modified));
                }
            }
            foreach (DbRow standardRow in standardRows)
            {
                if (!customRows.Any(r => SameName(r[keyColumn], standardRow[keyColumn])))
                {
                    details.Add(newDetail(null, standardRow, Missing));
                }
            }
            return details;
        }

        /// <summary>
        /// Null and "" count as the same name. This overload of string.Compare ignores case under
        /// the current culture's rules.
        /// </summary>
        private static bool SameName(string name1, string name2)
        {
            return string.Compare(name1 ?? "", name2 ?? "", ignoreCase: true) == 0;
        }

        #endregion
    }
}

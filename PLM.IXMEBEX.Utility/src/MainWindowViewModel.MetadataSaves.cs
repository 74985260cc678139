/*
 * Saves the view model's metadata collections to a SQL Server database and writes VBScript
 * enum-conversion files from the list mappings. Each Save method picks the Standard or the Custom
 * in-memory collection and opens a connection from DBConnMgr. Inside one transaction it deletes
 * that TYPE's rows from a parent table and a child table, rebuilds those rows in two DataTables,
 * hands them to BulkCopyToDB and commits. SaveDescriptiveNamesInfoToDB follows the same steps but
 * reads its rows from an XML file. The Save methods show any error in a message box and return
 * false instead of throwing, so callers only see the bool. GenerateEnumMappingScript writes files
 * only: it groups ListMapping entries by script name and writes one .vbs file per name.
 */
using System;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;



namespace PLM.IXMEBEX.Utility
{
    public partial class MainWindowViewModel : Integration.Controls.NotifyPropertyChangedBase
    {
        /// <summary>
        /// Replaces the MIG_SOURCE_TABLE and MIG_SOURCE_TABLE_FIELD rows whose TYPE matches
        /// collectionType with the chosen source-table collection, and returns true only after the
        /// commit. Any collectionType other than Standard selects the Custom collection and the
        /// 'Custom' partition.
        /// </summary>
        public bool SaveSourceTablesInformationToDB(DmDatabaseType databaseType, CollectionType collectionType)
        {
            // Elements are held as object and cast to SourceTable in the loop below. An element of
            // another type raises InvalidCastException, which the catch turns into a message box
            // and a false result.
            ObservableCollection<object> SourceTablesColl = null;

            if (collectionType == CollectionType.Standard)
                SourceTablesColl = StandardSourceTablesColl;
            else
                SourceTablesColl = CustomSourceTablesColl;

            SqlConnection connection = null;
            // databaseType picks the connection string and collectionType picks the data, so
            // either collection can be written to either database.
            connection = new SqlConnection(DBConnMgr.GetConnectionString(databaseType));

            try
            {
                // An open failure, such as a bad connection string or an unreachable server,
                // reaches the catch before any transaction exists, so nothing is deleted.
                connection.Open();

                // The two DELETE statements and the bulk copies run in one transaction, so either
                // both TYPE partitions are replaced or neither is changed.
                SqlTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                string SqlCmd = string.Empty;

                if (collectionType == CollectionType.Standard)
                    SqlCmd = "DELETE FROM MIG_SOURCE_TABLE WHERE TYPE = 'Standard'";
                else
                    SqlCmd = "DELETE FROM MIG_SOURCE_TABLE WHERE TYPE = 'Custom'";

                // The command has to carry the transaction, because while a local transaction is
                // pending on the connection SqlClient rejects commands that are not enlisted in
                // it.
                SqlCommand cmd = new SqlCommand(SqlCmd, connection, transaction);
                cmd.CommandType = CommandType.Text;
                // Deleting before inserting means that after the commit the partition holds
                // exactly the rows built below, not old rows plus new ones. Rows of the other TYPE
                // are not touched.
                cmd.ExecuteNonQuery();

                if (collectionType == CollectionType.Standard)
                    SqlCmd = "DELETE FROM MIG_SOURCE_TABLE_FIELD WHERE TYPE = 'Standard'";
                else
                    SqlCmd = "DELETE FROM MIG_SOURCE_TABLE_FIELD WHERE TYPE = 'Custom'";

                cmd = new SqlCommand(SqlCmd, connection, transaction);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();


                // These column names must equal both the destination column names and the names
                // passed to BulkCopyToDB, because the copy maps columns by name on both sides.
                DataTable sourceTablesDataTable = new DataTable();
                sourceTablesDataTable.Columns.Add(new DataColumn("TYPE", typeof(string)));
                sourceTablesDataTable.Columns.Add(new DataColumn("NAME", typeof(string)));
                sourceTablesDataTable.Columns.Add(new DataColumn("DESCRIPTION", typeof(string)));
                sourceTablesDataTable.Columns.Add(new DataColumn("COMMENTS", typeof(string)));

                DataTable sourceTableFldsDataTable = new DataTable();
                sourceTableFldsDataTable.Columns.Add(new DataColumn("TYPE", typeof(string)));
                sourceTableFldsDataTable.Columns.Add(new DataColumn("TABLE_NAME", typeof(string)));
                sourceTableFldsDataTable.Columns.Add(new DataColumn("NAME", typeof(string)));
                sourceTableFldsDataTable.Columns.Add(new DataColumn("DESCRIPTION", typeof(string)));
                sourceTableFldsDataTable.Columns.Add(new DataColumn("DATA_TYPE", typeof(string)));
                // CHAR_MAX_LENGTH is the only non-string column here and takes CharMaxLength as it
                // is, with no substitution.
                sourceTableFldsDataTable.Columns.Add(new DataColumn("CHAR_MAX_LENGTH", typeof(int)));
                sourceTableFldsDataTable.Columns.Add(new DataColumn("ATTR_TYPE", typeof(string)));
                sourceTableFldsDataTable.Columns.Add(new DataColumn("UDTP_REF", typeof(string)));
                sourceTableFldsDataTable.Columns.Add(new DataColumn("COMMENTS", typeof(string)));

                // If the collection is empty the loop adds no rows, but the deletes above still
                // commit, so the TYPE partition ends up empty in both tables.
                foreach (SourceTable srcTable in SourceTablesColl)
                {
                    // ToString yields the enum member name, e.g. "Standard" for
                    // CollectionType.Standard, the same text the Standard DELETE matches on.
                    string type = collectionType.ToString();
                    // Null strings become "" and a null description falls back to the name. For
                    // example, Name "ITEM" with a null Description is stored with DESCRIPTION
                    // "ITEM". Values are not trimmed here, unlike in
                    // SaveTargetTablesInformationToDB.
                    string name = srcTable.Name == null ? "" : srcTable.Name;
                    string desc = srcTable.Description == null ? name : srcTable.Description;
                    string comments = srcTable.Comments == null ? "" : srcTable.Comments;

                    DataRow row = sourceTablesDataTable.NewRow();
                    row["TYPE"] = type;
                    row["NAME"] = name;
                    row["DESCRIPTION"] = desc;
                    row["COMMENTS"] = comments;
                    sourceTablesDataTable.Rows.Add(row);

                    // Each field row repeats TYPE and puts the parent table's NAME into
                    // TABLE_NAME, which ties the field row to its table row.
                    foreach (SourceField field in srcTable.Fields)
                    {
                        string fldName = field.Name == null ? "" : field.Name;
                        // The same fallback applies per field: a field "QTY" with no description
                        // is stored with DESCRIPTION "QTY".
                        string fldDesc = field.Description == null ? fldName : field.Description;
                        string fldType = field.DataType == null ? "" : field.DataType;
                        int length = field.CharMaxLength;
                        string attrType = field.AttrType == null ? "" : field.AttrType;
                        string udtpRef = field.UdtpReference == null ? "" : field.UdtpReference;
                        string fldComments = field.Comments == null ? "" : field.Comments;

                        DataRow fldRow = sourceTableFldsDataTable.NewRow();
                        fldRow["TYPE"] = type;
                        fldRow["TABLE_NAME"] = name;
                        fldRow["NAME"] = fldName;
                        fldRow["DESCRIPTION"] = fldDesc;
                        fldRow["DATA_TYPE"] = fldType;
                        fldRow["CHAR_MAX_LENGTH"] = length;
                        fldRow["ATTR_TYPE"] = attrType;
                        fldRow["UDTP_REF"] = udtpRef;
                        fldRow["COMMENTS"] = fldComments;
                        sourceTableFldsDataTable.Rows.Add(fldRow);
                    }
                }
                // The table rows are copied before their fields, both in the same transaction. If
                // the second copy fails, its exception passes through BulkCopyToDB to the catch
                // below and the first copy is never committed.
                BulkCopyToDB(connection, transaction, sourceTablesDataTable, "MIG_SOURCE_TABLE", "TYPE,NAME,DESCRIPTION,COMMENTS");
                BulkCopyToDB(connection, transaction, sourceTableFldsDataTable, "MIG_SOURCE_TABLE_FIELD", "TYPE,TABLE_NAME,NAME,DESCRIPTION,DATA_TYPE,CHAR_MAX_LENGTH,ATTR_TYPE,UDTP_REF,COMMENTS");

                transaction.Commit();
                // Setting connection to null after a successful Close keeps the finally block from
                // closing it again. On the failure path connection is still set, and closing a
                // connection with a pending transaction rolls back the uncommitted deletes and
                // inserts.
                transaction = null;
                connection.Close();
                connection = null;
            }
            catch (Exception oError)
            {
                // Any failure, including one in the bulk copies, leaves the deletes uncommitted
                // and is shown to the user; the caller is told that the save failed.
                MessageBox.Show(oError.Message);
                return false;
            }
            finally
            {
                if (connection != null)
                    connection.Close();
            }
            // Reached only when the try block ran to the end, which means after Commit.
            return true;
        }

        /// <summary>
        /// Replaces the TYPE partition of MIG_TARGET_LIST_TYPES and MIG_TARGET_LIST_VALUES with the
        /// chosen collection: one row per TargetList and one row per TargetListValue. It uses the
        /// same delete, build, bulk copy and commit sequence as SaveSourceTablesInformationToDB.
        /// </summary>
        public bool SaveTargetListTypesToDB(DmDatabaseType databaseType, CollectionType collectionType)
        {
            // Elements are cast to TargetList in the loop, and a mismatch ends in the catch with a
            // false result.
            ObservableCollection<object> TargetListTypesColl = null;

            if (collectionType == CollectionType.Standard)
                TargetListTypesColl = StandardTargetListColl;
            else
                TargetListTypesColl = CustomTargetListColl;

            SqlConnection connection = null;
            connection = new SqlConnection(DBConnMgr.GetConnectionString(databaseType));

            try
            {
                connection.Open();

                // The two deletes and both bulk copies share this transaction, so a failure
                // anywhere leaves both tables as they were.
                SqlTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                string SqlCmd = string.Empty;

                if (collectionType == CollectionType.Standard)
                    SqlCmd = "DELETE FROM MIG_TARGET_LIST_TYPES WHERE TYPE = 'Standard'";
                else
                    SqlCmd = "DELETE FROM MIG_TARGET_LIST_TYPES WHERE TYPE = 'Custom'";

                SqlCommand cmd = new SqlCommand(SqlCmd, connection, transaction);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();

                if (collectionType == CollectionType.Standard)
                    SqlCmd = "DELETE FROM MIG_TARGET_LIST_VALUES WHERE TYPE = 'Standard'";
                else
                    SqlCmd = "DELETE FROM MIG_TARGET_LIST_VALUES WHERE TYPE = 'Custom'";

                cmd = new SqlCommand(SqlCmd, connection, transaction);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();

                // Computed once, since every row of both tables carries the same value.
                string type = collectionType.ToString();

                DataTable targetListTypesDataTable = new DataTable();
                targetListTypesDataTable.Columns.Add(new DataColumn("TYPE", typeof(string)));
                targetListTypesDataTable.Columns.Add(new DataColumn("NAME", typeof(string)));

                DataTable targetListValuesDataTable = new DataTable();
                targetListValuesDataTable.Columns.Add(new DataColumn("TYPE", typeof(string)));
                targetListValuesDataTable.Columns.Add(new DataColumn("DOMAIN_NAME", typeof(string)));
                targetListValuesDataTable.Columns.Add(new DataColumn("CONSTANT_ID", typeof(int)));
                targetListValuesDataTable.Columns.Add(new DataColumn("CONSTANT_NAME", typeof(string)));
                targetListValuesDataTable.Columns.Add(new DataColumn("CONSTANT_DESC", typeof(string)));

                foreach (TargetList targetListType in TargetListTypesColl)
                {
                    DataRow row = targetListTypesDataTable.NewRow();
                    row["TYPE"] = type;
                    // Domain is copied with no null substitution or trimming, unlike the names in
                    // SaveSourceTablesInformationToDB and SaveTargetTablesInformationToDB.
                    row["NAME"] = targetListType.Domain;
                    targetListTypesDataTable.Rows.Add(row);

                    foreach (TargetListValue item in targetListType.Values)
                    {
                        DataRow valueRow = targetListValuesDataTable.NewRow();
                        valueRow["TYPE"] = type;
                        // DOMAIN_NAME comes from each value's own Domain, not from the parent
                        // TargetList, so a value row is stored under whatever domain the value
                        // itself holds.
                        valueRow["DOMAIN_NAME"] = item.Domain;
                        valueRow["CONSTANT_ID"] = item.ConstantID;
                        valueRow["CONSTANT_NAME"] = item.ConstantName;
                        valueRow["CONSTANT_DESC"] = item.Description;
                        targetListValuesDataTable.Rows.Add(valueRow);
                    }
                }
                // Types are copied before values, in the same order as the deletes.
                BulkCopyToDB(connection, transaction, targetListTypesDataTable, "MIG_TARGET_LIST_TYPES", "TYPE,NAME");
                BulkCopyToDB(connection, transaction, targetListValuesDataTable, "MIG_TARGET_LIST_VALUES", 
                    "TYPE,DOMAIN_NAME,CONSTANT_ID,CONSTANT_NAME,CONSTANT_DESC");

                // Commit, then close and null the connection so the finally block skips it; any
                // earlier exception leaves the connection set for the finally block to close.
                transaction.Commit();
                transaction = null;
                connection.Close();
                connection = null;
            }
            catch (Exception oError)
            {
                MessageBox.Show(oError.Message);
                return false;
            }
            finally
            {
                if (connection != null)
                    connection.Close();
            }
            return true;
        }

        /// <summary>
        /// Replaces the TYPE partition of MIG_TARGET_TABLE and MIG_TARGET_TABLE_FIELD with the
        /// chosen target-table collection. Unlike the source-table save, it trims every string
        /// value before storing it.
        /// </summary>
        public bool SaveTargetTablesInformationToDB(DmDatabaseType databaseType, CollectionType collectionType)
        {
            ObservableCollection<object> TargetTablesColl = null;

            if (collectionType == CollectionType.Standard)
                TargetTablesColl = StandardTargetTablesColl;
            else
                TargetTablesColl = CustomTargetTablesColl;

            SqlConnection connection = null;
            // As in the other Save methods, databaseType alone selects the connection string.
            connection = new SqlConnection(DBConnMgr.GetConnectionString(databaseType));

            try
            {
                connection.Open();

                SqlTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                string SqlCmd = string.Empty;

                if (collectionType == CollectionType.Standard)
                    SqlCmd = "DELETE FROM MIG_TARGET_TABLE WHERE TYPE = 'Standard'";
                else
                    SqlCmd = "DELETE FROM MIG_TARGET_TABLE WHERE TYPE = 'Custom'";

                SqlCommand cmd = new SqlCommand(SqlCmd, connection, transaction);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();

                if (collectionType == CollectionType.Standard)
                    SqlCmd = "DELETE FROM MIG_TARGET_TABLE_FIELD WHERE TYPE = 'Standard'";
                else
                    SqlCmd = "DELETE FROM MIG_TARGET_TABLE_FIELD WHERE TYPE = 'Custom'";

                cmd = new SqlCommand(SqlCmd, connection, transaction);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();

                // Column names must match the destination tables and the lists passed to
                // BulkCopyToDB, because mapping is by name.
                DataTable targetTablesDataTable = new DataTable();
                targetTablesDataTable.Columns.Add(new DataColumn("TYPE", typeof(string)));
                targetTablesDataTable.Columns.Add(new DataColumn("NAME", typeof(string)));
                targetTablesDataTable.Columns.Add(new DataColumn("DESCRIPTION", typeof(string)));
                targetTablesDataTable.Columns.Add(new DataColumn("COMMENTS", typeof(string)));

                DataTable targetTableFldsDataTable = new DataTable();
                targetTableFldsDataTable.Columns.Add(new DataColumn("TYPE", typeof(string)));
                targetTableFldsDataTable.Columns.Add(new DataColumn("TABLE_NAME", typeof(string)));
                targetTableFldsDataTable.Columns.Add(new DataColumn("NAME", typeof(string)));
                targetTableFldsDataTable.Columns.Add(new DataColumn("DESCRIPTION", typeof(string)));
                targetTableFldsDataTable.Columns.Add(new DataColumn("DOMAIN", typeof(string)));
                // DBTYPE is an int column and takes DbType directly, with no trimming or
                // substitution.
                targetTableFldsDataTable.Columns.Add(new DataColumn("DBTYPE", typeof(int)));
                targetTableFldsDataTable.Columns.Add(new DataColumn("DEFAULT_VALUE", typeof(string)));
                targetTableFldsDataTable.Columns.Add(new DataColumn("COMMENTS", typeof(string)));

                // Computed once for all rows, as in SaveTargetListTypesToDB.
                string type = collectionType.ToString();

                foreach (TargetTable targetTable in TargetTablesColl)
                {
                    string name = targetTable.Name == null ? "" : targetTable.Name;
                    // The description fallback uses the untrimmed name, and trimming follows.
                    string desc = targetTable.Description == null ? name : targetTable.Description;
                    string comments = targetTable.Comments == null ? "" : targetTable.Comments;

                    // Trimming comes after the null fallback. For example, Name "  PART " with no
                    // description stores "PART" in both NAME and DESCRIPTION, and that trimmed
                    // name is what every field row writes into TABLE_NAME.
                    name = name.Trim();
                    desc = desc.Trim();
                    comments = comments.Trim();

                    DataRow row = targetTablesDataTable.NewRow();
                    row["TYPE"] = type;
                    row["NAME"] = name;
                    row["DESCRIPTION"] = desc;
                    row["COMMENTS"] = comments;
                    targetTablesDataTable.Rows.Add(row);

                    // A table with no fields yields only its table row.
                    foreach (TargetField targetField in targetTable.Fields)
                    {
                        string fldName = targetField.Name == null ? "" : targetField.Name;
                        // A field with a null Description takes its name, so "  QTY" becomes "QTY"
                        // in both NAME and DESCRIPTION after trimming.
                        string fldDesc = targetField.Description == null ? fldName : targetField.Description;
                        string domainName = targetField.Domain == null ? "" : targetField.Domain;
                        // The int DbType goes through unchanged, and only the string values below
                        // are trimmed.
                        int dbType = targetField.DbType;
                        string defaultValue = targetField.DefaultValue == null ? "" : targetField.DefaultValue;
                        string fldComments = targetField.Comments == null ? "" : targetField.Comments;

                        fldName = fldName.Trim();
                        fldDesc = fldDesc.Trim();
                        domainName = domainName.Trim();
                        defaultValue = defaultValue.Trim();
                        fldComments = fldComments.Trim();

                        DataRow fldRow = targetTableFldsDataTable.NewRow();
                        fldRow["TYPE"] = type;
                        // Uses the trimmed table name, so field rows and their table row agree
                        // even when the model's name had surrounding spaces.
                        fldRow["TABLE_NAME"] = name;
                        fldRow["NAME"] = fldName;
                        fldRow["DESCRIPTION"] = fldDesc;
                        fldRow["DOMAIN"] = domainName;
                        fldRow["DBTYPE"] = dbType;
                        fldRow["DEFAULT_VALUE"] = defaultValue;
                        fldRow["COMMENTS"] = fldComments;
                        targetTableFldsDataTable.Rows.Add(fldRow);
                    }
                }
                // The table rows are copied before the field rows, in the same transaction.
                BulkCopyToDB(connection, transaction, targetTablesDataTable, "MIG_TARGET_TABLE", "TYPE,NAME,DESCRIPTION,COMMENTS");
                BulkCopyToDB(connection, transaction, targetTableFldsDataTable, "MIG_TARGET_TABLE_FIELD", 
                    "TYPE,TABLE_NAME,NAME,DESCRIPTION,DOMAIN,DBTYPE,DEFAULT_VALUE,COMMENTS");

                // The same commit and close sequence as the other Save methods. Failure before
                // this point rolls back when the finally block closes the connection.
                transaction.Commit();
                transaction = null;
                connection.Close();
                connection = null;
            }
            catch (Exception oError)
            {
                MessageBox.Show(oError.Message);
                return false;
            }
            finally
            {
                if (connection != null)
                    connection.Close();
            }
            return true;
        }

        /// <summary>
        /// Replaces the TYPE partition of MIG_LIST_TYPES_MAPPING and MIG_LIST_VALUES_MAPPING with
        /// the chosen list-mapping collection. It writes one row per ListMapping and one row per
        /// value mapping inside it.
        /// </summary>
        public bool SaveListTypesMappingToDB(DmDatabaseType databaseType, CollectionType collectionType)
        {
            // Elements are cast to ListMapping in the loop, and a mismatch ends in the catch.
            ObservableCollection<object> ListMappingColl = null;

            if (collectionType == CollectionType.Standard)
                ListMappingColl = StandardListMappingColl;
            else
                ListMappingColl = CustomListMappingColl;

            SqlConnection connection = null;
            connection = new SqlConnection(DBConnMgr.GetConnectionString(databaseType));

            try
            {
                connection.Open();

                // Both deletes and both copies share this transaction.
                SqlTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                string SqlCmd = string.Empty;

                if (collectionType == CollectionType.Standard)
                    SqlCmd = "DELETE FROM MIG_LIST_TYPES_MAPPING WHERE TYPE = 'Standard'";
                else
                    SqlCmd = "DELETE FROM MIG_LIST_TYPES_MAPPING WHERE TYPE = 'Custom'";

                SqlCommand cmd = new SqlCommand(SqlCmd, connection, transaction);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();

                if (collectionType == CollectionType.Standard)
                    SqlCmd = "DELETE FROM MIG_LIST_VALUES_MAPPING WHERE TYPE = 'Standard'";
                else
                    SqlCmd = "DELETE FROM MIG_LIST_VALUES_MAPPING WHERE TYPE = 'Custom'";

                cmd = new SqlCommand(SqlCmd, connection, transaction);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();

                DataTable listTypesMappingDataTable = new DataTable();
                listTypesMappingDataTable.Columns.Add(new DataColumn("TYPE", typeof(string)));
                listTypesMappingDataTable.Columns.Add(new DataColumn("SRC_TYPE_NAME", typeof(string)));
                listTypesMappingDataTable.Columns.Add(new DataColumn("TAR_DOMAIN_NAME", typeof(string)));
                listTypesMappingDataTable.Columns.Add(new DataColumn("SCRIPT_NAME", typeof(string)));
                listTypesMappingDataTable.Columns.Add(new DataColumn("FUNCTION_NAME", typeof(string)));

                // The values table repeats all four descriptive columns of its parent mapping, so
                // each value row can be matched to its type row without a separate key.
                DataTable listValuesMappingRawDataTable = new DataTable();
                listValuesMappingRawDataTable.Columns.Add(new DataColumn("TYPE", typeof(string)));
                listValuesMappingRawDataTable.Columns.Add(new DataColumn("SRC_TYPE_NAME", typeof(string)));
                listValuesMappingRawDataTable.Columns.Add(new DataColumn("TAR_DOMAIN_NAME", typeof(string)));
                listValuesMappingRawDataTable.Columns.Add(new DataColumn("SCRIPT_NAME", typeof(string)));
                listValuesMappingRawDataTable.Columns.Add(new DataColumn("FUNCTION_NAME", typeof(string)));
                listValuesMappingRawDataTable.Columns.Add(new DataColumn("SRC_LIST_VALUE_ID", typeof(int)));
                listValuesMappingRawDataTable.Columns.Add(new DataColumn("TAR_ENUM_CONSTANT_ID", typeof(int)));

                foreach (ListMapping listMapping in ListMappingColl)
                {
                    // The enum member name, the same text the matching DELETE uses for Standard.
                    string type = collectionType.ToString();

                    DataRow typeRow = listTypesMappingDataTable.NewRow();
                    typeRow["TYPE"] = type;
                    // TypeName, Domain, VBScriptName and VBScriptFunctionName are copied as they
                    // are, with no null substitution or trimming.
                    typeRow["SRC_TYPE_NAME"] = listMapping.TypeName;
                    typeRow["TAR_DOMAIN_NAME"] = listMapping.Domain;
                    typeRow["SCRIPT_NAME"] = listMapping.VBScriptName;
                    typeRow["FUNCTION_NAME"] = listMapping.VBScriptFunctionName;
                    listTypesMappingDataTable.Rows.Add(typeRow);

                    // A mapping with no value mappings yields only its type row.
                    foreach (ListValueMapping mapping in listMapping.ValueMappingsList)
                    {
                        DataRow valueRow = listValuesMappingRawDataTable.NewRow();
                        valueRow["TYPE"] = type;
                        valueRow["SRC_TYPE_NAME"] = listMapping.TypeName;
                        valueRow["TAR_DOMAIN_NAME"] = listMapping.Domain;
                        valueRow["SCRIPT_NAME"] = listMapping.VBScriptName;
                        valueRow["FUNCTION_NAME"] = listMapping.VBScriptFunctionName;
                        // Each value row pairs a source list value ID with a target constant ID.
                        valueRow["SRC_LIST_VALUE_ID"] = mapping.ValueID;
                        // A ConstantID of -1 is stored unchanged here. GenerateEnumMappingScript
                        // writes that same value as 0 in the scripts.
                        valueRow["TAR_ENUM_CONSTANT_ID"] = mapping.ConstantID;
                        listValuesMappingRawDataTable.Rows.Add(valueRow);
                    }
                }
                // Type mappings are copied before value mappings, matching the order of the
                // deletes.
                BulkCopyToDB(connection, transaction, listTypesMappingDataTable, "MIG_LIST_TYPES_MAPPING", 
                    "TYPE,SRC_TYPE_NAME,TAR_DOMAIN_NAME,SCRIPT_NAME,FUNCTION_NAME");
                BulkCopyToDB(connection, transaction, listValuesMappingRawDataTable, "MIG_LIST_VALUES_MAPPING", 
                    "TYPE,SRC_TYPE_NAME,TAR_DOMAIN_NAME,SCRIPT_NAME,FUNCTION_NAME,SRC_LIST_VALUE_ID,TAR_ENUM_CONSTANT_ID");

                // Commit, then close and null the connection, so the finally block only closes it
                // when something failed.
                transaction.Commit();
                transaction = null;
                connection.Close();
                connection = null;
            }
            catch (Exception oError)
            {
                MessageBox.Show(oError.Message);
                return false;
            }
            finally
            {
                if (connection != null)
                    connection.Close();
            }
            return true;
        }

        /// <summary>
        /// Replaces the TYPE partition of MIG_PROV_TABLE_MAPPING and MIG_PROV_TABLE_FIELD_MAPPING
        /// with the chosen table-mapping collection. Only table mappings that name a source base
        /// table are saved.
        /// </summary>
        public bool SaveProvisionalTablesMappingToDB(DmDatabaseType databaseType, CollectionType collectionType)
        {
            // Elements are cast to ProvTableMapping in the loop, and a mismatch ends in the catch.
            ObservableCollection<object> ProvTableMappingColl = null;

            if (collectionType == CollectionType.Standard)
                ProvTableMappingColl = StandardTablesMappingColl;
            else
                ProvTableMappingColl = CustomTablesMappingColl;

            SqlConnection connection = null;
            connection = new SqlConnection(DBConnMgr.GetConnectionString(databaseType));

            try
            {
                connection.Open();

                // Both deletes and both copies share this transaction.
                SqlTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                string SqlCmd = string.Empty;

                if (collectionType == CollectionType.Standard)
                    SqlCmd = "DELETE FROM MIG_PROV_TABLE_MAPPING WHERE TYPE = 'Standard'";
                else
                    SqlCmd = "DELETE FROM MIG_PROV_TABLE_MAPPING WHERE TYPE = 'Custom'";

                SqlCommand cmd = new SqlCommand(SqlCmd, connection, transaction);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();

                if (collectionType == CollectionType.Standard)
                    SqlCmd = "DELETE FROM MIG_PROV_TABLE_FIELD_MAPPING WHERE TYPE = 'Standard'";
                else
                    SqlCmd = "DELETE FROM MIG_PROV_TABLE_FIELD_MAPPING WHERE TYPE = 'Custom'";

                cmd = new SqlCommand(SqlCmd, connection, transaction);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();

                // Column names must match the destination tables and the lists passed to
                // BulkCopyToDB.
                DataTable tabMappingDataTable = new DataTable();
                tabMappingDataTable.Columns.Add(new DataColumn("TYPE", typeof(string)));
                tabMappingDataTable.Columns.Add(new DataColumn("TAR_TABLE_NAME", typeof(string)));
                tabMappingDataTable.Columns.Add(new DataColumn("SRC_BASE_TBL_NAME", typeof(string)));
                tabMappingDataTable.Columns.Add(new DataColumn("MIGRATED", typeof(string)));
                tabMappingDataTable.Columns.Add(new DataColumn("COMPLETED", typeof(string)));
                tabMappingDataTable.Columns.Add(new DataColumn("COMPLEXITY", typeof(string)));
                tabMappingDataTable.Columns.Add(new DataColumn("COMMENTS", typeof(string)));

                DataTable fieldMappingDataTable = new DataTable();
                fieldMappingDataTable.Columns.Add(new DataColumn("TYPE", typeof(string)));
                fieldMappingDataTable.Columns.Add(new DataColumn("TAR_TABLE_NAME", typeof(string)));
                fieldMappingDataTable.Columns.Add(new DataColumn("TAR_FIELD_NAME", typeof(string)));
                fieldMappingDataTable.Columns.Add(new DataColumn("SRC_BASE_TBL_NAME", typeof(string)));
                fieldMappingDataTable.Columns.Add(new DataColumn("SRC_BASE_FIELD_NAME", typeof(string)));

                foreach (ProvTableMapping tabMapping in ProvTableMappingColl)
                {
                    // A table mapping whose SourceBaseTableName is null or empty is skipped
                    // together with all its field mappings. Such a target therefore leaves no row
                    // in either table, even though the delete above has removed its old rows.
                    if (!string.IsNullOrEmpty(tabMapping.SourceBaseTableName))
                    {
                        // The enum member name, used for both row kinds.
                        string type = collectionType.ToString();

                        DataRow tmRow = tabMappingDataTable.NewRow();
                        tmRow["TYPE"] = type;
                        tmRow["TAR_TABLE_NAME"] = tabMapping.TargetTableName;
                        tmRow["SRC_BASE_TBL_NAME"] = tabMapping.SourceBaseTableName;
                        tmRow["MIGRATED"] = tabMapping.Migrated;
                        tmRow["COMPLETED"] = tabMapping.Completed;
                        tmRow["COMPLEXITY"] = tabMapping.Complexity;
                        tmRow["COMMENTS"] = tabMapping.Comments;
                        tabMappingDataTable.Rows.Add(tmRow);

                        // Field mappings are stored only under a table mapping that passed the
                        // check above.
                        foreach (ProvFieldMapping fldMapping in tabMapping.FieldsMapping)
                        {
                            // This writes "" back into the ProvFieldMapping object, so saving also
                            // changes the in-memory model, not just the row.
                            if (fldMapping.SourceBaseFieldName == null)
                                fldMapping.SourceBaseFieldName = "";

                            DataRow fmRow = fieldMappingDataTable.NewRow();
                            fmRow["TYPE"] = type;
                            // TAR_TABLE_NAME and SRC_BASE_TBL_NAME repeat the parent mapping's
                            // names in every field row.
                            fmRow["TAR_TABLE_NAME"] = tabMapping.TargetTableName;
                            fmRow["TAR_FIELD_NAME"] = fldMapping.TargetFieldName;
                            fmRow["SRC_BASE_TBL_NAME"] = tabMapping.SourceBaseTableName;
                            fmRow["SRC_BASE_FIELD_NAME"] = fldMapping.SourceBaseFieldName;
                            fieldMappingDataTable.Rows.Add(fmRow);
                        }
                    }
                }
                // Table mappings are copied before field mappings, in the same transaction.
                BulkCopyToDB(connection, transaction, tabMappingDataTable, "MIG_PROV_TABLE_MAPPING", 
                    "TYPE,TAR_TABLE_NAME,SRC_BASE_TBL_NAME,MIGRATED,COMPLETED,COMPLEXITY,COMMENTS");
                BulkCopyToDB(connection, transaction, fieldMappingDataTable, "MIG_PROV_TABLE_FIELD_MAPPING", 
                    "TYPE,TAR_TABLE_NAME,TAR_FIELD_NAME,SRC_BASE_TBL_NAME,SRC_BASE_FIELD_NAME");

                // Commit, then close and null the connection so the finally block skips it.
                transaction.Commit();
                transaction = null;
                connection.Close();
                connection = null;
            }
            catch (Exception oError)
            {
                MessageBox.Show(oError.Message);
                return false;
            }
            finally
            {
                if (connection != null)
                    connection.Close();
            }
            return true;
        }

        /// <summary>
        /// Rows are read from the standard descriptive-names XML file whatever collectionType is.
        /// The type only decides the TYPE value and which rows are deleted. An error while reading
        /// the file is shown in a message box, as a database error is.
        /// </summary>
        public bool SaveDescriptiveNamesInfoToDB(DmDatabaseType databaseType, CollectionType collectionType)
        {
            // Filled from XML below. The schema is inferred from the file, not declared here.
            DataSet descNamesDataset = new DataSet();

            SqlConnection connection = null;
            connection = new SqlConnection(DBConnMgr.GetConnectionString(databaseType));

            try
            {
                // The file is read before the connection opens, so a missing or malformed file
                // ends in the catch with the database untouched. The directory and file name are
                // joined by plain concatenation, so the directory value must end with a path
                // separator.
                descNamesDataset.ReadXml(StandardInputXmlDirectory + StandardDescriptiveNamesFileName);

                connection.Open();

                // Deletes and the copy below share this transaction.
                SqlTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                string SqlCmd = string.Empty;

                if (collectionType == CollectionType.Standard)
                    SqlCmd = "DELETE FROM MIG_MAPPING_RULES_META WHERE TYPE = 'Standard'";
                else
                    SqlCmd = "DELETE FROM MIG_MAPPING_RULES_META WHERE TYPE = 'Custom'";

                // This method deletes from and copies into MIG_MAPPING_RULES_META only.
                SqlCommand cmd = new SqlCommand(SqlCmd, connection, transaction);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();

                if (collectionType == CollectionType.Standard)
                    SqlCmd = "DELETE FROM MIG_MAPPING_RULES_META WHERE TYPE = 'Standard'";
                else
                    SqlCmd = "DELETE FROM MIG_MAPPING_RULES_META WHERE TYPE = 'Custom'";

                cmd = new SqlCommand(SqlCmd, connection, transaction);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();

                // The destination columns TABLE and FIELD are named only in the bulk copy mapping,
                // which passes them as column names rather than as SQL text.
                DataTable descNamesDataTable = new DataTable();
                descNamesDataTable.Columns.Add(new DataColumn("TYPE", typeof(string)));
                descNamesDataTable.Columns.Add(new DataColumn("TABLE", typeof(string)));
                descNamesDataTable.Columns.Add(new DataColumn("FIELD", typeof(string)));
                descNamesDataTable.Columns.Add(new DataColumn("DESCRIPTIVE_NAME", typeof(string)));
                descNamesDataTable.Columns.Add(new DataColumn("TABLE_DESCRIPTION", typeof(string)));
                descNamesDataTable.Columns.Add(new DataColumn("FIELD_DESCRIPTION", typeof(string)));

                // Tables[0] is the first table ReadXml produced. A file that yields no table makes
                // this index throw, and a record without one of the five columns read below raises
                // ArgumentException. Both cases end in the catch with nothing committed.
                foreach (DataRow row in descNamesDataset.Tables[0].Rows)
                {
                    // The enum member name, e.g. "Standard", matching the DELETE for that case.
                    string type = collectionType.ToString();
                    
                    DataRow descNamesRow = descNamesDataTable.NewRow();
                    descNamesRow["TYPE"] = type;
                    // Convert.ToString turns a DBNull, which ReadXml leaves for an element missing
                    // from a record, into an empty string.
                    descNamesRow["TABLE"] = Convert.ToString(row["Table"]);
                    descNamesRow["FIELD"] = Convert.ToString(row["Field"]);
                    descNamesRow["DESCRIPTIVE_NAME"] = Convert.ToString(row["Descriptive_Name"]);
                    descNamesRow["TABLE_DESCRIPTION"] = Convert.ToString(row["Table_Description"]);
                    descNamesRow["FIELD_DESCRIPTION"] = Convert.ToString(row["Field_Description"]);
                    descNamesDataTable.Rows.Add(descNamesRow);
                }
                // A single copy, since this method fills one table.
                BulkCopyToDB(connection, transaction, descNamesDataTable, "MIG_MAPPING_RULES_META", 
                    "TYPE,TABLE,FIELD,DESCRIPTIVE_NAME,TABLE_DESCRIPTION,FIELD_DESCRIPTION");

                // Commit, then close and null the connection so the finally block skips it.
                transaction.Commit();
                transaction = null;
                connection.Close();
                connection = null;
            }
            catch (Exception oError)
            {
                MessageBox.Show(oError.Message);
                return false;
            }
            finally
            {
                if (connection != null)
                    connection.Close();
            }
            return true;
        }

        /// <summary>
        /// Copies every row of tbl into TableName within transaction, mapping each listed column
        /// to the same-named destination column. Spaces are stripped from the list, so "TYPE, NAME"
        /// works.
        /// </summary>
        private void BulkCopyToDB(SqlConnection connection, SqlTransaction transaction, DataTable tbl, string TableName, string ColumnNames)
        {
            // Passing the caller's open connection and transaction enlists the copy in that
            // transaction, so the rows become visible only when the caller commits. This method
            // neither opens nor closes the connection.
            try
            {
                //Transfer data.  
                SqlBulkCopy sqlBulkCopy = new SqlBulkCopy(connection, SqlBulkCopyOptions.Default, transaction);                  //Bulk copy object  
                // The destination table must already exist with the mapped columns.
                sqlBulkCopy.DestinationTableName = TableName;                               //Destination table name.  

                //Mapping  
                ColumnNames = ColumnNames.Replace(" ", "");
                // For example, "TYPE, NAME" becomes "TYPE,NAME" and then {"TYPE","NAME"}. Each
                // name is mapped to the column of the same name on both sides, so a DataTable
                // column that is not listed is not copied, and a listed name missing on either
                // side makes the copy fail.
                string[] ColNamesArr = ColumnNames.Split(',');
                foreach (string ColName in ColNamesArr)
                    sqlBulkCopy.ColumnMappings.Add(ColName, ColName);
                
                // Sends every row of tbl. An empty DataTable sends nothing, which is how an empty
                // collection leaves its partition empty after the deletes.
                sqlBulkCopy.WriteToServer(tbl);                                          //Bulk copy object writes data.  
                sqlBulkCopy = null;
            }
            catch
            {
                // A bare throw rethrows the original exception, so the calling Save method's catch
                // shows its message unchanged.
                throw;
            }
        }

        /// <summary>
        /// Writes one ASCII VBScript file per distinct script name among the list mappings chosen
        /// by databaseType, with one Select Case function for each mapping that names that script,
        /// and then tells the user the output directory. It has no catch, so a file or cast error
        /// reaches the caller instead of a message box.
        /// </summary>
        public void GenerateEnumMappingScript(DmDatabaseType databaseType)
        {
            string FileLocation = null;
            ObservableCollection<object> ListMappingColl = null;

            // Here databaseType, not a CollectionType, picks both the collection and the output
            // directory. DmDatabaseType.Standard selects the standard ones, and every other value
            // selects the custom ones.
            if (databaseType == DmDatabaseType.Standard)
            {
                ListMappingColl = StandardListMappingColl;
                FileLocation = this.StandardScriptsDirectory;
            }
            else
            {
                ListMappingColl = CustomListMappingColl;
                FileLocation = this.CustomScriptsDirectory;
            }

            // A list is used so the files keep the order in which each name first appears.
            List<string> scriptFiles = new List<string>();

            // The first pass gathers distinct non-blank script names, lower-cased so that "Enums"
            // and "ENUMS" count as one file, enums.vbs.
            foreach (object o in ListMappingColl)
            {
                // A direct cast, so an element that is not a ListMapping throws
                // InvalidCastException to the caller.
                ListMapping mapping = (ListMapping)o;
                string scriptName = mapping.VBScriptName;

                if (!string.IsNullOrWhiteSpace(scriptName))
                {
                    scriptName = scriptName.ToLower();
                    if (!scriptFiles.Contains(scriptName))
                        scriptFiles.Add(scriptName);
                }
            }

            foreach (string scriptFile in scriptFiles)
            {
                // The path is built by plain concatenation, so the scripts directory must end with
                // a separator, e.g. "Scripts\" + "enums" + ".vbs". Passing false overwrites an
                // existing file, and ASCII encoding writes '?' for characters outside that range.
                StreamWriter objFilestream = new System.IO.StreamWriter(FileLocation + scriptFile + ".vbs", false, System.Text.Encoding.ASCII);

                // The second pass scans the whole collection once per file. A case-insensitive
                // compare picks the mappings whose VBScriptName matches, so a mapping named
                // "Enums" lands in enums.vbs.
                foreach (ListMapping mapping in ListMappingColl)
                {
                    if (!string.IsNullOrWhiteSpace(scriptFile) && string.Compare(mapping.VBScriptName, scriptFile, true) == 0)
                    {
                        // Each matching mapping becomes one function named VBScriptFunctionName
                        // that takes a single value.
                        objFilestream.WriteLine("Function " + mapping.VBScriptFunctionName + "( value ) ");
                        objFilestream.WriteLine("  Select Case value ");

                        foreach (ListValueMapping valueMapping in mapping.ValueMappingsList)
                        {
                            // For example, ValueID 3 described Red with ConstantID 12 described
                            // RED writes "  Case 3 'Red" and then "      F = 12 'RED", where F is
                            // the function name. The text after the apostrophe is a VBScript
                            // comment.
                            objFilestream.WriteLine("  Case " + valueMapping.ValueID.ToString() + " '" + valueMapping.ValueDescription);
                            // -1 marks a value with no target constant, and such a value is
                            // written to return 0.
                            if (valueMapping.ConstantID != -1)
                                objFilestream.WriteLine("      " + mapping.VBScriptFunctionName + " = " + valueMapping.ConstantID.ToString() + " '" + valueMapping.ConstantDescription);
                            else
                                objFilestream.WriteLine("      " + mapping.VBScriptFunctionName + " = 0 ");
                        }

                        // Case Else returns the input unchanged, so source values absent from
                        // ValueMappingsList pass through as they are.
                        objFilestream.WriteLine("  Case Else ");
                        objFilestream.WriteLine("      " + mapping.VBScriptFunctionName + " = value");
                        objFilestream.WriteLine("  End Select");
                        objFilestream.WriteLine("End Function");
                        objFilestream.WriteLine("");
                    }
                }

                // Flush and Close write the buffered text and release the file before the next
                // script is opened.
                objFilestream.Flush();
                objFilestream.Close();
                objFilestream = null;
            }
            // The message shows the directory even when no mapping named a script and so no file
            // was written.
            MessageBox.Show("Enum mapping scripts are generated under directory:\n" + FileLocation);
        }
    }
}

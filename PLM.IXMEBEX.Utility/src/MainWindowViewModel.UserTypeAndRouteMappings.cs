/*
 * Builds and edits migration mapping tables in the custom database for users, document types,
 * folder types, route system commands, EO route system commands and route steps. Each kind follows
 * one cycle: a Generate method fills its MIG_ table through stored procedures, asking first when
 * the table already holds rows, and a Load method reads the table into the matching bound
 * collection. For users, document types and folder types an AutoGenerate method assigns numbered
 * target names in memory, and the Save methods write back only rows whose RecordStatus is
 * Modified. RecordStatus is the state these steps share: AutoGenerate or an edit sets Modified,
 * and Save sets Actual only after its transaction commits. Each public method that reaches the
 * database opens its own connection with a ReadCommitted transaction and reports exceptions in a
 * message box instead of throwing.
 */
using Integration.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Represents the main window view model for the PLM.IXMEBEX.Utility application.
    /// Handles data migration, user mapping, and related operations.
    /// </summary>
    public partial class MainWindowViewModel : NotifyPropertyChangedBase
    {

        /// <summary>
        /// Generates users mapping information and stores it in the database.
        /// </summary>
        public void GenerateUsersMappingInfo()
        {
            // Declared outside the try so the finally block can see it; each normal path nulls it
            // after closing, so finally closes it only when an exception left it open.
            SqlConnection sqlConnection = null;

            #region EXTRACT OBSOLETE USERS

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                // The count check and the stored procedure share this transaction, so regeneration
                // takes effect as one unit at Commit; if anything throws first, the Close in
                // finally discards the uncommitted work.
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region INSERT USER TO OBSOLETE USER MAPPING INFO

                // Any row at all in MIG_USERS counts as earlier generated data; an empty table
                // skips the prompt and generates straight away.
                sqlCommand = "SELECT COUNT(*) AS COUNT FROM MIG_USERS";
                if (CheckIfDataAlreadyExists(sqlConnection, sqlTransaction, sqlCommand))
                {
                    // Answering Yes falls through and reruns the procedure over the existing rows;
                    // what happens to those rows is decided by the procedure.
                    MessageBoxResult verificationRes = MessageBox.Show(VerifyGeneratedDataWarningString, "Warning", MessageBoxButton.YesNo);
                    if (verificationRes.Equals(MessageBoxResult.No))
                    {
                        // Nothing has been written yet, so this commit only ends the transaction;
                        // returning here also skips the success message at the end.
                        sqlTransaction.Commit();
                        sqlTransaction = null;
                        sqlConnection.Close();
                        sqlConnection = null;
                        return;
                    }
                }

                sqlCommand = "EXEC MIG_USERS_Sp";
                // The returned rows are discarded; only the procedure's effect on MIG_USERS
                // matters here.
                DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                #endregion

            }
            catch (Exception ex)
            {
                // Returning from the catch keeps the success message below from appearing after a
                // failure.
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }
            MessageBox.Show("Users list is generated.");
            #endregion
        }

        /// <summary>
        /// Loads users mapping information from the database.
        /// </summary>
        public void LoadUsersMappingInfoFromDB()
        {
            SqlConnection sqlConnection = null;

            // Starts empty, so if the query fails the render step still runs, clears the grid and
            // adds nothing.
            List<DbRow> userMapList = new List<DbRow>();

            #region EXTRACT USER MAPPING INFO

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region GET USER MAPPING INFO
                // The inner join drops MIG_USERS rows whose USER_NAME has no match in USERS, so
                // such users never reach the grid; the ORDER BY fixes the order in which
                // AutoGenerateNewUserIDs numbers them.
                sqlCommand = "SELECT MIG_USERS.USER_NAME, USERS.FULL_NAME, MIG_USERS.LN_USER "
                           + "FROM MIG_USERS "
                           + "JOIN USERS  "
                           + "  ON USERS.USER_NAME = MIG_USERS.USER_NAME "
                           + "ORDER BY MIG_USERS.USER_NAME";

                userMapList = DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                // The transaction only wraps a read, so this commit changes nothing in the
                // database.
                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                #endregion

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }

            #region Render Data

            // Runs even after a caught exception, replacing whatever the grid held with the rows
            // just read, possibly none.
            MigUserMapColl.Clear();

            foreach (DbRow dbRow in userMapList)
            {
                // These lookups sit outside the try, so anything they throw is not reported by
                // this method's message box; the keys must match the column names selected above.
                String userName = dbRow.AttributesList["USER_NAME"];
                String fullName = dbRow.AttributesList["FULL_NAME"];
                String newUserName = dbRow.AttributesList["LN_USER"];

                // New objects replace the old ones, so a Modified status left unsaved in the grid
                // is lost on reload.
                MigUserMap userMapping = new MigUserMap();

                userMapping.UserID = userName;
                userMapping.Fullname = fullName;
                userMapping.NewUserID = newUserName;

                MigUserMapColl.Add(userMapping);
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// Automatically generates new user IDs for existing users.
        /// </summary>
        public void AutoGenerateNewUserIDs()
        {
            // Counts only renamed users, so numbers run without gaps: for rows 'system', a
            // 12-character ID and an 11-character ID in that order, the second gets USER-0 and the
            // third USER-1.
            int ln_user = 0;
            foreach (MigUserMap obj in MigUserMapColl)
            {
                //  wf_demon and system are special DM users. Hence they are not migrated to new DM.
                if (!String.IsNullOrEmpty(obj.UserID)
                    && String.Compare(obj.UserID, "system") != 0
                    && String.Compare(obj.UserID, "WF_DEMON") != 0
                    && obj.UserID.Length > 9)
                {
                    // String.Compare here is case-sensitive, so only exact 'system' and 'WF_DEMON'
                    // are skipped; IDs of nine characters or fewer keep their current NewUserID
                    // and are not marked Modified, for example a six-character ID stays as loaded.
                    obj.NewUserID = "USER-" + ln_user;
                    // Marking the row Modified is what makes SaveUsersMappingInfoToDB write it, as
                    // an edit of the row does.
                    obj.RecordStatus = RecordStatus.Modified;
                    // A rerun starts again at USER-0 and renumbers every qualifying row in current
                    // collection order, so earlier generated numbers can shift.
                    ln_user++;
                }
            }
        }

        /// <summary>
        /// Saves users mapping information to the database.
        /// </summary>
        public void SaveUsersMappingInfoToDB()
        {
            SqlConnection sqlConnection = null;

            #region SAVE USER MAPPING INFO

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region UPDATE USER MAPPING INFO

                // Two statements in one batch share the parameters: the first sets the user's own
                // target name, the second sets the replacement target on every row where this user
                // is the REPL_USER_NAME.
                sqlCommand = "UPDATE MIG_USERS SET LN_USER = @newUserName WHERE USER_NAME = @userName; "
                           + "UPDATE MIG_USERS SET LN_REPL_USER = @newUserName WHERE REPL_USER_NAME = @userName; ";

                // Rows are collected here and marked Actual only after Commit, so a failure before
                // Commit leaves every row Modified for the next save.
                List<MigUserMap> savedRows = new List<MigUserMap>();
                foreach (MigUserMap obj in MigUserMapColl)
                {
                    if (obj.RecordStatus == RecordStatus.Modified)
                    {
                        // One command per Modified row, all in the same transaction; rows with any
                        // other status are never sent.
                        SqlCommand cmd = new SqlCommand(sqlCommand, sqlConnection, sqlTransaction);
                        cmd.Parameters.Add("@userName", SqlDbType.VarChar).Value = obj.UserID;
                        cmd.Parameters.Add("@newUserName", SqlDbType.VarChar).Value = obj.NewUserID;
                        cmd.CommandType = CommandType.Text;

                        // The affected count covers both UPDATE statements, so a row counts as
                        // saved if either matched; a row whose name matches neither USER_NAME nor
                        // REPL_USER_NAME stays Modified.
                        if (cmd.ExecuteNonQuery() > 0)
                        {
                            savedRows.Add(obj);
                        }
                    }
                }

                // All updates become visible together here; the status reset below runs only after
                // this succeeds.
                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                foreach (MigUserMap obj in savedRows)
                {
                    obj.RecordStatus = RecordStatus.Actual;
                }

                #endregion

            }
            catch (Exception ex)
            {
                // An exception skips the status reset, so the rows stay Modified, and the
                // uncommitted updates are discarded when finally closes the connection.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }

            #endregion
        }

        /// <summary>
        /// Checks if data already exists in a database table.
        /// </summary>
        /// <param name="sqlConnection">The SQL connection.</param>
        /// <param name="sqlTransaction">The SQL transaction.</param>
        /// <param name="commandString">The SQL command to execute.</param>
        /// <returns>True if data exists; otherwise, false.</returns>
        private bool CheckIfDataAlreadyExists(SqlConnection sqlConnection, SqlTransaction sqlTransaction, string commandString)
        {
            // Runs on the caller's connection and transaction, so the count sees the same data the
            // caller's later steps will change.
            SqlCommand cmd = new SqlCommand(commandString, sqlConnection, sqlTransaction);
            // ExecuteScalar returns the first column of the first row; for SELECT COUNT(*) that is
            // the row count, so 0 gives false and 3 gives true.
            int count = Convert.ToInt32(cmd.ExecuteScalar());
            cmd.Dispose();

            if (count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Generates document types mapping information and stores it in the database.
        /// </summary>
        public void GenerateDocumentTypesMappingInfo()
        {
            SqlConnection sqlConnection = null;

            #region EXTRACT OBSOLETE DOCUMENT TYPES

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region INSERT DOCUMENT TYPES TO OBSOLETE DOCUMENT TYPES MAPPING INFO

                // Same guard as for users: any row in MIG_DOC_TYPE triggers the Yes/No prompt
                // before regenerating.
                sqlCommand = "SELECT COUNT(*) AS COUNT FROM MIG_DOC_TYPE";
                if (CheckIfDataAlreadyExists(sqlConnection, sqlTransaction, sqlCommand))
                {
                    MessageBoxResult verificationRes = MessageBox.Show(VerifyGeneratedDataWarningString, "Warning", MessageBoxButton.YesNo);
                    if (verificationRes.Equals(MessageBoxResult.No))
                    {
                        sqlTransaction.Commit();
                        sqlTransaction = null;
                        sqlConnection.Close();
                        sqlConnection = null;
                        return;
                    }
                }

                // The standard mapping procedure runs first and MIG_DOC_TYPE_Sp second; both sit
                // in one transaction, so if the second throws, the first one's work is discarded
                // as well.
                sqlCommand = "EXEC MIG_CREATE_ENTRIES_IN_MIG_STANDARD_DOC_TYPE_MAPPING_Sp";
                DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                sqlCommand = "EXEC MIG_DOC_TYPE_Sp";
                DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                #endregion

            }
            catch (Exception ex)
            {
                // Returning here skips the success message; the open transaction is discarded when
                // finally closes the connection.
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }
            MessageBox.Show("Document Types list is generated.");
            #endregion
        }

        /// <summary>
        /// Loads document types mapping information from the database.
        /// </summary>
        public void LoadDocumentTypesMappingInfoFromDB()
        {
            SqlConnection sqlConnection = null;

            List<DbRow> documentTypeMapList = new List<DbRow>();

            #region EXTRACT DOCUMENT TYPES MAPPING INFO

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region GET DOCUMENT TYPES MAPPING INFO

                sqlCommand = "SELECT VALUE_ID, SHORT_DESCR, LN_DOC_TYPE, LN_DESC, IS_PD_MASTER_DATA "
                           + "FROM MIG_DOC_TYPE "
                           + "ORDER BY VALUE_ID";

                documentTypeMapList = DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                #endregion

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }

            #region Render Data

            // Runs even if the query failed, leaving an empty grid in that case.
            MigDocTypeColl.Clear();

            foreach (DbRow dbRow in documentTypeMapList)
            {
                String value_id = dbRow.AttributesList["VALUE_ID"];
                String shortDescription = dbRow.AttributesList["SHORT_DESCR"];
                String ln_doc_type = dbRow.AttributesList["LN_DOC_TYPE"];
                String lnDescription = dbRow.AttributesList["LN_DESC"];
                String isPdMasterData = dbRow.AttributesList["IS_PD_MASTER_DATA"];

                MigDocType documentType = new MigDocType();

                documentType.ValueID = value_id;
                documentType.ShortDescription = shortDescription;
                documentType.LnDocumentType = ln_doc_type;
                documentType.LnDescription = lnDescription;
                documentType.IsPdMasterData = isPdMasterData;

                MigDocTypeColl.Add(documentType);
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Automatically generates new document types for existing document types.
        /// </summary>
        public void AutoGenerateDocumentTypes()
        {
            // A row is renamed unless its short description is non-empty, at most 30 characters
            // long and IS_PD_MASTER_DATA equals 'true' in any case. For example, 'TRUE' with a
            // 12-character description keeps its target; 'false', an empty description or a
            // 31-character description each take the next number.
            int ln_doc_type = 0;
            foreach (MigDocType obj in MigDocTypeColl)
            {
                // The empty check comes before the Length test in the ||, so a null description
                // never reaches .Length.
                if ((!String.IsNullOrEmpty(obj.ShortDescription) && String.Compare(obj.IsPdMasterData, "true", true) != 0)
                    || String.IsNullOrEmpty(obj.ShortDescription) || obj.ShortDescription.Length > 30)
                {
                    // Names run DOC_TYPE-0, DOC_TYPE-1 and so on in collection order, and a rerun
                    // starts again at 0.
                    obj.LnDocumentType = "DOC_TYPE-" + ln_doc_type;
                    obj.RecordStatus = RecordStatus.Modified;
                    ln_doc_type++;
                }
            }
        }

        /// <summary>
        /// Saves document types mapping information to the database.
        /// </summary>
        public void SaveDocumentTypesMappingInfoToDB()
        {
            SqlConnection sqlConnection = null;

            #region SAVE DOCUMENT TYPES MAPPING INFO

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));

            // The duplicate check runs on the in-memory collection before the connection is
            // opened; on failure nothing is written and every Modified flag stays set.
            if (!ValidateTargetDocType())
            {
                MessageBox.Show("Duplicates in Field 'Target - Document Type' not allowed.");
                return;
            }

            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region UPDATE DOCUMENT TYPES MAPPING INFO

                // VALUE_ID alone identifies the row, so only LN_DOC_TYPE is written; other grid
                // fields are not saved here.
                sqlCommand = "UPDATE MIG_DOC_TYPE SET LN_DOC_TYPE = @ln_doc_type WHERE VALUE_ID = @value_id ";

                List<MigDocType> savedRows = new List<MigDocType>();
                foreach (MigDocType obj in MigDocTypeColl)
                {
                    if (obj.RecordStatus == RecordStatus.Modified)
                    {
                        SqlCommand cmd = new SqlCommand(sqlCommand, sqlConnection, sqlTransaction);
                        cmd.Parameters.Add("@ln_doc_type", SqlDbType.VarChar).Value = obj.LnDocumentType;
                        // ValueID is held as text but bound as int, so a non-numeric value throws
                        // here; the catch reports it and the updates already sent are discarded
                        // with the transaction.
                        cmd.Parameters.Add("@value_id", SqlDbType.Int).Value = int.Parse(obj.ValueID);
                        cmd.CommandType = CommandType.Text;

                        // Zero rows affected, for example a VALUE_ID no longer in MIG_DOC_TYPE,
                        // leaves the row Modified.
                        if (cmd.ExecuteNonQuery() > 0)
                        {
                            savedRows.Add(obj);
                        }
                    }
                }

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                foreach (MigDocType obj in savedRows)
                {
                    obj.RecordStatus = RecordStatus.Actual;
                }

                #endregion

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }

            #endregion
        }


        /// <summary>
        /// Validating whether duplicate target Doc types exist
        /// </summary>
        /// <returns>bool TRUE or FALSE</returns>
        private Boolean ValidateTargetDocType()
        {
            // Compares the row count with the number of distinct targets: five rows with targets
            // A, B, B, C, D give four distinct, so the check fails. All rows count, not just
            // modified ones, equality is case-sensitive, and two rows both null or both empty also
            // fail.
            var legacyDocTypeTotalRows = MigDocTypeColl.Count;
            var uniqueDocTypeCount = MigDocTypeColl.Cast<MigDocType>().AsEnumerable().Select(dt => dt.LnDocumentType).Distinct().ToList().Count;
            if (legacyDocTypeTotalRows == uniqueDocTypeCount)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Generates folder types mapping information and stores it in the database.
        /// </summary>
        public void GenerateFolderTypesMappingInfo()
        {
            SqlConnection sqlConnection = null;

            #region EXTRACT OBSOLETE FOLDER TYPES

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region INSERT FOLDER TYPES TO OBSOLETE FOLDER TYPES MAPPING INFO

                // Any existing row in MIG_FOLDER_TYPE triggers the regenerate prompt.
                sqlCommand = "SELECT COUNT(*) AS COUNT FROM MIG_FOLDER_TYPE";
                if (CheckIfDataAlreadyExists(sqlConnection, sqlTransaction, sqlCommand))
                {
                    MessageBoxResult verificationRes = MessageBox.Show(VerifyGeneratedDataWarningString, "Warning", MessageBoxButton.YesNo);
                    if (verificationRes.Equals(MessageBoxResult.No))
                    {
                        sqlTransaction.Commit();
                        sqlTransaction = null;
                        sqlConnection.Close();
                        sqlConnection = null;
                        return;
                    }
                }

                // Both procedures run in order in one transaction, so both commit together or a
                // failure in either discards both.
                sqlCommand = "EXEC MIG_CREATE_ENTRIES_IN_MIG_STANDARD_FOLDER_TYPE_MAPPING_Sp";
                DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                sqlCommand = "EXEC MIG_FOLDER_TYPE_Sp";
                DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                #endregion

            }
            catch (Exception ex)
            {
                // Returning here skips the success message below.
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }
            MessageBox.Show("Folder Types list is generated.");
            #endregion
        }

        /// <summary>
        /// Loads folder types mapping information from the database.
        /// </summary>
        public void LoadFolderTypesMappingInfoFromDB()
        {
            SqlConnection sqlConnection = null;

            List<DbRow> folderTypeMapList = new List<DbRow>();

            #region EXTRACT FOLDER TYPES MAPPING INFO

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region GET FOLDER TYPES MAPPING INFO

                // ORDER BY VALUE_ID fixes the order in which AutoGenerateFolderTypes numbers rows.
                sqlCommand = "SELECT VALUE_ID, SHORT_DESCR, LN_FOLDER_TYPE, LN_DESC, IS_PD_MASTER_DATA FROM MIG_FOLDER_TYPE ORDER BY VALUE_ID";

                folderTypeMapList = DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                #endregion

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }

            #region Render Data

            // Runs after a failed query too, leaving an empty grid.
            MigFolderTypeColl.Clear();

            foreach (DbRow dbRow in folderTypeMapList)
            {
                String value_id = dbRow.AttributesList["VALUE_ID"];
                String shortDescription = dbRow.AttributesList["SHORT_DESCR"];
                String ln_folder_type = dbRow.AttributesList["LN_FOLDER_TYPE"];
                String lnDescription = dbRow.AttributesList["LN_DESC"];
                String isPdMasterData = dbRow.AttributesList["IS_PD_MASTER_DATA"];

                MigFolderType folderType = new MigFolderType();

                folderType.ValueID = value_id;
                folderType.ShortDescription = shortDescription;
                folderType.LnFolderType = ln_folder_type;
                folderType.LnDescription = lnDescription;
                folderType.IsPdMasterData = isPdMasterData;

                MigFolderTypeColl.Add(folderType);
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// Automatically generates new folder types for existing folder types.
        /// </summary>
        public void AutoGenerateFolderTypes()
        {
            // Same rule as for document types: a row keeps its target only when the short
            // description is non-empty, at most 30 characters and IS_PD_MASTER_DATA is 'true' in
            // any case; every other row takes the next FOLDER_TYPE number.
            int ln_folder_type = 0;
            foreach (MigFolderType obj in MigFolderTypeColl)
            {
                if ((!String.IsNullOrEmpty(obj.ShortDescription) && String.Compare(obj.IsPdMasterData, "true", true) != 0) || String.IsNullOrEmpty(obj.ShortDescription) || obj.ShortDescription.Length > 30)
                {
                    // Numbering restarts at FOLDER_TYPE-0 on each run and follows collection
                    // order.
                    obj.LnFolderType = "FOLDER_TYPE-" + ln_folder_type;
                    obj.RecordStatus = RecordStatus.Modified;
                    ln_folder_type++;
                }
            }
        }

        /// <summary>
        /// Saves folder types mapping information to the database.
        /// </summary>
        public void SaveFolderTypesMappingInfoToDB()
        {
            SqlConnection sqlConnection = null;

            #region SAVE FOLDER TYPES MAPPING INFO

            // No uniqueness check on LnFolderType runs before these updates, so duplicate targets
            // are written as given.
            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region UPDATE FOLDER TYPES MAPPING INFO

                sqlCommand = "UPDATE MIG_FOLDER_TYPE SET LN_FOLDER_TYPE = @ln_folder_type WHERE VALUE_ID = @value_id ";

                List<MigFolderType> savedRows = new List<MigFolderType>();
                foreach (MigFolderType obj in MigFolderTypeColl)
                {
                    if (obj.RecordStatus == RecordStatus.Modified)
                    {
                        SqlCommand cmd = new SqlCommand(sqlCommand, sqlConnection, sqlTransaction);
                        cmd.Parameters.Add("@ln_folder_type", SqlDbType.VarChar).Value = obj.LnFolderType;
                        // A non-numeric ValueID throws here; the catch reports it and the
                        // uncommitted updates are discarded.
                        cmd.Parameters.Add("@value_id", SqlDbType.Int).Value = int.Parse(obj.ValueID);
                        cmd.CommandType = CommandType.Text;

                        // A row whose VALUE_ID matches nothing stays Modified and is retried on
                        // the next save.
                        if (cmd.ExecuteNonQuery() > 0)
                        {
                            savedRows.Add(obj);
                        }
                    }
                }

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                foreach (MigFolderType obj in savedRows)
                {
                    obj.RecordStatus = RecordStatus.Actual;
                }

                #endregion

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }

            #endregion
        }

        /// <summary>
        /// Generates route system command mapping information and stores it in the database.
        /// </summary>
        public void GenerateRouteSysCmdMappingInfo()
        {
            SqlConnection sqlConnection = null;

            #region CREATE MIG_CORRECT_RT_SYS_CMD WHERE NOT EXISTS

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region INSERT DATA TO CORRECT ROUTE SYSTEM COMMAND MIGRATION TABLE

                // Any row in MIG_CORRECT_RT_SYS_CMD triggers the regenerate prompt.
                sqlCommand = "SELECT COUNT(*) AS COUNT FROM MIG_CORRECT_RT_SYS_CMD";
                if (CheckIfDataAlreadyExists(sqlConnection, sqlTransaction, sqlCommand))
                {
                    MessageBoxResult verificationRes = MessageBox.Show(VerifyGeneratedDataWarningString, "Warning", MessageBoxButton.YesNo);
                    if (verificationRes.Equals(MessageBoxResult.No))
                    {
                        #region Commit and Return

                        sqlTransaction.Commit();
                        sqlTransaction = null;
                        sqlConnection.Close();
                        sqlConnection = null;

                        #endregion

                        return;
                    }
                }

                // The single procedure fills the table; its result rows are discarded.
                sqlCommand = "EXEC MIG_CORRECT_RT_SYS_CMD_Sp";
                DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                #region Commit, Close & Dispose

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                #endregion

                #endregion
            }
            catch (Exception ex)
            {
                // Returning here keeps the success message from showing after a failure.
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }
            MessageBox.Show("Route System Command list is generated.");
            #endregion
        }

        /// <summary>
        /// Loads route system command mapping information from the database.
        /// </summary>
        public void LoadRouteSysCmdMappingInfoFromDB()
        {
            SqlConnection sqlConnection = null;

            List<DbRow> routeSysCmdMapList = new List<DbRow>();

            #region EXTRACT ROUTE SYS CMD MAPPING INFO

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region GET ROUTE SYS CMD MAPPING INFO

                // Ordered only by ROUTE_ID, so the order of steps within one route is whatever the
                // server returns.
                sqlCommand = "SELECT ROUTE_ID, STEP_ID, SYSTEM_CMD_TEXT, NEW_SYSTEM_CMD_TEXT FROM MIG_CORRECT_RT_SYS_CMD ORDER BY ROUTE_ID";

                routeSysCmdMapList = DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                #endregion

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }

            #region Render Data

            // Runs after a failed query too, leaving the grid empty.
            MigRouteSysCommandColl.Clear();

            foreach (DbRow dbRow in routeSysCmdMapList)
            {
                String routeId = dbRow.AttributesList["ROUTE_ID"];
                String stepId = dbRow.AttributesList["STEP_ID"];
                String sysCmdText = dbRow.AttributesList["SYSTEM_CMD_TEXT"];
                String newSysCmdText = dbRow.AttributesList["NEW_SYSTEM_CMD_TEXT"];

                MigRouteSystem routeSys = new MigRouteSystem();

                routeSys.RouteID = routeId;
                routeSys.StepID = stepId;
                routeSys.SystemCmdText = sysCmdText;
                routeSys.NewSystemCmdText = newSysCmdText;

                MigRouteSysCommandColl.Add(routeSys);
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// Saves route system command information to the database.
        /// </summary>
        public void SaveRouteSysCmdInfoToDB()
        {
            SqlConnection sqlConnection = null;

            #region SAVE ROUTE SYS CMD MAPPING INFO

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region UPDATE ROUTE SYS CMD MAPPING INFO

                // Rows are matched on route, step and SYSTEM_CMD_TEXT together, so a step with
                // several commands updates only the matching one; every table row sharing all
                // three values gets the new text.
                sqlCommand = "UPDATE MIG_CORRECT_RT_SYS_CMD SET NEW_SYSTEM_CMD_TEXT = @newSysCmd WHERE ROUTE_ID = @routeId AND STEP_ID = @stepId AND SYSTEM_CMD_TEXT = @sysCmdText ";

                List<MigRouteSystem> savedRows = new List<MigRouteSystem>();
                foreach (MigRouteSystem obj in MigRouteSysCommandColl)
                {
                    if (obj.RecordStatus == RecordStatus.Modified)
                    {
                        SqlCommand cmd = new SqlCommand(sqlCommand, sqlConnection, sqlTransaction);
                        cmd.Parameters.Add("@newSysCmd", SqlDbType.VarChar).Value = obj.NewSystemCmdText;
                        cmd.Parameters.Add("@routeId", SqlDbType.VarChar).Value = obj.RouteID;
                        cmd.Parameters.Add("@stepId", SqlDbType.VarChar).Value = obj.StepID;
                        cmd.Parameters.Add("@sysCmdText", SqlDbType.VarChar).Value = obj.SystemCmdText;
                        cmd.CommandType = CommandType.Text;

                        // If none of the three key values match a table row, nothing is updated
                        // and the grid row stays Modified.
                        if (cmd.ExecuteNonQuery() > 0)
                        {
                            savedRows.Add(obj);
                        }
                    }
                }

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                foreach (MigRouteSystem obj in savedRows)
                {
                    obj.RecordStatus = RecordStatus.Actual;
                }

                #endregion

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }

            #endregion
        }

        /// <summary>
        /// Generates the EO Route System Command mapping info and inserts data into MIG_CORRECT_EO_RT_SYS_CMD if it does not exist.
        /// </summary>
        public void GenerateEoRouteSysCmdMappingInfo()
        {
            SqlConnection sqlConnection = null;

            #region CREATE MIG_CORRECT_EO_RT_SYS_CMD WHERE NOT EXISTS

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region INSERT DATA TO CORRECT ROUTE SYSTEM COMMAND MIGRATION TABLE

                // Any row in MIG_CORRECT_EO_RT_SYS_CMD triggers the regenerate prompt.
                sqlCommand = "SELECT COUNT(*) AS COUNT FROM MIG_CORRECT_EO_RT_SYS_CMD";
                if (CheckIfDataAlreadyExists(sqlConnection, sqlTransaction, sqlCommand))
                {
                    MessageBoxResult verificationRes = MessageBox.Show(VerifyGeneratedDataWarningString, "Warning", MessageBoxButton.YesNo);
                    if (verificationRes.Equals(MessageBoxResult.No))
                    {
                        #region Commit and Return

                        sqlTransaction.Commit();
                        sqlTransaction = null;
                        sqlConnection.Close();
                        sqlConnection = null;

                        #endregion

                        return;
                    }
                }

                // The single procedure fills the EO table; its result rows are discarded.
                sqlCommand = "EXEC MIG_CORRECT_EO_RT_SYS_CMD_Sp";
                DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                #region Commit, Close & Dispose

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                #endregion

                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }
            // Reached only after Commit succeeded; a No answer or an exception returns before
            // this.
            MessageBox.Show("EO Route System Command list is generated.");
            #endregion
        }

        /// <summary>
        /// This method loads EO Route System Command mapping info from the database.
        /// </summary>
        public void LoadEoRouteSysCmdMappingInfoFromDB()
        {
            SqlConnection sqlConnection = null;

            List<DbRow> routeSysCmdMapList = new List<DbRow>();

            #region EXTRACT ROUTE SYS CMD MAPPING INFO

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region GET ROUTE SYS CMD MAPPING INFO

                // DISTINCT makes rows identical in all five selected columns appear once in the
                // grid.
                sqlCommand = "SELECT distinct EO_ID, ROUTE_ID, STEP_ID, SYSTEM_CMD_TEXT, NEW_SYSTEM_CMD_TEXT FROM MIG_CORRECT_EO_RT_SYS_CMD ORDER BY ROUTE_ID, STEP_ID, SYSTEM_CMD_TEXT";

                routeSysCmdMapList = DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                #endregion

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }

            #region Render Data

            // Runs after a failed query too, leaving the grid empty.
            MigEORouteSysCommandColl.Clear();

            foreach (DbRow dbRow in routeSysCmdMapList)
            {
                String routeId = dbRow.AttributesList["ROUTE_ID"];
                String stepId = dbRow.AttributesList["STEP_ID"];
                String sysCmdText = dbRow.AttributesList["SYSTEM_CMD_TEXT"];
                String newSysCmdText = dbRow.AttributesList["NEW_SYSTEM_CMD_TEXT"];

                MigEORouteSystem routeSys = new MigEORouteSystem();

                routeSys.EOID = dbRow.AttributesList["EO_ID"];
                routeSys.RouteID = routeId;
                routeSys.StepID = stepId;
                routeSys.SystemCmdText = sysCmdText;
                routeSys.NewSystemCmdText = newSysCmdText;

                MigEORouteSysCommandColl.Add(routeSys);
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// This method saves the EO Route System Command mapping information to the database.
        /// </summary>
        public void SaveEoRouteSysCmdInfoToDB()
        {
            SqlConnection sqlConnection = null;

            #region SAVE ROUTE SYS CMD MAPPING INFO

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region UPDATE ROUTE SYS CMD MAPPING INFO
                // SYSTEM_CMD_TEXT is not in this WHERE, so saving one grid row sets
                // NEW_SYSTEM_CMD_TEXT on every command of that EO, route and step. If two grid
                // rows of the same step are both Modified, the later one in the collection
                // overwrites the earlier inside the transaction.
                sqlCommand = "UPDATE MIG_CORRECT_EO_RT_SYS_CMD SET NEW_SYSTEM_CMD_TEXT = @newSysCmd WHERE EO_ID = @eoId AND ROUTE_ID = @routeId AND STEP_ID = @stepId ";

                List<MigEORouteSystem> savedRows = new List<MigEORouteSystem>();
                foreach (MigEORouteSystem obj in MigEORouteSysCommandColl)
                {
                    if (obj.RecordStatus == RecordStatus.Modified)
                    {
                        SqlCommand cmd = new SqlCommand(sqlCommand, sqlConnection, sqlTransaction);
                        cmd.Parameters.Add("@newSysCmd", SqlDbType.VarChar).Value = obj.NewSystemCmdText;
                        cmd.Parameters.Add("@eoId", SqlDbType.VarChar).Value = obj.EOID;
                        cmd.Parameters.Add("@routeId", SqlDbType.VarChar).Value = obj.RouteID;
                        cmd.Parameters.Add("@stepId", SqlDbType.VarChar).Value = obj.StepID;
                        cmd.CommandType = CommandType.Text;

                        // Zero rows affected leaves the row Modified; more than zero marks it
                        // saved even when several table rows changed.
                        if (cmd.ExecuteNonQuery() > 0)
                        {
                            savedRows.Add(obj);
                        }
                    }
                }

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                foreach (MigEORouteSystem obj in savedRows)
                {
                    obj.RecordStatus = RecordStatus.Actual;
                }

                #endregion

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }

            #endregion
        }

        /// <summary>
        /// These methods generats Route Step Data Mapping info
        /// </summary>
        public void GenerateRouteStepDataMappingInfo()
        {
            SqlConnection sqlConnection = null;

            #region CREATE MIG_CORRECT_ROUTE_STEP WHERE NOT EXISTS

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region INSERT DATA TO CORRECT ROUTE STEP MIGRATION TABLE

                // Any row in MIG_CORRECT_ROUTE_STEP triggers the regenerate prompt.
                sqlCommand = "SELECT COUNT(*) AS COUNT FROM MIG_CORRECT_ROUTE_STEP";
                if (CheckIfDataAlreadyExists(sqlConnection, sqlTransaction, sqlCommand))
                {
                    MessageBoxResult verificationRes = MessageBox.Show(VerifyGeneratedDataWarningString, "Warning", MessageBoxButton.YesNo);
                    if (verificationRes.Equals(MessageBoxResult.No))
                    {
                        #region Commit and Return

                        sqlTransaction.Commit();
                        sqlTransaction = null;
                        sqlConnection.Close();
                        sqlConnection = null;

                        #endregion

                        return;
                    }
                }

                // The procedure fills the route step table in the open transaction, which commits
                // just below.
                sqlCommand = "EXEC MIG_CORRECT_ROUTE_STEP_Sp";
                DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }
            // Shown only when the procedure ran and committed.
            MessageBox.Show("Route Step Data list is generated.");
            #endregion

        }

        /// <summary>
        /// Loads Route Step Data mapping info from the database.
        /// </summary>
        public void LoadRouteStepDataMappingInfoFromDB()
        {
            SqlConnection sqlConnection = null;

            List<DbRow> routeStepMapList = new List<DbRow>();

            #region EXTRACT ROUTE STEP MAPPING INFO

            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);

                String sqlCommand = String.Empty;

                #region GET ROUTE STEP MAPPING INFO

                // Ordered only by ROUTE_ID, so step order within a route is not fixed by this
                // query.
                sqlCommand = "SELECT ROUTE_ID, STEP_TYPE, STEP_ID, NEW_STEP_ID FROM MIG_CORRECT_ROUTE_STEP ORDER BY ROUTE_ID";

                routeStepMapList = DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlCommand);

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                sqlConnection = null;

                #endregion

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }

            #region Render Data

            // Runs even after a failed query, replacing the grid's rows with what was read,
            // possibly none.
            MigRouteStepColl.Clear();

            foreach (DbRow dbRow in routeStepMapList)
            {
                String routeId = dbRow.AttributesList["ROUTE_ID"];
                String stepType = dbRow.AttributesList["STEP_TYPE"];
                String stepId = dbRow.AttributesList["STEP_ID"];
                String newStepId = dbRow.AttributesList["NEW_STEP_ID"];

                MigRouteStep routeStep = new MigRouteStep();

                routeStep.RouteID = routeId;
                routeStep.StepType = stepType;
                routeStep.StepID = stepId;
                routeStep.NewStepID = newStepId;

                MigRouteStepColl.Add(routeStep);
            }
            #endregion

            #endregion
        }


    }
}

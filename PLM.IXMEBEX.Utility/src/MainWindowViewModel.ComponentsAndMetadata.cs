/*
 * Moves migration data between the view model's collections and the SQL Server database named by
 * DBConnMgr's Custom connection string. The route-step save methods send only items flagged
 * NewlyModified as parameterized UPDATEs inside one transaction, and flip those items to Existing
 * once the commit has gone through. The load methods query a table, clear the bound collection and
 * rebuild it from each DbRow's column-name dictionary. Component create and delete, pre-conversion
 * procedures and metadata saving run on a new STA thread kept in TasksProcessingThread, and report
 * progress through IsBusy, a progress-text property and each item's Status. Most failures are
 * shown in a MessageBox instead of being thrown to the caller.
 */
using DocumentFormat.OpenXml.Packaging;
using Integration.Controls;
using SS = DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Configuration;


namespace PLM.IXMEBEX.Utility
{
    public partial class MainWindowViewModel : NotifyPropertyChangedBase
    {
        #region Save-Business Objects-To-DB

        /// <summary>
        /// Writes edited NEW_STEP_ID values from MigRouteStepColl back to MIG_CORRECT_ROUTE_STEP,
        /// matching rows on ROUTE_ID and STEP_ID. Every update runs in one ReadCommitted
        /// transaction. If anything throws before Commit, the finally block closes the connection
        /// with the transaction still open, and none of the updates are kept.
        /// </summary>
        public void SaveRouteStepDataInfoToDB()
        {
            SqlConnection sqlCon = null;
            sqlCon = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlCon.Open();
                SqlTransaction sqlTransaction = sqlCon.BeginTransaction(IsolationLevel.ReadCommitted);

                // One parameterized statement text is shared by every command in the loop. Only
                // the bound values change from item to item.
                var sql = string.Empty;
                sql = "UPDATE MIG_CORRECT_ROUTE_STEP SET NEW_STEP_ID = @newStepId " +
                    "WHERE ROUTE_ID = @routeId " +
                    "AND STEP_ID = @stepId ";

                var lstSavedObjs = new List<MigRouteStep>();
                foreach (MigRouteStep obj in MigRouteStepColl)
                {
                    // Items still marked Existing are skipped. If nothing was edited, the
                    // transaction is opened and committed with no statements in it.
                    if (obj.RecordStatus == RecordStatus.NewlyModified)
                    {
                        SqlCommand sqlComm = new SqlCommand(sql, sqlCon, sqlTransaction);
                        // A null NewStepID is not sent as SQL NULL. ADO.NET treats a parameter
                        // whose Value is null as not supplied, so the command throws, and the
                        // catch leaves the whole save uncommitted.
                        sqlComm.Parameters.Add("@newStepId", SqlDbType.VarChar).Value = obj.NewStepID;
                        sqlComm.Parameters.Add("@routeId", SqlDbType.VarChar).Value = obj.RouteID;
                        sqlComm.Parameters.Add("@stepId", SqlDbType.VarChar).Value = obj.StepID;

                        sqlComm.CommandType = CommandType.Text;
                        // A count of zero means no row had that route and step pair. The item is
                        // then not collected, so it stays NewlyModified and is sent again on the
                        // next save.
                        if (sqlComm.ExecuteNonQuery() > 0)
                        {
                            // Marked as existing after the commit, as it is successfully updated in Database...
                            lstSavedObjs.Add(obj);
                        }
                    }
                }
                sqlTransaction.Commit();
                // Setting sqlCon to null tells the finally block the connection is already closed.
                // On the error path it stays set, and finally closes it.
                sqlTransaction = null;
                sqlCon.Close();
                sqlCon = null;
                // Statuses change only after Commit has returned. If the commit itself throws,
                // every item keeps NewlyModified and the next save retries them all.
                foreach (MigRouteStep obj in lstSavedObjs)
                    obj.RecordStatus = RecordStatus.Existing;
            }
            catch (Exception ex)
            {
                // The error is shown and swallowed, so the caller gets no signal that the save
                // failed.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlCon != null)
                    sqlCon.Close();
            }
        }

        /// <summary>
        /// Fills MIG_CORRECT_EO_ROUTE_STEP by running the stored procedure
        /// MIG_CORRECT_EO_ROUTE_STEP_Sp. If the table already holds rows, it asks the user first
        /// and lets them cancel.
        /// </summary>
        public void GenerateEoRouteStepDataMappingInfo()
        {
            SqlConnection sqlCon = null;
            List<DbRow> lstDbRows = new List<DbRow>();
            sqlCon = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlCon.Open();
                SqlTransaction sqlTransaction = sqlCon.BeginTransaction(IsolationLevel.ReadCommitted);

                //Check if data exists...
                var sql = string.Empty;
                sql = "SELECT COUNT(*) AS COUNT FROM MIG_CORRECT_EO_ROUTE_STEP";
                // Runs the COUNT query on the same connection and transaction. A true result leads
                // to the Yes/No warning, and a false result goes straight to the procedure.
                if (CheckIfDataAlreadyExists(sqlCon, sqlTransaction, sql))
                {
                    // Answering No commits the still-empty transaction, closes the connection and
                    // returns. Neither the procedure nor the closing message runs.
                    if (MessageBox.Show(VerifyGeneratedDataWarningString, "Warning", MessageBoxButton.YesNo).Equals(MessageBoxResult.No))
                    {
                        sqlTransaction.Commit();
                        sqlTransaction = null;
                        sqlCon.Close();
                        sqlCon = null;
                        return;
                    }
                }

                // The procedure runs inside the transaction, and any rows it returns are ignored.
                // Its changes last only because of the Commit that follows.
                sql = "EXEC MIG_CORRECT_EO_ROUTE_STEP_Sp";
                DBConnMgr.QueryDB(sqlCon, sqlTransaction, sql);

                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlCon.Close();
                sqlCon = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (sqlCon != null)
                    sqlCon.Close();
            }
            // Shown only after the procedure ran; the early return and an exception both skip it.
            MessageBox.Show($"EO Route Step Data list is generated.");
        }

        /// <summary>
        /// Replaces MigEORouteStepColl with the DISTINCT five-column rows of
        /// MIG_CORRECT_EO_ROUTE_STEP. The rows are sorted by route, then step type, then step id,
        /// so one route's steps sit together in the list.
        /// </summary>
        public void LoadEORouteStepDataMappingInfoFromDB()
        {
            SqlConnection sqlCon = null;
            var lstDbRows = new List<DbRow>();
            sqlCon = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlCon.Open();
                SqlTransaction sqlTransaction = sqlCon.BeginTransaction(IsolationLevel.ReadCommitted);

                string sql = string.Empty;
                sql = $"SELECT distinct EO_ID, ROUTE_ID, STEP_TYPE, STEP_ID, NEW_STEP_ID FROM MIG_CORRECT_EO_ROUTE_STEP ORDER BY ROUTE_ID, STEP_TYPE, STEP_ID";
                // The read still goes through a transaction. The Commit only ends it, since
                // nothing was written.
                lstDbRows = DBConnMgr.QueryDB(sqlCon, sqlTransaction, sql);
                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlCon.Close();
                sqlCon = null;
            }
            catch (Exception ex)
            {
                // After a failure lstDbRows is still the empty list made at the start. The code
                // below therefore clears the collection and leaves it empty, instead of keeping
                // the old contents.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlCon != null)
                    sqlCon.Close();
            }

            // The collection is cleared before refilling, so loading twice does not duplicate
            // items. Every item is a new MigEORouteStep object.
            MigEORouteStepColl.Clear();
            foreach (DbRow dbRow in lstDbRows)
            {
                // The keys are the column names in the SELECT above. Renaming a column there means
                // changing these lookups too.
                var routeId = dbRow.AttributesList["ROUTE_ID"];
                var stepType = dbRow.AttributesList["STEP_TYPE"];
                var stepId = dbRow.AttributesList["STEP_ID"];
                var newStepId = dbRow.AttributesList["NEW_STEP_ID"];

                MigEORouteStep migRouteStepObj = new MigEORouteStep();
                migRouteStepObj.EOID = dbRow.AttributesList["EO_ID"];
                migRouteStepObj.RouteID = routeId;
                migRouteStepObj.StepType = stepType;
                migRouteStepObj.StepID = stepId;
                migRouteStepObj.NewStepID = newStepId;

                MigEORouteStepColl.Add(migRouteStepObj);
            }
        }

        /// <summary>
        /// Writes edited NEW_STEP_ID values from MigEORouteStepColl back to
        /// MIG_CORRECT_EO_ROUTE_STEP, matching on EO_ID, ROUTE_ID and STEP_ID. The transaction and
        /// status handling are the same as in the route-step save.
        /// </summary>
        public void SaveEORouteStepDataInfoToDB()
        {
            SqlConnection sqlCon = null;
            sqlCon = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlCon.Open();
                SqlTransaction sqlTransaction = sqlCon.BeginTransaction(IsolationLevel.ReadCommitted);

                var sql = string.Empty;
                sql = "UPDATE MIG_CORRECT_EO_ROUTE_STEP SET NEW_STEP_ID = @newStepId " +
                    "WHERE EO_ID = @eoId " +
                    "AND ROUTE_ID = @routeId " +
                    "AND STEP_ID = @stepId ";

                var lstSavedObjs = new List<MigEORouteStep>();
                foreach (MigEORouteStep obj in MigEORouteStepColl)
                {
                    if (obj.RecordStatus == RecordStatus.NewlyModified)
                    {
                        SqlCommand sqlComm = new SqlCommand(sql, sqlCon, sqlTransaction);
                        sqlComm.Parameters.Add("@newStepId", SqlDbType.VarChar).Value = obj.NewStepID;
                        // Rows marked modified that match nothing keep their NewlyModified status
                        // and are sent again on the next save.
                        sqlComm.Parameters.Add("@eoId", SqlDbType.VarChar).Value = obj.EOID;
                        sqlComm.Parameters.Add("@routeId", SqlDbType.VarChar).Value = obj.RouteID;
                        sqlComm.Parameters.Add("@stepId", SqlDbType.VarChar).Value = obj.StepID;

                        sqlComm.CommandType = CommandType.Text;
                        // The load used DISTINCT, so several identical table rows can stand behind
                        // one item. One UPDATE then changes all of them and returns a count above
                        // 1, which still counts as saved.
                        if (sqlComm.ExecuteNonQuery() > 0)
                        {
                            // Marked as existing after the commit, as it is successfully updated in Database...
                            lstSavedObjs.Add(obj);
                        }
                    }
                }
                // The commit comes before the loop that marks items Existing. A failed commit
                // leaves every item NewlyModified.
                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlCon.Close();
                sqlCon = null;
                foreach (MigEORouteStep obj in lstSavedObjs)
                    obj.RecordStatus = RecordStatus.Existing;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlCon != null)
                    sqlCon.Close();
            }
        }
        #endregion - Save-Business Objects-To-DB

        /// <summary>
        /// Rebuilds TcTablesColl from ZZ_UDCDTYPE, sorted by TYPE_NAME and then VALUE_ID. Each
        /// column value is assigned to the matching TCTables property exactly as QueryDB returned
        /// it, with no conversion.
        /// </summary>
        public void LoadTcTablesInfoFromDB()
        {
            SqlConnection sqlCon = null;
            List<DbRow> lstDbRows = new List<DbRow>();
            sqlCon = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlCon.Open();
                SqlTransaction sqlTransaction = sqlCon.BeginTransaction(IsolationLevel.ReadCommitted);

                string sql = string.Empty;
                sql = $"SELECT TYPE_NAME, VALUE_ID, ORDER_NO, " +
                    $"TYPE_CODE, SHORT_DESCR, ISO_CODE, " +
                    $"UPDATED_ON " +
                    "FROM ZZ_UDCDTYPE ORDER BY TYPE_NAME, VALUE_ID";
                lstDbRows = DBConnMgr.QueryDB(sqlCon, sqlTransaction, sql);
                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlCon.Close();
                sqlCon = null;
            }
            catch (Exception ex)
            {
                // On failure lstDbRows stays empty, so the code after the try leaves TcTablesColl
                // cleared and holding no rows.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlCon != null)
                    sqlCon.Close();
            }

            // InitializeTcTablesInfoListColl runs between clearing and refilling. Whatever it sets
            // up is therefore in place before the first TCTables item is added.
            TcTablesColl.Clear();
            InitializeTcTablesInfoListColl();
            foreach (DbRow dbRow in lstDbRows)
            {
                var typeName = dbRow.AttributesList["TYPE_NAME"];
                var valueId = dbRow.AttributesList["VALUE_ID"];
                var orderNo = dbRow.AttributesList["ORDER_NO"];
                var typeCode = dbRow.AttributesList["TYPE_CODE"];
                var shortDescr = dbRow.AttributesList["SHORT_DESCR"];
                var isoCode = dbRow.AttributesList["ISO_CODE"];
                var updatedOn = dbRow.AttributesList["UPDATED_ON"];

                TCTables obj = new TCTables();
                obj.TypeName = typeName;
                obj.ValueID = valueId;
                obj.OrderNo = orderNo;
                obj.TypeCode = typeCode;
                obj.ShortDescr = shortDescr;
                obj.IsoCode = isoCode;
                obj.UpdatedOn = updatedOn;

                TcTablesColl.Add(obj);
            }
        }


        #region Create-Destroy-Components

        /// <summary>
        /// Starts T_CreateComponentsUsingBackgroundThread on a new thread and returns at once. The
        /// new thread replaces any earlier reference in TasksProcessingThread without waiting for
        /// that thread to finish. SetApartmentState has to be called before Start.
        /// </summary>
        public void CreateComponents()
        {
            this.TasksProcessingThread = new Thread(new ParameterizedThreadStart(T_CreateComponentsUsingBackgroundThread));
            this.TasksProcessingThread.SetApartmentState(ApartmentState.STA);
            this.TasksProcessingThread.Start();
        }

        /// <summary>
        /// Runs each eligible component's script file against the database over one shared
        /// connection. A component whose Name already exists in sys.objects is marked "Already
        /// Exists" and skipped. A missing file is passed over silently, and an empty file is marked
        /// "Skipped". Each failure is recorded, shown and counted, and the loop moves on to the
        /// next component.
        /// </summary>
        private void T_CreateComponentsUsingBackgroundThread(object parameter)
        {
            try
            {
                this.ComponentsProgressInfo = "Operation in progress ....";
                this.IsBusy = true;

                string filename = string.Empty, sqlScript = string.Empty;

                SqlConnection sqlConnection = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
                sqlConnection.Open();

                int compCtr = 0, count_objSkip = 0, count_objCreate = 0, count_objFail = 0;
                foreach (Component objComponent in this.ComponentsColl)
                {
                    compCtr++;
                    try
                    {
                        // An item with an empty CPath, an Order of 0 or less, or IgnoreComponent
                        // set is left untouched. Its Status is not changed and it is not counted
                        // anywhere.
                        if (!string.IsNullOrEmpty(objComponent.CPath) && objComponent.Order > 0 && !objComponent.IgnoreComponent)
                        {
                            // The existence check runs only when Name is set. A component with no
                            // name has its script run every time.
                            if (!string.IsNullOrEmpty(objComponent.Name) && T_CheckIfComponentExists(sqlConnection, objComponent.Name) == 1)
                            {
                                objComponent.Status = "Already Exists";
                                count_objSkip++;
                                continue;
                            }
                            // The two strings are joined as they are, so a separator must come
                            // from one of them. For example, "Scripts\" plus "A.sql" gives
                            // "Scripts\A.sql".
                            filename = SQLComponentsDirectory + objComponent.CPath;
                            // A missing file gives no Status change and no count, so it does not
                            // show up in the closing summary.
                            if (File.Exists(filename) == false)
                                continue;
                            sqlScript = File.ReadAllText(filename);

                            if (!string.IsNullOrEmpty(sqlScript))
                            {
                                this.ComponentsProgressInfo = $" ({count_objCreate.ToString()} created) Creating {objComponent.Name} ...";
                                // The whole file goes to the server as a single command, with no
                                // transaction and the default command timeout.
                                SqlCommand objComm = new SqlCommand(sqlScript, sqlConnection);
                                objComm.ExecuteNonQuery();
                                objComponent.Status = "Created";
                                // This pause adds 100 ms to the run for every component that gets
                                // created.
                                Thread.Sleep(100);
                                count_objCreate++;
                            }
                            else
                            {
                                objComponent.Status = "Skipped";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // compCtr counts every item visited, eligible or not, so the third item in
                        // ComponentsColl is reported as "Component = 3". The MessageBox holds up
                        // the loop until the user closes it.
                        objComponent.Status = "Failed: " + ex.Message;
                        MessageBox.Show(ex.Message + "\nComponent = " + compCtr.ToString());
                        count_objFail++;
                    }
                }

                sqlConnection.Close();

                this.IsBusy = false;

                // Each part appears only when its count is above zero. For example, 2 skipped, 5
                // created and 0 failed gives "Operation complete. 2 components already exists."
                // followed by "5 components are newly created." on the next line.
                this.ComponentsProgressInfo =
                    "Operation complete." +
                    (count_objSkip > 0 ? $" {count_objSkip.ToString()} components already exists." : "") +
                    (count_objCreate > 0 ? $"\n{count_objCreate.ToString()} components are newly created." : "") +
                    (count_objFail > 0 ? $"\n{count_objFail.ToString()} components failed." : "");
            }
            catch (Exception ex)
            {
                // This is reached when the connection cannot be opened, or when something throws
                // outside the per-component try. The progress text is cleared, not left at "in
                // progress".
                MessageBox.Show(ex.Message);
                this.IsBusy = false;
                this.ComponentsProgressInfo = "";
            }
            // This line sits outside the try, so it runs after a normal finish and after the outer
            // catch alike.
            SaveComponentsListAsXML(false);
        }

        /// <summary>
        /// Counts sys.objects rows whose object_id equals OBJECT_ID(name). The result is 1 when an
        /// object with that name resolves in the current database. It is 0 otherwise, because
        /// OBJECT_ID returns NULL and nothing equals NULL. The starting -1 is either replaced or
        /// skipped by an exception, so callers only ever see 0 or 1.
        /// </summary>
        private int T_CheckIfComponentExists(SqlConnection sqlCon, string name)
        {
            int result = -1;
            try
            {
                SqlCommand sqlComm = new SqlCommand("SELECT COUNT(*) FROM sys.objects WHERE object_id = OBJECT_ID(@name)", sqlCon);
                sqlComm.Parameters.Add("@name", SqlDbType.NVarChar).Value = name;
                result = Convert.ToInt32(sqlComm.ExecuteScalar());
            }
            catch
            {
                // The rethrow passes the error to the caller's per-component catch, which marks
                // that component as failed.
                throw;
            }
            return result;
        }

        /// <summary>
        /// Starts T_DeleteComponentsUsingBackgroundThread on a new STA thread, the same way
        /// CreateComponents does, and returns at once.
        /// </summary>
        public void DeleteComponents()
        {
            this.TasksProcessingThread = new Thread(new ParameterizedThreadStart(T_DeleteComponentsUsingBackgroundThread));
            this.TasksProcessingThread.SetApartmentState(ApartmentState.STA);
            this.TasksProcessingThread.Start();
        }

        /// <summary>
        /// Drops each eligible component with a DROP ... IF EXISTS statement chosen by its Type.
        /// The confirmation is asked on this worker thread before any busy state is set.
        /// </summary>
        private void T_DeleteComponentsUsingBackgroundThread(object parameter)
        {
            MessageBoxResult res = MessageBoxResult.None;
            res = MessageBox.Show("This will delete all the components from DB (unless ignored). \n Are you sure you want to continue?.", "Warning...!!!", MessageBoxButton.YesNo, MessageBoxImage.Warning);
            // The result's name is compared as a string, so only an exact "No" cancels the run.
            if (res.ToString().Equals("No"))
            {
                return;
            }

            this.ComponentsProgressInfo = "Operation in progress ....";
            this.IsBusy = true;

            string objType = string.Empty, objName = string.Empty, sqlScript = string.Empty;

            SqlConnection sqlConnection = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            // Opening the connection has its own try, so that a failure here can clear IsBusy and
            // the progress text before returning.
            try
            {
                sqlConnection.Open();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.IsBusy = false;
                this.ComponentsProgressInfo = "";
                return;
            }
            int count_objDel = 0, count_objFail = 0, compCtr = 0;
            foreach (Component objComponent in this.ComponentsColl)
            {
                compCtr++;
                try
                {
                    objType = objComponent.Type;
                    objName = objComponent.Name;
                    string sqlDel = string.Empty;
                    // The rules are the create rules, except that Type and Name must be set
                    // instead of CPath. An ineligible item leaves sqlDel empty, and the block
                    // below is skipped.
                    if (!string.IsNullOrEmpty(objType) && !string.IsNullOrEmpty(objName) && objComponent.Order > 0 && !objComponent.IgnoreComponent)
                    {
                        // Type must match one of the four strings exactly, case included. Any
                        // other non-empty value throws inside the per-item try, and that item is
                        // marked Failed.
                        switch (objType)
                        {
                            case "Stored Procedure":
                                // The name goes into the statement text exactly as written, so it
                                // can carry a schema prefix or brackets. IF EXISTS means a missing
                                // object raises no error and is still counted as deleted.
                                sqlDel = @"DROP PROCEDURE IF EXISTS " + @objName;
                                break;
                            case "Table":
                                sqlDel = @"DROP TABLE IF EXISTS " + @objName;
                                break;
                            case "SQL Function":
                                sqlDel = @"DROP FUNCTION IF EXISTS " + @objName;
                                break;
                            case "View":
                                sqlDel = @"DROP VIEW IF EXISTS " + @objName;
                                break;
                            default:
                                throw new Exception($"Component type not valid {objType}");
                        }
                    }
                    if (!string.IsNullOrEmpty(sqlDel) && objComponent.Order > 0)
                    {
                        this.ComponentsProgressInfo = $" ({count_objDel.ToString()} deleted) Deleting {objComponent.Name} ...";
                        SqlCommand objComm = new SqlCommand(sqlDel, sqlConnection);
                        objComm.ExecuteNonQuery();
                        objComponent.Status = "Deleted";
                        Thread.Sleep(100);
                        count_objDel++;
                    }
                }
                catch (Exception ex)
                {
                    // Failures here are shown and put in Status but are not counted. The closing
                    // text is always just "Operation complete."
                    objComponent.Status = "Failed: " + ex.Message;
                    MessageBox.Show(ex.Message + "\nComponent = " + compCtr.ToString());
                }
            }
            sqlConnection.Close();

            this.IsBusy = false;

            this.ComponentsProgressInfo = "Operation complete.";
            // The components list is saved after every run that got past the confirmation and the
            // connection open.
            SaveComponentsListAsXML(false);
        }
        #endregion Create-Destroy-Components

        /// <summary>
        /// Returns true only when both MIG_PROV_TABLE_MAPPING and MIG_PROV_TABLE_FIELD_MAPPING hold
        /// at least one row. A connection or query error is shown to the user and gives false.
        /// </summary>
        public bool IsMetadataStoredInDB()
        {
            bool isMetaDataStored = false;
            SqlConnection sqlCon = null;
            var lstDbRows = new List<DbRow>();
            sqlCon = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            int sourceCount = 0;
            try
            {
                sqlCon.Open();
                SqlTransaction sqlTransaction = sqlCon.BeginTransaction(IsolationLevel.ReadCommitted);
                string sql = string.Empty;
                sql = "SELECT 1 FROM MIG_PROV_TABLE_MAPPING";
                // SELECT 1 returns one row for each table row, and the rows are counted on the
                // client. For example, a table with 500 rows brings back 500 single-value rows to
                // get the count 500.
                int targetCount = DBConnMgr.QueryDB(sqlCon, sqlTransaction, sql).Count();
                sql = "SELECT 1 FROM MIG_PROV_TABLE_FIELD_MAPPING";
                sourceCount = DBConnMgr.QueryDB(sqlCon, sqlTransaction, sql).Count();
                if (targetCount > 0 && sourceCount > 0)
                {
                    isMetaDataStored = true;
                }
                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlCon.Close();
                sqlCon = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlCon != null)
                    sqlCon.Close();
            }
            return isMetaDataStored;
        }

        #region Pre-Conversion & Pre-Checks

        /// <summary>
        /// Refuses to start unless both mapping tables hold rows. Otherwise it runs the
        /// pre-conversion procedures on a new STA thread and returns at once.
        /// </summary>
        public void GenerateOrExecutePreConversionData()
        {
            if (!IsMetadataStoredInDB())
            {
                MessageBox.Show($"No records found in table MIG_PROV_TABLE_MAPPING / MIG_PROV_TABLE_FIELD_MAPPING.\nPerform the action [Save Metadata to Tables] under Database/Custom Tab");
                return;
            }
            this.TasksProcessingThread = new Thread(new ParameterizedThreadStart(T_ExecutePreConversionOperationsUsingBackgroundThread));
            this.TasksProcessingThread.SetApartmentState(ApartmentState.STA);
            this.TasksProcessingThread.Start();
        }

        /// <summary>
        /// Runs each PreConversionOperationsColl entry that has a procedure name and an Order above
        /// 0, in collection order, over one shared connection. A failing procedure is shown to the
        /// user and left with its Status unchanged, and the loop moves on.
        /// </summary>
        private void T_ExecutePreConversionOperationsUsingBackgroundThread(object parameter)
        {
            string sql = string.Empty;
            // When the QueryTimeOut setting is missing, Convert.ToInt32 receives null and returns
            // 0. A CommandTimeout of 0 lets each procedure run with no time limit.
            int sqlQueryTimeOut = Convert.ToInt32(ConfigurationManager.AppSettings["QueryTimeOut"]);
            try
            {
                this.PreConversionsProgressInfo = "Operation in progress ....";
                this.IsBusy = true;

                sql = string.Empty;
                string filename = string.Empty;

                SqlConnection sqlConnection = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
                sqlConnection.Open();

                int completedCnt = 0;
                int stepCnt = 0;
                foreach (PreConvOperation obj in this.PreConversionOperationsColl)
                {
                    stepCnt++;
                    try
                    {
                        if (!string.IsNullOrEmpty(obj.StoredProcedure) && obj.Order > 0)
                        {
                            this.PreConversionsProgressInfo = $" ({completedCnt.ToString()} completed) Executing {obj.StoredProcedure} ...";
                            // The stored name is placed after EXEC as it is, and no parameters are
                            // passed.
                            var cmd = new SqlCommand(@"EXEC " + obj.StoredProcedure, sqlConnection)
                            {
                                CommandTimeout = sqlQueryTimeOut
                            };
                            cmd.ExecuteNonQuery();
                            obj.Status = "Complete";
                            Thread.Sleep(100);
                            completedCnt++;
                            // completedCnt counts only procedures that returned without throwing.
                            // After three successes the text reads "Executed 3 stored procedures
                            // ...".
                            this.PreConversionsProgressInfo = $"Executed {completedCnt.ToString()} stored procedures ...";
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                sqlConnection.Close();

                this.IsBusy = false;

                this.PreConversionsProgressInfo = "Operation complete.";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.PreConversionsProgressInfo = "";
                this.IsBusy = false;
            }
        }

        public void GenerateOrExecutePreChecks()
        {
            string sql = string.Empty;
            try
            {
                SqlConnection sqlCon = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
                sqlCon.Open();
                foreach (PreCheck obj in this.PreChecksColl)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(obj.StoredProcedure) )
                        { 
                            SqlCommand objComm = new SqlCommand(obj.StoredProcedure, sqlCon);
                            objComm.CommandType = CommandType.StoredProcedure;

                            SqlParameter param1 = new SqlParameter("@STATUS", System.Data.SqlDbType.Int);
                            SqlParameter param2 = new SqlParameter("@MESSAGE", System.Data.SqlDbType.NVarChar, 999);
                            // The procedure reads its result back through these parameters after
                            // execution. @MESSAGE is cut off at 999 characters.
                            param1.Direction = System.Data.ParameterDirection.InputOutput;
                            param2.Direction = System.Data.ParameterDirection.InputOutput;

                            objComm.Parameters.Add(param1);
                            objComm.Parameters.Add(param2);

                            objComm.ExecuteNonQuery();

                            // If the procedure leaves @STATUS NULL, the value is DBNull.
                            // Convert.ToInt32 then throws InvalidCastException, and the catch
                            // marks the check Fail with that message.
                            var sp_status = Convert.ToInt32(param1.Value);
                            var sp_message = Convert.ToString(param2.Value);

                            // Only 0 passes. A status of 1 or -1 both give "Fail".
                            obj.Status = (sp_status == 0) ? "Pass" : "Fail";
                            obj.Message = sp_message;
                        } 
                    }
                    catch (Exception ex)
                    {
                        obj.Status = "Fail";
                        // The inner exception's message is used when there is one, since it is
                        // usually the more specific of the two.
                        obj.Message = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                    }
                }
                sqlCon.Close();
                // The list is saved and the success message is shown even when some checks are
                // marked Fail. The message means the checks ran, not that they passed.
                SavePreChecksListAsXML(false);
                MessageBox.Show($"Pre-checks performed successfully.");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.IsBusy = false;
            }
        }
        #endregion

        #region Export/Import Text Data

        /// <summary>
        /// For each TextFieldQuery, runs its SqlQuery and writes every row's FILE_CONTENT to a text
        /// file named after FILE_NAME. The row's other columns become attributes of a Record
        /// element. Each query with rows gets its own Records XML file and an entry in
        /// pdXMLFilesInfo.xml.
        /// </summary>
        public void ExportTextData()
        {
            SqlConnection sqlCon = null;
            var lstDbRows = new List<DbRow>();
            sqlCon = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlCon.Open();
                SqlTransaction sqlTransaction = sqlCon.BeginTransaction(IsolationLevel.ReadCommitted);

                //Prepare main XML file ...
                var sql = string.Empty;
                XElement xeFiles = new XElement("XMLFiles");

                foreach (TextFieldQuery obj in TextFieldsQueriesColl)
                {
                    sql = obj.SqlQuery;
                    lstDbRows = DBConnMgr.QueryDB(sqlCon, sqlTransaction, sql);
                    sql = "";

                    // A query that returns no rows produces no text files, no XML file and no
                    // entry in the main list.
                    if (lstDbRows.Count == 0)
                    {
                        continue;
                    }
                    XElement xeRecords = new XElement("Records");
                    foreach (DbRow dbRow in lstDbRows)
                    {
                        // Every row is expected to have FILE_NAME and FILE_CONTENT columns. They
                        // are used for the file and left out of the attributes.
                        var fileName = dbRow["FILE_NAME"];
                        var fileContent = dbRow["FILE_CONTENT"];
                        var whereClause = string.Empty;

                        XElement xeRecord = new XElement("Record");
                        xeRecord.SetAttributeValue("FileName", fileName);

                        foreach (KeyValuePair<string, string> keyPair in dbRow.AttributesList)
                        {
                            var attrName = keyPair.Key;
                            var attrValue = keyPair.Value;
                            // The comparison ignores case, so columns named file_name or
                            // File_Content are left out too.
                            if (string.Compare(attrName, "FILE_NAME", true) != 0 &&
                                string.Compare(attrName, "FILE_CONTENT", true) != 0)
                            {
                                xeRecord.SetAttributeValue(attrName, attrValue);
                                // Builds a comma-separated list of the key column names. For
                                // example, a row with columns ID, REV, FILE_NAME and FILE_CONTENT
                                // gives "ID,REV".
                                whereClause = string.IsNullOrWhiteSpace(whereClause) ? (whereClause + attrName) : (whereClause + "," + attrName);
                            }
                        }

                        //Export Text file ...
                        var txtDirName = $"{TextDataDirectory}{obj.TargetTableName}\\{obj.TargetFieldName}\\";
                        // The path is built by plain joining, so TextDataDirectory must end with a
                        // separator. For example, table T and field F go under TextDataDirectory +
                        // "T\F\".
                        if (!Directory.Exists(txtDirName))
                        {
                            Directory.CreateDirectory(txtDirName);
                        }
                        // Written as UTF-8 without a byte-order mark, so ASCII text is unchanged and
                        // other characters survive the export. A record with the same file name as
                        // an earlier one overwrites its text file.
                        StreamWriter txtFile = new StreamWriter(txtDirName + fileName + ".txt", false /*append=false*/, new System.Text.UTF8Encoding(false));
                        txtFile.Write(fileContent);
                        txtFile.Flush();
                        txtFile.Close();

                        // "ID,REV" becomes "ID,REV,FileName". A row with no other columns gives
                        // ",FileName".
                        whereClause += ",FileName";
                        // These attributes sit on the shared Records element and are overwritten
                        // for every row, so the last row's column list is the one saved.
                        xeRecords.SetAttributeValue("WhereClause", whereClause);
                        xeRecords.SetAttributeValue("FieldName", obj.TargetFieldName);
                        xeRecords.SetAttributeValue("TableName", obj.TargetTableName);
                        xeRecords.Add(xeRecord);
                    }

                    //Export XML file ...
                    var xmlDirName = $"{TextDataDirectory}XML_FILES\\";
                    if (!Directory.Exists(xmlDirName))
                    {
                        Directory.CreateDirectory(xmlDirName);
                    }
                    // Encoding.Unicode is UTF-16 with a byte-order mark. Each file is named after
                    // the target table and field, so two queries with the same pair overwrite each
                    // other's XML.
                    StreamWriter xmlFile = new StreamWriter(xmlDirName + obj.TargetTableName + "." + obj.TargetFieldName + ".xml", false /*append=false*/, System.Text.Encoding.Unicode);
                    xeRecords.Save(xmlFile);
                    xmlFile.Close();
                    xmlFile = null;

                    //Add XML file info to the main xml file...
                    XElement xeFileInfo = new XElement("File");
                    xeFileInfo.SetAttributeValue("FileName", obj.TargetTableName + "." + obj.TargetFieldName + ".xml");
                    xeFiles.Add(xeFileInfo);

                }

                //Export XML file ...
                StreamWriter mainXmlFile = new StreamWriter(TextDataDirectory + "pdXMLFilesInfo.xml", false /*append=false*/, System.Text.Encoding.Unicode);
                // This file is written even when every query returned no rows. It then holds an
                // empty XMLFiles root.
                xeFiles.Save(mainXmlFile);
                mainXmlFile.Close();
                mainXmlFile = null;

                // The transaction only wrapped reads, so committing changes nothing in the
                // database.
                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlCon.Close();
                sqlCon = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (sqlCon != null)
                    sqlCon.Close();
            }
            // Shown only after a successful export; a failure returns from the catch.
            MessageBox.Show($"Text data exported successfully to directory:\n{TextDataDirectory}");
        }
        #endregion Export/Import Text data


        #region Save_Standard-Custom MetaData To Database Tab Part

        /// <summary>
        /// Starts T_SaveMetadataToDBUsingBackgroundThread on a new STA thread and returns at once.
        /// </summary>
        public void SaveMetadataToDB()
        {
            this.TasksProcessingThread = new Thread(new ThreadStart(this.T_SaveMetadataToDBUsingBackgroundThread));
            this.TasksProcessingThread.SetApartmentState(ApartmentState.STA);
            this.TasksProcessingThread.Start();
        }

        public void T_SaveMetadataToDBUsingBackgroundThread()
        {
            DmDatabaseType databaseType;
            CollectionType collectionType;

            int sqlQueryTimeOut = Convert.ToInt32(ConfigurationManager.AppSettings["QueryTimeOut"]);

            databaseType = DmDatabaseType.Custom;
            var filename = string.Empty;

            //=========================== Make sure Table MIG_SOURCE_LIST is available ==========================>
            SqlConnection sqlConnection = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                sqlConnection.Open();

                // Metadata is saved only after the components exist; MIG_SOURCE_LIST is taken as
                // the sign that Create has run. Returning here leaves IsBusy unset.
                object counterObj = new SqlCommand("SELECT COUNT(*) FROM sys.objects WHERE type='U' AND name LIKE 'MIG_SOURCE_LIST'", sqlConnection) { CommandTimeout = sqlQueryTimeOut }.ExecuteScalar();
                // LIKE with no wildcard matches only the exact table name. A count of 0 means
                // MIG_SOURCE_LIST does not exist as a user table.
                int counter = Convert.ToInt32(counterObj);
                if (counter == 0)
                {
                    MessageBox.Show(String.Format("Components are not yet created. Perform 'Create' under Components Tab and retry."));
                    return;
                }
                sqlConnection.Close();
                sqlConnection = null;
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
            // IsBusy is set only once the table check has passed.
            IsBusy = true;
            //<=========================== Make sure Table MIG_SOURCE_LIST is available ==========================

            //Import Standard Source List Types to DB
            collectionType = CollectionType.Standard;
            // The Standard set is written first, then the Custom set, each through the same seven
            // steps; every step opens its own connection and shows its own errors, so a failed
            // step does not stop the ones after it, and the end reports success only when none
            // failed.
            bool saved = true;
            // &= on bool does not short-circuit, so every later call still runs after one returns
            // false, and saved stays false.
            saved &= SaveSourceListTypesToDB(databaseType, collectionType);

            //Import Standard Source Tables Information to DB
            saved &= SaveSourceTablesInformationToDB(databaseType, collectionType);

            //Import Standard target List Types to DB
            saved &= SaveTargetListTypesToDB(databaseType, collectionType);

            //Import Standard target Tables Information to  DB
            saved &= SaveTargetTablesInformationToDB(databaseType, collectionType);

            //Import Standard list types Mappings to DB
            saved &= SaveListTypesMappingToDB(databaseType, collectionType);

            //Import Standard Tables Mappings to DB
            saved &= SaveProvisionalTablesMappingToDB(databaseType, collectionType);

            //Import Standard Descriptive Names Info to DB
            saved &= SaveDescriptiveNamesInfoToDB(databaseType, collectionType);

            //Custom Collection Type
            collectionType = CollectionType.Custom;

            //Import Custom Source List Types to DB
            saved &= SaveSourceListTypesToDB(databaseType, collectionType);

            //Import Custom Source Tables Information to DB
            saved &= SaveSourceTablesInformationToDB(databaseType, collectionType);

            //Import Custom target List Types to DB
            saved &= SaveTargetListTypesToDB(databaseType, collectionType);

            //Import Custom target Tables Information to  DB
            saved &= SaveTargetTablesInformationToDB(databaseType, collectionType);

            //Import Custom list types Mappings to DB
            saved &= SaveListTypesMappingToDB(databaseType, collectionType);

            //Import Custom Tables Mappings to DB
            saved &= SaveProvisionalTablesMappingToDB(databaseType, collectionType);

            //Import Custom Descriptive Names Info to DB
            saved &= SaveDescriptiveNamesInfoToDB(databaseType, collectionType);

            // If any step failed, no summary is shown. Each failing step has already shown its own
            // error.
            IsBusy = false;
            if (saved)
                MessageBox.Show(String.Format("Metadata saved to Database sucessfully."));
        }

        /// <summary>
        /// This functions saves source list types.
        /// </summary>
        /// <param name="databaseType">Database to save to</param>
        /// <param name="collectionType">Standard or Custom</param>
        public bool SaveSourceListTypesToDB(DmDatabaseType databaseType, CollectionType collectionType)
        {
            // Replaces the Standard or Custom rows of MIG_SOURCE_LIST and MIG_SOURCE_LIST_VALUES
            // with the chosen collection, in one transaction. Any collection type other than
            // Standard reads from CustomSourceListColl.
            ObservableCollection<object> sourceListCollection = null;
            if (collectionType == CollectionType.Standard)
            {
                sourceListCollection = this.StandardSourceListColl;
            }
            else
            {
                sourceListCollection = this.CustomSourceListColl;
            }

            SqlConnection sqlCon = null;
            sqlCon = new SqlConnection(DBConnMgr.GetConnectionString(databaseType));
            try
            {
                sqlCon.Open();
                SqlTransaction sqlTransaction = sqlCon.BeginTransaction(IsolationLevel.ReadCommitted);

                string sql = string.Empty;
                if (collectionType == CollectionType.Standard)
                {
                    // The literal matches collectionType.ToString(), which is what the insert loop
                    // below writes into TYPE. A save therefore removes exactly the rows an earlier
                    // save of the same type added.
                    sql = "DELETE FROM MIG_SOURCE_LIST WHERE TYPE = 'Standard'";
                }
                else
                {
                    sql = "DELETE FROM MIG_SOURCE_LIST WHERE TYPE = 'Custom'";
                }
                SqlCommand sqlComm = new SqlCommand(sql, sqlCon, sqlTransaction);
                sqlComm.CommandType = CommandType.Text;
                sqlComm.ExecuteNonQuery();

                if (collectionType == CollectionType.Standard)
                {
                    sql = "DELETE FROM MIG_SOURCE_LIST_VALUES WHERE TYPE = 'Standard'";
                }
                else
                {
                    sql = "DELETE FROM MIG_SOURCE_LIST_VALUES WHERE TYPE = 'Custom'";
                }
                sqlComm = new SqlCommand(sql, sqlCon, sqlTransaction);
                sqlComm.CommandType = CommandType.Text;
                sqlComm.ExecuteNonQuery();
                // The deletes are committed together with the bulk copies below, so if a copy
                // fails, the Standard or Custom rows of both tables are kept.

                #region Save Source Types In bulk using DataTable..

                //Add Table Schema...
                DataTable dtSourceTypesInfo = new DataTable();
                dtSourceTypesInfo.Columns.Add(new DataColumn("TYPE", typeof(String)));
                dtSourceTypesInfo.Columns.Add(new DataColumn("TYPE_NAME", typeof(String)));
                dtSourceTypesInfo.Columns.Add(new DataColumn("DESCRIPTION", typeof(String)));
                dtSourceTypesInfo.Columns.Add(new DataColumn("COMMENTS", typeof(String)));

                DataTable dtSourceTypeValuesInfo = new DataTable();
                dtSourceTypeValuesInfo.Columns.Add(new DataColumn("TYPE", typeof(String)));
                dtSourceTypeValuesInfo.Columns.Add(new DataColumn("TYPE_NAME", typeof(String)));
                dtSourceTypeValuesInfo.Columns.Add(new DataColumn("VALUE_ID", typeof(int)));
                dtSourceTypeValuesInfo.Columns.Add(new DataColumn("DESCRIPTION", typeof(String)));

                // Each item is cast to SourceList. An item of another type throws here, and the
                // catch returns false with nothing committed.
                foreach (SourceList sourceList in sourceListCollection)
                {
                    var type = collectionType.ToString();
                    var typeName = (sourceList.TypeName != null) ? sourceList.TypeName : "";
                    // A missing description falls back to the type name. For example, TypeName
                    // "Color" with Description null stores "Color" in both columns.
                    var description = (sourceList.Description != null) ? sourceList.Description : typeName;
                    var comments = (sourceList.Comments != null) ? sourceList.Comments : "";

                    DataRow drSrcTypes = dtSourceTypesInfo.NewRow();
                    drSrcTypes["TYPE"] = type;
                    drSrcTypes["TYPE_NAME"] = typeName;
                    drSrcTypes["DESCRIPTION"] = description;
                    drSrcTypes["COMMENTS"] = comments;
                    dtSourceTypesInfo.Rows.Add(drSrcTypes);

                    foreach (SourceListValue sourceListValue in sourceList.Values)
                    {
                        // ValueID is copied exactly as it is, 0 included.
                        var valueID = (sourceListValue.ValueID != 0) ? sourceListValue.ValueID : 0;
                        var shortDesc = (sourceListValue.ShortDescription != null) ? sourceListValue.ShortDescription : "";

                        DataRow drSrcTypeValues = dtSourceTypeValuesInfo.NewRow();
                        drSrcTypeValues["TYPE"] = type;
                        drSrcTypeValues["TYPE_NAME"] = typeName;
                        drSrcTypeValues["VALUE_ID"] = valueID;
                        drSrcTypeValues["DESCRIPTION"] = shortDesc;
                        dtSourceTypeValuesInfo.Rows.Add(drSrcTypeValues);
                    }
                }

                // The list rows are copied before their value rows, both within the open
                // transaction, and each call receives its own column list.
                BulkCopyToDB(sqlCon, sqlTransaction, dtSourceTypesInfo, "MIG_SOURCE_LIST", "TYPE,TYPE_NAME,DESCRIPTION,COMMENTS");
                BulkCopyToDB(sqlCon, sqlTransaction, dtSourceTypeValuesInfo, "MIG_SOURCE_LIST_VALUES", "TYPE,TYPE_NAME,VALUE_ID,DESCRIPTION");
                #endregion Save Source Types In bulk using DataTable..
                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlCon.Close();
                sqlCon = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // Returning false clears the caller's saved flag. The deletes above were never
                // committed, so the old rows remain.
                return false;
            }
            finally
            {
                if (sqlCon != null)
                    sqlCon.Close();
            }
            // True is returned only after the commit has succeeded.
            return true;
        }

        #endregion
    }
}

/*
 * Moves security rules, sync rules, site data and mapping data between the Custom database, this
 * view model's collections and XML dump files. Each database method opens its own connection for
 * the Custom database through DBConnMgr and runs its reads or writes in one ReadCommitted
 * transaction. It commits once, and an error inside that block is reported in a MessageBox instead
 * of being rethrown. LoadSecurityRulesFromDB fills MigSecRulesColl and MigSecRulesConditionColl,
 * and SaveSecurityRulesToDB writes the conditions back according to each item's RecordStatus. The
 * three mapping generators build mappings from collections that are already loaded, refuse to run
 * when their output collection has entries, and then save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Xml.Linq;

using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    public partial class MainWindowViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Reads both sync rule tables, then writes one XML file. Its root SyncRules holds a
        /// SyncRule element for each SYNC_RULES row, followed by a MigSyncRule element for each
        /// MIG_SYNC_RULES row, all as flat siblings. A database error shows its message and returns
        /// before any file is touched.
        /// </summary>
        public void ExportSyncRules()
        {
            // The path is plain string concatenation, so ExportDataDumpsDirectory must end with a
            // directory separator. Without one, the file name is glued onto the last folder name.
            string exportFilePath = ExportDataDumpsDirectory + SyncRulesFileName;

            SqlConnection cnn = null;
            List<DbRow> syncRulesRowsList = new List<DbRow>();
            List<DbRow> migSyncRulesRowsList = new List<DbRow>();

            // This line sits outside the try block, so an exception from GetConnectionString or
            // from the SqlConnection constructor is not caught here and goes to the caller.
            cnn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                cnn.Open();
                // The transaction wraps both SELECTs, but ReadCommitted gives no single snapshot:
                // rows committed by someone else between the two queries can show up in the second
                // read.
                SqlTransaction trans = cnn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                string sqlQuery = string.Empty;

                // The ORDER BY clauses fix the element order in the file: SyncRule elements by
                // ZZ_ID, and MigSyncRule elements by site_key, then cnum.
                sqlQuery = "SELECT * FROM SYNC_RULES ORDER BY ZZ_ID";
                syncRulesRowsList = DBConnMgr.QueryDB(cnn, trans, sqlQuery);

                sqlQuery = "SELECT * FROM MIG_SYNC_RULES ORDER BY site_key, cnum";
                migSyncRulesRowsList = DBConnMgr.QueryDB(cnn, trans, sqlQuery);

                // Committing a read-only transaction just ends it. cnn is nulled after Close, so
                // the finally block does nothing on success and only closes the connection after
                // an exception.
                trans.Commit();
                trans = null;

                cnn.Close();
                cnn = null;
            }
            catch (Exception ex)
            {
                // Returning here means that a failed read produces neither a file nor the success
                // message.
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }

            // Only the SYNC_RULES row count gates the export. When it is zero, MIG_SYNC_RULES rows
            // are not written either, and the message at the end still names a path to which
            // nothing was written.
            if (syncRulesRowsList.Count > 0)
            {
                XElement syncRulesElement = new XElement("SyncRules");

                for (int nRow = 0; nRow < syncRulesRowsList.Count; nRow++)
                {
                    string zzId = null;
                    string maskId = null;
                    string defaultSign = null;
                    string readyFlag = null;
                    string className = null;
                    string primarySign = null;
                    string keyName = null;
                    string keyLength = null;
                    string timeMask = null;

                    zzId = syncRulesRowsList[nRow].GetValue("ZZ_ID");
                    maskId = syncRulesRowsList[nRow].GetValue("SITE_KEY");
                    defaultSign = syncRulesRowsList[nRow].GetValue("COND_NO");
                    readyFlag = syncRulesRowsList[nRow].GetValue("COND_RELATION");
                    className = syncRulesRowsList[nRow].GetValue("COND_OBJECT");
                    primarySign = syncRulesRowsList[nRow].GetValue("COND_ATTR");
                    keyName = syncRulesRowsList[nRow].GetValue("CONDITION");
                    keyLength = syncRulesRowsList[nRow].GetValue("COND_VALUE");
                    timeMask = syncRulesRowsList[nRow].GetValue("UPDATED_ON");

                    XElement syncRuleElement = new XElement("SyncRule");

                    // Several attribute names differ from the column they come from: SITE_KEY is
                    // written as MASK_ID, COND_NO as DEFAULT_SIGN, COND_RELATION as READY_FLAG,
                    // COND_OBJECT as CLASS_NAME, COND_ATTR as PRIMARY_SIGN, CONDITION as KEY_NAME,
                    // COND_VALUE as KEY_LENGTH and UPDATED_ON as MASK. Anything reading the file
                    // must use these attribute names. SetAttributeValue with a null value adds no
                    // attribute, so a column for which GetValue returns null is simply absent.
                    syncRuleElement.SetAttributeValue("ZZ_ID", zzId);
                    syncRuleElement.SetAttributeValue("MASK_ID", maskId);
                    syncRuleElement.SetAttributeValue("DEFAULT_SIGN", defaultSign);
                    syncRuleElement.SetAttributeValue("READY_FLAG", readyFlag);
                    syncRuleElement.SetAttributeValue("CLASS_NAME", className);
                    syncRuleElement.SetAttributeValue("PRIMARY_SIGN", primarySign);
                    syncRuleElement.SetAttributeValue("KEY_NAME", keyName);
                    syncRuleElement.SetAttributeValue("KEY_LENGTH", keyLength);
                    syncRuleElement.SetAttributeValue("MASK", timeMask);

                    syncRulesElement.Add(syncRuleElement);
                }


                // MigSyncRule attributes keep the lower-case column names unchanged. These
                // elements go into the same root after all SyncRule elements and are not nested
                // under them.
                for (int nRow = 0; nRow < migSyncRulesRowsList.Count; nRow++)
                {
                    string zzId = null;
                    string siteKey = null;
                    string cnum = null;
                    string anor = null;
                    string strAnor = null;
                    string openBr = null;
                    string strOpenBr = null;
                    string keyN = null;
                    string oper = null;
                    string strOper = null;
                    string valu = null;
                    string closBr = null;
                    string strClosBr = null;
                    string updt = null;

                    zzId = migSyncRulesRowsList[nRow].GetValue("zz_id");
                    siteKey = migSyncRulesRowsList[nRow].GetValue("site_key");
                    cnum = migSyncRulesRowsList[nRow].GetValue("cnum");
                    anor = migSyncRulesRowsList[nRow].GetValue("anor");
                    strAnor = migSyncRulesRowsList[nRow].GetValue("str_anor");
                    openBr = migSyncRulesRowsList[nRow].GetValue("open_br");
                    strOpenBr = migSyncRulesRowsList[nRow].GetValue("str_open_br");
                    keyN = migSyncRulesRowsList[nRow].GetValue("keyn");
                    oper = migSyncRulesRowsList[nRow].GetValue("oper");
                    strOper = migSyncRulesRowsList[nRow].GetValue("str_oper");
                    valu = migSyncRulesRowsList[nRow].GetValue("valu");
                    closBr = migSyncRulesRowsList[nRow].GetValue("clos_br");
                    strClosBr = migSyncRulesRowsList[nRow].GetValue("str_clos_br");
                    updt = migSyncRulesRowsList[nRow].GetValue("updt");

                    XElement migSyncRuleElement = new XElement("MigSyncRule");

                    migSyncRuleElement.SetAttributeValue("zz_id", zzId);
                    migSyncRuleElement.SetAttributeValue("site_key", siteKey);
                    migSyncRuleElement.SetAttributeValue("cnum", cnum);
                    migSyncRuleElement.SetAttributeValue("anor", anor);
                    migSyncRuleElement.SetAttributeValue("str_anor", strAnor);
                    migSyncRuleElement.SetAttributeValue("open_br", openBr);
                    migSyncRuleElement.SetAttributeValue("str_open_br", strOpenBr);
                    migSyncRuleElement.SetAttributeValue("keyn", keyN);
                    migSyncRuleElement.SetAttributeValue("oper", oper);
                    migSyncRuleElement.SetAttributeValue("str_oper", strOper);
                    migSyncRuleElement.SetAttributeValue("valu", valu);
                    migSyncRuleElement.SetAttributeValue("clos_br", closBr);
                    migSyncRuleElement.SetAttributeValue("str_clos_br", strClosBr);
                    migSyncRuleElement.SetAttributeValue("updt", updt);

                    syncRulesElement.Add(migSyncRuleElement);
                }

                // Passing false for append overwrites an existing file. Encoding.Unicode writes
                // UTF-16 little-endian with a byte order mark, and XElement.Save writes a
                // declaration naming that encoding. SaveOptions.None keeps the indented layout.
                StreamWriter streamWriter = new StreamWriter(exportFilePath, false, System.Text.Encoding.Unicode);
                try
                {
                    syncRulesElement.Save(streamWriter, SaveOptions.None);
                }
                finally
                {
                    // Closing in finally releases the file handle even when Save throws. That
                    // exception is not caught in this method and reaches the caller.
                    streamWriter.Close();
                }
                streamWriter = null;
            }

            MessageBox.Show("Data exported to following file:\n" + exportFilePath);
        }

        /// <summary>
        /// Runs the stored procedure MIG_SEC_RULES_CONDITIONS_Sp inside a transaction. When
        /// MIG_SEC_RULES_CONDITIONS already has rows, it first asks the user to confirm. The
        /// procedure's effects are committed together with the transaction, or discarded with it on
        /// an error.
        /// </summary>
        public void GenerateSecurityRulesInfo()
        {
            SqlConnection cnn = null;

            cnn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                cnn.Open();
                SqlTransaction trans = cnn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                string sqlQuery = string.Empty;

                // The COUNT query is handed to CheckIfDataAlreadyExists on the same connection and
                // transaction. The Yes/No prompt that follows is shown while both are still open,
                // so they stay held until the user answers.
                sqlQuery = "SELECT COUNT(*) AS COUNT FROM MIG_SEC_RULES_CONDITIONS";
                if (CheckIfDataAlreadyExists(cnn, trans, sqlQuery) == true)
                {
                    if (MessageBox.Show(VerifyGeneratedDataWarningString, "Warning", MessageBoxButton.YesNo).Equals(MessageBoxResult.No))
                    {
                        // Answering No commits the unused transaction and returns from inside try.
                        // Because cnn is nulled first, finally does nothing, and the "generated"
                        // message at the end is skipped.
                        trans.Commit();
                        trans = null;

                        cnn.Close();
                        cnn = null;

                        return;
                    }
                }

                sqlQuery = "EXEC MIG_SEC_RULES_CONDITIONS_Sp";
                // The rows QueryDB returns are discarded; only the procedure's side effects
                // matter. If the procedure throws, the catch shows the error and Commit is never
                // reached.
                DBConnMgr.QueryDB(cnn, trans, sqlQuery);

                trans.Commit();
                trans = null;

                cnn.Close();
                cnn = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }

            // This message is reached only when the procedure ran and the commit succeeded.
            MessageBox.Show("Security Rules generated.");
        }

        /// <summary>
        /// Replaces the contents of MigSecRulesColl and MigSecRulesConditionColl with new objects
        /// built from SEC_RULES and MIG_SEC_RULES_CONDITIONS. Both collections are rebuilt from
        /// scratch, so any RecordStatus marks on their previous items are dropped and unsaved edits
        /// are lost.
        /// </summary>
        public void LoadSecurityRulesFromDB()
        {
            SqlConnection cnn = null;
            List<DbRow> myRulesRowList = new List<DbRow>();
            List<DbRow> myRulesConditionsRowList = new List<DbRow>();

            cnn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                cnn.Open();
                SqlTransaction trans = cnn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                string sqlQuery = string.Empty;

                sqlQuery = "SELECT * FROM SEC_RULES ORDER BY RULE_ID";
                myRulesRowList = DBConnMgr.QueryDB(cnn, trans, sqlQuery);

                sqlQuery = "SELECT * FROM MIG_SEC_RULES_CONDITIONS ORDER BY rule_id";
                myRulesConditionsRowList = DBConnMgr.QueryDB(cnn, trans, sqlQuery);

                trans.Commit();
                trans = null;

                cnn.Close();
                cnn = null;
            }
            catch (Exception ex) 
            { 
                // Unlike the catch blocks in the other methods, this one does not return. The
                // collections are then cleared and refilled from whatever was read before the
                // error: rules but no conditions if only the second SELECT failed, and nothing at
                // all if the first one failed.
                MessageBox.Show(ex.Message); 
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }

            // Both collections are cleared together so rules and conditions always come from the
            // same load.
            MigSecRulesColl.Clear();
            MigSecRulesConditionColl.Clear();

            foreach (DbRow dbRow in myRulesRowList)
            {
                // Values are taken from AttributesList by key, spelled as each table's columns are
                // named: upper case for SEC_RULES, and lower case for the conditions in the loop
                // below.
                string zzId = dbRow.AttributesList["ZZ_ID"];
                string ruleId = dbRow.AttributesList["RULE_ID"];
                string description = dbRow.AttributesList["DESCRIPTION"];
                string objId = dbRow.AttributesList["OBJ_ID"];
                string linkId = dbRow.AttributesList["LINK_ID"];
                string dbQuery = dbRow.AttributesList["DB_QUERY"];

                MigSecurityRule migSecurityRule = new MigSecurityRule();

                migSecurityRule.ZZ_ID = zzId;
                migSecurityRule.RULE_ID = ruleId;
                migSecurityRule.DESCRIPTION = description;
                migSecurityRule.OBJ_ID = objId;
                migSecurityRule.LINK_ID = linkId;
                migSecurityRule.DB_QUERY = dbQuery;

                MigSecRulesColl.Add(migSecurityRule);
            }

            foreach (DbRow dbRow in myRulesConditionsRowList)
            {
                // Some column names map to shorter property names: open_br to open, str_open_br to
                // str_open, clos_br to clos, and str_clos_br to str_clos. RecordStatus is not set
                // here, so each condition keeps the status its constructor gives it. That status
                // decides what SaveSecurityRulesToDB later writes for the item.
                string ruleId = dbRow.AttributesList["rule_id"];
                string cnum = dbRow.AttributesList["cnum"];
                string anor = dbRow.AttributesList["anor"];
                string strAnor = dbRow.AttributesList["str_anor"];
                string open = dbRow.AttributesList["open_br"];
                string strOpen = dbRow.AttributesList["str_open_br"];
                string keyn = dbRow.AttributesList["keyn"];
                string oper = dbRow.AttributesList["oper"];
                string strOper = dbRow.AttributesList["str_oper"];
                string valu = dbRow.AttributesList["valu"];
                string clos = dbRow.AttributesList["clos_br"];
                string strClos = dbRow.AttributesList["str_clos_br"];
                string updt = dbRow.AttributesList["updt"];

                MigSecurityRuleCondition migSecurityRuleCondition = new MigSecurityRuleCondition();

                migSecurityRuleCondition.RULE_ID = ruleId;
                migSecurityRuleCondition.cnum = cnum;
                migSecurityRuleCondition.anor = anor;
                migSecurityRuleCondition.str_anor = strAnor;
                migSecurityRuleCondition.open = open;
                migSecurityRuleCondition.str_open = strOpen;
                migSecurityRuleCondition.keyn = keyn;
                migSecurityRuleCondition.oper = oper;
                migSecurityRuleCondition.str_oper = strOper;
                migSecurityRuleCondition.valu = valu;
                migSecurityRuleCondition.clos = clos;
                migSecurityRuleCondition.str_clos = strClos;
                migSecurityRuleCondition.updt = updt;

                MigSecRulesConditionColl.Add(migSecurityRuleCondition);
            }
        }

        /// <summary>
        /// Writes the pending changes in MigSecRulesConditionColl to MIG_SEC_RULES_CONDITIONS in
        /// one transaction. Deleted items are deleted, New items are inserted and Modified items
        /// are updated, each matched on rule_id and cnum. MigSecRulesColl itself is not written.
        /// Local statuses change only after the commit succeeds.
        /// </summary>
        public void SaveSecurityRulesToDB()
        {
            SqlConnection cnn = null;

            cnn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                cnn.Open();
                SqlTransaction trans = cnn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                string sqlQuery = string.Empty;

                string sqlQueryDelete;
                string sqlQueryInsert;
                string sqlQueryUpdate;

                //rule_id
                //cnum
                //anor
                //str_anor
                //open_br
                //str_open_br
                //keyn
                //oper
                //str_oper
                //valu
                //clos_br
                //str_clos_br
                //updt

                sqlQueryDelete = "DELETE FROM " +
                                 "MIG_SEC_RULES_CONDITIONS " +
                                 "WHERE " +
                                 "     rule_id = @rule_id " +
                                 " AND cnum = @cnum ";

                // updt is not a parameter: the server stamps SYSUTCDATETIME() on insert and on
                // update. The item's own updt property is not refreshed, so it shows the old value
                // until the next load.
                sqlQueryInsert = "INSERT INTO " +
                                 "MIG_SEC_RULES_CONDITIONS " +
                                 "( " +
                                 "     rule_id " +
                                 "    ,cnum " +
                                 "    ,anor " +
                                 "    ,str_anor " +
                                 "    ,open_br " +
                                 "    ,str_open_br " +
                                 "    ,keyn " +
                                 "    ,oper " +
                                 "    ,str_oper " +
                                 "    ,valu " +
                                 "    ,clos_br " +
                                 "    ,str_clos_br " +
                                 "    ,updt " +
                                 ") " +
                                 "VALUES " +
                                 "( " +
                                 "     @rule_id " +
                                 "    ,@cnum " +
                                 "    ,@anor " +
                                 "    ,@str_anor " +
                                 "    ,@open_br " +
                                 "    ,@str_open_br " +
                                 "    ,@keyn " +
                                 "    ,@oper " +
                                 "    ,@str_oper " +
                                 "    ,@valu " +
                                 "    ,@clos_br " +
                                 "    ,@str_clos_br " +
                                 "    ,SYSUTCDATETIME() " +
                                 ") ";

                // The update uses rule_id and cnum only as the key and never changes them. If no
                // row matches, ExecuteNonQuery affects zero rows, and since the row count is not
                // checked, no error is raised.
                sqlQueryUpdate = "UPDATE " +
                                 "MIG_SEC_RULES_CONDITIONS " +
                                 "SET " +
                                 "     anor = @anor " +
                                 "    ,str_anor = @str_anor " +
                                 "    ,open_br = @open_br " +
                                 "    ,str_open_br = @str_open_br " +
                                 "    ,keyn = @keyn " +
                                 "    ,oper = @oper " +
                                 "    ,str_oper = @str_oper " +
                                 "    ,valu = @valu " +
                                 "    ,clos_br = @clos_br " +
                                 "    ,str_clos_br = @str_clos_br " +
                                 "    ,updt = SYSUTCDATETIME() " +
                                 "WHERE " +
                                 "     rule_id = @rule_id " +
                                 " AND cnum = @cnum ";

                // Items are only collected here. Their statuses must not change until the
                // transaction has committed, which happens after both loops.
                List<MigSecurityRuleCondition> deletedItems = new List<MigSecurityRuleCondition>();
                List<MigSecurityRuleCondition> savedItems = new List<MigSecurityRuleCondition>();

                foreach (MigSecurityRuleCondition migSecurityRuleCondition in MigSecRulesConditionColl)
                {
                    // Deletes run in a separate pass before inserts and updates. Deleted rows stay
                    // in the collection until the commit and are skipped by the second loop.
                    sqlQuery = sqlQueryDelete;
                    // The delete binds cnum as Int through int.Parse. A null or non-numeric cnum
                    // therefore throws and aborts the whole save before the commit. The insert and
                    // update commands bind the same value as VarChar.
                    if (migSecurityRuleCondition.RecordStatus == RecordStatus.Deleted)
                    {
                        SqlCommand insertCommand = new SqlCommand(sqlQuery, cnn, trans);

                        insertCommand.Parameters.Add("@rule_id", SqlDbType.VarChar).Value = migSecurityRuleCondition.RULE_ID;
                        insertCommand.Parameters.Add("@cnum", SqlDbType.Int).Value = int.Parse(migSecurityRuleCondition.cnum);
                        insertCommand.CommandType = CommandType.Text;
                        insertCommand.ExecuteNonQuery();

                        deletedItems.Add(migSecurityRuleCondition);
                    }
                }

                // Only New and Modified rows produce a command. NotModified rows are
                // skipped, and so are rows marked Deleted.
                foreach (MigSecurityRuleCondition migSecurityRuleCondition in MigSecRulesConditionColl)
                {
                    if (migSecurityRuleCondition.RecordStatus == RecordStatus.New)
                        sqlQuery = sqlQueryInsert;
                    else if (migSecurityRuleCondition.RecordStatus == RecordStatus.Modified)
                        sqlQuery = sqlQueryUpdate;
                    else
                        continue;

                    // Each command must be given trans. SqlClient refuses to execute a command on
                    // a connection that has a pending local transaction unless the command is
                    // enlisted in it.
                    SqlCommand insertCommand = new SqlCommand(sqlQuery, cnn, trans);

                    insertCommand.Parameters.Add("@rule_id", SqlDbType.VarChar).Value = migSecurityRuleCondition.RULE_ID;
                    insertCommand.Parameters.Add("@cnum", SqlDbType.VarChar).Value = migSecurityRuleCondition.cnum;
                    // The numeric codes come from the display strings through exact,
                    // case-sensitive comparison. str_anor "AND" gives 10, and anything else ("OR",
                    // "and" or null) gives 20. open_br is 1 only for "(" and otherwise 2, and
                    // clos_br is 1 only for ")" and otherwise 2. The item's own anor, open and
                    // clos properties are never sent.
                    insertCommand.Parameters.Add("@anor", SqlDbType.VarChar).Value = (migSecurityRuleCondition.str_anor == "AND") ? 10 : 20;
                    insertCommand.Parameters.Add("@str_anor", SqlDbType.VarChar).Value = migSecurityRuleCondition.str_anor;
                    insertCommand.Parameters.Add("@open_br", SqlDbType.VarChar).Value = (migSecurityRuleCondition.str_open == "(") ? 1 : 2;
                    insertCommand.Parameters.Add("@str_open_br", SqlDbType.VarChar).Value = migSecurityRuleCondition.str_open;
                    insertCommand.Parameters.Add("@keyn", SqlDbType.VarChar).Value = migSecurityRuleCondition.keyn;
                    // The operator code comes from ResolveOperator applied to str_oper, and the
                    // item's oper property is ignored.
                    insertCommand.Parameters.Add("@oper", SqlDbType.VarChar).Value = ResolveOperator(migSecurityRuleCondition.str_oper);
                    insertCommand.Parameters.Add("@str_oper", SqlDbType.VarChar).Value = migSecurityRuleCondition.str_oper;
                    // A property left null gives its parameter a null Value. SqlClient treats that
                    // as a parameter that was not supplied, so the command fails and the whole
                    // save is abandoned.
                    insertCommand.Parameters.Add("@valu", SqlDbType.VarChar).Value = migSecurityRuleCondition.valu;
                    insertCommand.Parameters.Add("@clos_br", SqlDbType.VarChar).Value = (migSecurityRuleCondition.str_clos == ")") ? 1 : 2;
                    insertCommand.Parameters.Add("@str_clos_br", SqlDbType.VarChar).Value = migSecurityRuleCondition.str_clos;
                    insertCommand.CommandType = CommandType.Text;
                    insertCommand.ExecuteNonQuery();

                    // The row is reset to NotModified only after the commit below, so a failed
                    // save leaves it pending and a second save sends it again.
                    savedItems.Add(migSecurityRuleCondition);
                }
                // There is a single commit after both loops. Either all deletes, inserts and
                // updates take effect together, or after an exception none of them is committed.
                trans.Commit();
                trans = null;
                cnn.Close();
                cnn = null;

                // The status is reset before the item is dropped from the collection. A
                // reference held elsewhere then no longer reports a pending delete.
                // Removal is deferred to this loop because removing items from
                // MigSecRulesConditionColl inside its own foreach would throw
                // InvalidOperationException.
                foreach (MigSecurityRuleCondition migSecurityRuleCondition in deletedItems)
                {
                    migSecurityRuleCondition.RecordStatus = RecordStatus.NotModified;
                    MigSecRulesConditionColl.Remove(migSecurityRuleCondition);
                }
                // Saved items return to NotModified, so the next save skips them unless they are
                // edited again.
                foreach (MigSecurityRuleCondition migSecurityRuleCondition in savedItems)
                {
                    migSecurityRuleCondition.RecordStatus = RecordStatus.NotModified;
                }
            }
            catch (Exception ex)
            {
                // After an error neither status loop runs. Deleted items stay in the collection
                // still marked Deleted, and their DELETE is sent again on the next save.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }
        }

        /// <summary>
        /// Writes the security rules to an XML file. Each SecRule element holds, as children, the
        /// MIG_SEC_RULES_CONDITIONS rows whose rule_id matches it.
        /// </summary>
        public void ExportSecurityRules()
        {
            string exportFilePath = ExportDataDumpsDirectory + SecurityRulesFileName;

            SqlConnection cnn = null;
            List<DbRow> secRulesRowsList = new List<DbRow>();
            List<DbRow> secRulesConditionsRowsList = new List<DbRow>();

            cnn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                cnn.Open();
                SqlTransaction trans = cnn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                string sqlQuery = string.Empty;

                sqlQuery = "SELECT * FROM SEC_RULES ORDER BY RULE_ID";
                secRulesRowsList = DBConnMgr.QueryDB(cnn, trans, sqlQuery);

                sqlQuery = "SELECT * FROM MIG_SEC_RULES_CONDITIONS ORDER BY rule_id";
                secRulesConditionsRowsList = DBConnMgr.QueryDB(cnn, trans, sqlQuery);

                trans.Commit();
                trans = null;

                cnn.Close();
                cnn = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }

            // The file is written only when SEC_RULES returned rows. With no rules no file is
            // written, yet the message below still names the path.
            if (secRulesRowsList.Count > 0)
            {
                XElement secRulesElement = new XElement("SecRules");

                for (int nRow = 0; nRow < secRulesRowsList.Count; nRow++)
                {
                    string zzId = null;
                    string ruleId = null;
                    string description = null;
                    string objId = null;
                    string linkId = null;
                    string dbQuery = null;

                    zzId = secRulesRowsList[nRow].GetValue("ZZ_ID");
                    ruleId = secRulesRowsList[nRow].GetValue("RULE_ID");
                    description = secRulesRowsList[nRow].GetValue("DESCRIPTION");
                    objId = secRulesRowsList[nRow].GetValue("OBJ_ID");
                    linkId = secRulesRowsList[nRow].GetValue("LINK_ID");
                    dbQuery = secRulesRowsList[nRow].GetValue("DB_QUERY");

                    XElement secRuleElement = new XElement("SecRule");

                    secRuleElement.SetAttributeValue("ZZ_ID", zzId);
                    secRuleElement.SetAttributeValue("RULE_ID", ruleId);
                    secRuleElement.SetAttributeValue("DESCRIPTION", description);
                    secRuleElement.SetAttributeValue("OBJ_ID", objId);
                    secRuleElement.SetAttributeValue("LINK_ID", linkId);
                    secRuleElement.SetAttributeValue("DB_QUERY", dbQuery);


                    // Every rule scans the whole condition list, so the work is rules times
                    // conditions; for example, 50 rules and 400 conditions make 20,000
                    // comparisons. A condition whose rule_id matches no rule does not appear in
                    // the file at all.
                    for (int nSubRow = 0; nSubRow < secRulesConditionsRowsList.Count; nSubRow++)
                    {
                        string conditionRuleId = null;
                        string cnum = null;
                        string anor = null;
                        string strAnor = null;
                        string openBr = null;
                        string strOpenBr = null;
                        string keyN = null;
                        string oper = null;
                        string strOper = null;
                        string valu = null;
                        string closBr = null;
                        string strClosBr = null;
                        string updt = null;

                        conditionRuleId = secRulesConditionsRowsList[nSubRow].GetValue("rule_id");

                        // The comparison ignores case, so "R1" matches "r1". A condition is copied
                        // under every rule it matches, so rules whose IDs differ only in case
                        // share the same conditions.
                        if (string.Compare(conditionRuleId, ruleId, true) == 0)
                        {

                            cnum = secRulesConditionsRowsList[nSubRow].GetValue("cnum");
                            anor = secRulesConditionsRowsList[nSubRow].GetValue("anor");
                            strAnor = secRulesConditionsRowsList[nSubRow].GetValue("str_anor");
                            openBr = secRulesConditionsRowsList[nSubRow].GetValue("open_br");
                            strOpenBr = secRulesConditionsRowsList[nSubRow].GetValue("str_open_br");
                            keyN = secRulesConditionsRowsList[nSubRow].GetValue("keyn");
                            oper = secRulesConditionsRowsList[nSubRow].GetValue("oper");
                            strOper = secRulesConditionsRowsList[nSubRow].GetValue("str_oper");
                            valu = secRulesConditionsRowsList[nSubRow].GetValue("valu");
                            closBr = secRulesConditionsRowsList[nSubRow].GetValue("clos_br");
                            strClosBr = secRulesConditionsRowsList[nSubRow].GetValue("str_clos_br");
                            updt = secRulesConditionsRowsList[nSubRow].GetValue("updt");

                            XElement migSecRuleConditionElement = new XElement("SecRuleCondition");

                            // The child keeps the condition's own rule_id spelling, which may
                            // differ in case from its parent's RULE_ID attribute.
                            migSecRuleConditionElement.SetAttributeValue("rule_id", conditionRuleId);
                            migSecRuleConditionElement.SetAttributeValue("cnum", cnum);
                            migSecRuleConditionElement.SetAttributeValue("anor", anor);
                            migSecRuleConditionElement.SetAttributeValue("str_anor", strAnor);
                            migSecRuleConditionElement.SetAttributeValue("open_br", openBr);
                            migSecRuleConditionElement.SetAttributeValue("str_open_br", strOpenBr);
                            migSecRuleConditionElement.SetAttributeValue("keyn", keyN);
                            migSecRuleConditionElement.SetAttributeValue("oper", oper);
                            migSecRuleConditionElement.SetAttributeValue("str_oper", strOper);
                            migSecRuleConditionElement.SetAttributeValue("valu", valu);
                            migSecRuleConditionElement.SetAttributeValue("clos_br", closBr);
                            migSecRuleConditionElement.SetAttributeValue("str_clos_br", strClosBr);
                            migSecRuleConditionElement.SetAttributeValue("updt", updt);

                            secRuleElement.Add(migSecRuleConditionElement);
                        }
                    }

                    secRulesElement.Add(secRuleElement);
                }

                // The file handling is the same as in the sync rule export: the file is
                // overwritten in UTF-16, and the handle is released even if Save throws.
                StreamWriter streamWriter = new StreamWriter(exportFilePath, false, System.Text.Encoding.Unicode);
                try
                {
                    secRulesElement.Save(streamWriter, SaveOptions.None);
                }
                finally
                {
                    streamWriter.Close();
                }
                streamWriter = null;
            }

            MessageBox.Show("Data exported to following file:\n" + exportFilePath);
        }


        /// <summary>
        /// Builds a ProvTableMapping for each standard target table, with a ProvFieldMapping for
        /// each of its fields. Only target-side names and descriptions are filled in; source-side
        /// properties are not set here. The result is stored in StandardTablesMappingColl and saved
        /// through SaveTablesMapping for the Standard database.
        /// </summary>
        public void GenerateStandardTablesMappingColl()
        {
            // Both checks return before any object is built. Calling this method again therefore
            // never duplicates mappings, and an existing mapping is reported before a missing
            // table list.
            if (StandardTablesMappingColl.Count() > 0)
            {
                MessageBox.Show("Standard Targets Tables list is already available. Click the button [ Update Tables Mapping ] to update the same.");
                return;
            }

            if (StandardTargetTablesColl.Count == 0)
            {
                MessageBox.Show("Standard Target Tables list is not available.");
                return;
            }

            foreach (TargetTable targetTable in StandardTargetTablesColl)
            {
                ProvTableMapping tableMapping = new ProvTableMapping();

                // The mapping holds the TargetTable object and also copies of its Name and
                // Description. The copies are taken now, so they don't follow later reassignment
                // of those properties.
                tableMapping.TargetTable = targetTable;
                tableMapping.TargetTableName = targetTable.Name;
                tableMapping.TargetTableDescription = targetTable.Description;

                foreach (TargetField targetField in targetTable.Fields)
                {
                    ProvFieldMapping fieldMapping = new ProvFieldMapping();

                    fieldMapping.TargetField = targetField;
                    fieldMapping.TargetTableName = targetTable.Name;
                    fieldMapping.TargetFieldName = targetField.Name;
                    fieldMapping.TargetFieldDescription = targetField.Description;

                    tableMapping.FieldsMapping.Add(fieldMapping);
                }
                StandardTablesMappingColl.Add(tableMapping);
            }

            // Saving happens once, after all tables have been added.
            SaveTablesMapping(DmDatabaseType.Standard);
        }

        /// <summary>
        /// Derives the custom list mapping from the standard one. For each standard ListMapping, it
        /// looks up the custom source list by TypeName and the custom target list by Domain, and
        /// builds a value mapping for each source value. It then carries over ConstantID choices
        /// from the standard mapping by matching ValueID. The result fills the empty
        /// CustomListMappingColl and is saved through SaveListMapping for the Custom database.
        /// </summary>
        public void GenerateCustomListMapping()
        {
            if (StandardListMappingColl.Count() == 0)
            {
                MessageBox.Show("Standard List Types Mapping information is not available.");
                return;
            }

            if (CustomSourceListColl.Count() == 0)
            {
                MessageBox.Show("Custom Source List Types information is not available.");
                return;
            }

            if (CustomTargetListColl.Count() == 0)
            {
                MessageBox.Show("Custom Target List Types information is not available.");
                return;
            }

            // Together with the three checks above, this guard means that generation runs only
            // when all inputs are present and no custom mapping exists yet.
            if (CustomListMappingColl.Count() > 0)
            {
                MessageBox.Show("Custom List Mapping information is already available. Click the button [ Update List Mapping ] to update the same.");
                return;
            }


            CustomListMappingColl.Clear();
            foreach (ListMapping standardListMapping in StandardListMappingColl)
            {
                ListMapping listMapping = new ListMapping();
                listMapping.TypeName = standardListMapping.TypeName;
                listMapping.Domain = standardListMapping.Domain;
                listMapping.VBScriptName = standardListMapping.VBScriptName;
                listMapping.VBScriptFunctionName = standardListMapping.VBScriptFunctionName;

                string TypeName = standardListMapping.TypeName;
                string Domain = standardListMapping.Domain;


                foreach (SourceList sourceList in CustomSourceListColl)
                {
                    // The first case-insensitive match wins; later lists with the same TypeName
                    // are ignored. The Domain lookup below follows the same rule.
                    if (string.Compare(sourceList.TypeName, TypeName, true) == 0)
                    {
                        listMapping.SourceList = sourceList;
                        break;
                    }
                }

                foreach (TargetList targetList in CustomTargetListColl)
                {
                    if (string.Compare(targetList.Domain, Domain, true) == 0)
                    {
                        listMapping.TargetList = targetList;
                        break;
                    }
                }

                // A standard list with no custom source list of the same TypeName is still added
                // to the collection, but marked Deleted. It gets no value mappings here, although
                // its TargetList may already be set.
                if (listMapping.SourceList == null)
                {
                    listMapping.RecordStatus = RecordStatus.Deleted;
                }
                else
                {
                    foreach (SourceListValue sourceListValue in listMapping.SourceList.Values)
                    {
                        ListValueMapping listValueMapping = new ListValueMapping();
                        listValueMapping.ValueID = sourceListValue.ValueID;
                        listValueMapping.ValueDescription = sourceListValue.ShortDescription;

                        listMapping.ValueMappingsList.Add(listValueMapping);
                    }
                }

                // Each new value mapping takes its ConstantID from the standard value mapping that
                // has the same ValueID, then its ConstantDescription from the target list value
                // with that ConstantID. For example, a source value X1 that the standard mapping
                // maps to 7 receives the description of target value 7. With no standard match,
                // ConstantID keeps its initial value and the lookup compares against that.
                foreach (ListValueMapping newListValueMapping in listMapping.ValueMappingsList)
                {
                    foreach (ListValueMapping standardValueMapping in standardListMapping.ValueMappingsList)
                    {
                        // This uses == instead of the case-insensitive compare used for TypeName
                        // and Domain, so ValueIDs must match exactly.
                        if (standardValueMapping.ValueID == newListValueMapping.ValueID)
                        {
                            newListValueMapping.ConstantID = standardValueMapping.ConstantID;

                            break;
                        }
                    }

                    if (listMapping.TargetList != null)
                    {
                        foreach (TargetListValue targetListValue in listMapping.TargetList.Values)
                        {
                            if (targetListValue.ConstantID == newListValueMapping.ConstantID)
                            {
                                newListValueMapping.ConstantDescription = targetListValue.Description;
                                break;
                            }
                        }
                    }
                }

                CustomListMappingColl.Add(listMapping);
            }

            SaveListMapping(DmDatabaseType.Custom);
        }

        /// <summary>
        /// Builds a mapping for every custom target table in a first pass. A second pass overlays
        /// settings from the standard mapping of the table with the same name, then resolves the
        /// copied source names to objects from CustomSourceTablesColl and their fields. The result
        /// is saved through SaveTablesMapping for the Custom database.
        /// </summary>
        public void GenerateCustomTablesMappingInformation()
        {
            if (StandardTablesMappingColl.Count == 0)
            {
                MessageBox.Show("Standard Tables Mapping information is not available.");
                return;
            }

            if (CustomSourceTablesColl.Count == 0)
            {
                MessageBox.Show("Custom Source Tables list is not available.");
                return;
            }

            if (CustomTargetTablesColl.Count() == 0)
            {
                MessageBox.Show("Custom Target Tables list is not available.");
                return;
            }

            if (CustomTablesMappingColl.Count() > 0)
            {
                MessageBox.Show("Custom Tables Mapping information is already available. Click the button [ Update Tables Mapping ] to update the same.");
                return;
            }


            CustomTablesMappingColl.Clear();
            foreach (TargetTable targetTable in CustomTargetTablesColl)
            {
                ProvTableMapping tableMapping = new ProvTableMapping();

                tableMapping.TargetTable = targetTable;
                tableMapping.TargetTableName = targetTable.Name;
                // Descriptions are looked up for the Custom database by table and field name. They
                // are not copied from the TargetTable and TargetField objects, as the standard
                // generator does.
                tableMapping.TargetTableDescription = GetTargetTableDescription(DmDatabaseType.Custom, targetTable.Name);

                foreach (TargetField targetField in targetTable.Fields)
                {
                    string targetFieldDescription = null;
                    targetFieldDescription = GetTargetFieldDescription(DmDatabaseType.Custom, targetTable.Name, targetField.Name);

                    ProvFieldMapping fieldMapping = new ProvFieldMapping();

                    fieldMapping.TargetTableName = tableMapping.TargetTableName;
                    fieldMapping.TargetField = targetField;
                    fieldMapping.TargetFieldName = targetField.Name;
                    fieldMapping.TargetFieldDescription = targetFieldDescription;

                    tableMapping.FieldsMapping.Add(fieldMapping);
                }

                CustomTablesMappingColl.Add(tableMapping);
            }


            // Standard mappings whose table name (ignoring case) matches no custom mapping are
            // skipped. Custom tables without a standard counterpart keep only their target-side
            // data.
            foreach (ProvTableMapping standardTableMapping in StandardTablesMappingColl)
            {
                ProvTableMapping targetTableMapping = null;

                foreach (ProvTableMapping customTableMapping in CustomTablesMappingColl)
                {
                    if (string.Compare(customTableMapping.TargetTableName, standardTableMapping.TargetTableName, true) == 0)
                    {
                        targetTableMapping = customTableMapping;
                        break;
                    }
                }

                if (targetTableMapping != null)
                {
                    // The source table name is copied first and then resolved by name against
                    // CustomSourceTablesColl. If no source table matches, SourceBaseTable stays
                    // unset and the field resolution below is skipped.
                    targetTableMapping.SourceBaseTableName = standardTableMapping.SourceBaseTableName;
                    targetTableMapping.Migrated = standardTableMapping.Migrated;
                    targetTableMapping.Completed = standardTableMapping.Completed;
                    targetTableMapping.Complexity = standardTableMapping.Complexity;
                    targetTableMapping.Comments = standardTableMapping.Comments;

                    foreach (SourceTable sourceTable in CustomSourceTablesColl)
                    {
                        if (string.Compare(sourceTable.Name, targetTableMapping.SourceBaseTableName, true) == 0)
                        {
                            targetTableMapping.SourceBaseTable = sourceTable;
                            break;
                        }
                    }

                    // Fields are paired by TargetFieldName, ignoring case, and only the names are
                    // copied here. Standard fields with no custom counterpart are dropped.
                    foreach (ProvFieldMapping standardFieldMapping in standardTableMapping.FieldsMapping)
                    {
                        foreach (ProvFieldMapping targetFieldMapping in targetTableMapping.FieldsMapping)
                        {
                            if (string.Compare(targetFieldMapping.TargetFieldName, standardFieldMapping.TargetFieldName, true) == 0)
                            {
                                targetFieldMapping.SourceBaseTableName = standardFieldMapping.SourceBaseTableName;
                                targetFieldMapping.SourceBaseFieldName = standardFieldMapping.SourceBaseFieldName;

                                break;
                            }
                        }
                    }

                    SourceTable SourceBaseTable = targetTableMapping.SourceBaseTable;

                    if (SourceBaseTable != null)
                    {
                        // Each field's SourceBaseField is looked up only among the fields of the
                        // table-level SourceBaseTable, by SourceBaseFieldName. The field's own
                        // copied SourceBaseTableName plays no part in this lookup. A name with no
                        // match leaves SourceBaseField unset.
                        foreach (ProvFieldMapping targetFieldMapping in targetTableMapping.FieldsMapping)
                        {
                            foreach (SourceField sourceField in SourceBaseTable.Fields)
                            {
                                if (string.Compare(sourceField.Name, targetFieldMapping.SourceBaseFieldName, true) == 0)
                                {
                                    targetFieldMapping.SourceBaseField = sourceField;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Saving happens once, after every table has been processed.
            SaveTablesMapping(DmDatabaseType.Custom);
        }

        /// <summary>
        /// Follows the same confirm-then-run pattern as GenerateSecurityRulesInfo, but checks
        /// MIG_SITE and runs MIG_SITE_Sp. Answering No commits the unused transaction, returns, and
        /// skips the final message.
        /// </summary>
        public void GenerateVaultDefinitionsInfo()
        {
            SqlConnection cnn = null;

            cnn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                cnn.Open();
                SqlTransaction trans = cnn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                string sqlQuery = string.Empty;


                // A non-zero count means sites already exist, and the user must agree before the
                // procedure runs again.
                sqlQuery = "SELECT COUNT(*) AS COUNT FROM MIG_SITE";
                if (CheckIfDataAlreadyExists(cnn, trans, sqlQuery) == true)
                {
                    if (MessageBox.Show(VerifyGeneratedDataWarningString, "Warning", MessageBoxButton.YesNo).Equals(MessageBoxResult.No))
                    {
                        trans.Commit();
                        trans = null;

                        cnn.Close();
                        cnn = null;

                        return;
                    }
                }

                sqlQuery = "EXEC MIG_SITE_Sp";
                // The rows returned are discarded, and an error from the procedure leaves the
                // transaction uncommitted.
                DBConnMgr.QueryDB(cnn, trans, sqlQuery);

                trans.Commit();
                trans = null;

                cnn.Close();
                cnn = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }

            // This message appears only after the procedure ran and the commit succeeded.
            MessageBox.Show("Vaults information generated.");

        }

    }
}

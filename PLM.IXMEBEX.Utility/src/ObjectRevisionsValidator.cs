/*
 * Checks the stored revision history of one PLM object type (ITEM, DOC or FOLDER) for consistency
 * and exports the keys of objects that fail to an Excel workbook. AnalyzePlmObjects reads the
 * revision rows twice, once ordered by ZZ_ID and once by ZZ_SYSTIME, and reads the check history
 * rows, all on one connection. It then groups the rows into PlmObject instances by object key.
 * Ordering, duplicate, predecessor and stack-replay checks set HasZZSysTimeIssue and HasIssue on
 * each object, and only objects with HasIssue reach the export. Each call overwrites the DBConnMgr
 * field before any query runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Configuration;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Holds no state between calls apart from the DBConnMgr field, which each call to
    /// AnalyzePlmObjects replaces.
    /// </summary>
    public class ObjectRevisionsValidator
    {
        /// <summary>
        /// Connection manager used for the connection string and for every QueryDB call; assigned
        /// from the parameter at the start of each analysis.
        /// </summary>
        public DBConnMgr DBConnMgr;
        /// <summary>
        /// Returns false only when opening, querying or committing throws, after showing the
        /// message, and true once the export call returns. objectType is matched case-insensitively
        /// against ITEM, DOC and FOLDER. It is also used exactly as passed in the DataTable name,
        /// the key column name and the output file name.
        /// </summary>
        public bool AnalyzePlmObjects(DBConnMgr dBConnMgr, string objectType)
        {
            this.DBConnMgr = dBConnMgr;
            SqlConnection sqlConnection = null;
            // Each list is replaced by a QueryDB result. The revision rows are read twice so that
            // two orderings of the same rows can be compared per key.
            List<DbRow> revisionRowsByZZID = new List<DbRow>();
            List<DbRow> revisionRowsByZZSysTime = new List<DbRow>();
            List<DbRow> historyRows = new List<DbRow>();

            // All three reads share one connection and one Serializable transaction, so rows
            // cannot be added or removed between them. The transaction is only committed,
            // because nothing is written.
            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));

            try
            {
                sqlConnection.Open();
                SqlTransaction sqlTrans = sqlConnection.BeginTransaction(IsolationLevel.Serializable);

                string strSql = string.Empty;
                // All three revision queries alias their key column to OBJ_KEY and select the same
                // columns. This lets the grouping code below read rows without knowing the table.
                if (string.Compare(objectType, "ITEM", true) == 0)
                {
                    strSql = "SELECT " +
                    "    ITEM_KEY as OBJ_KEY, " +
                        "    REVISION, " +
                        "    PREV_REVISION, " +
                        "    ZZ_ID, " +
                        "    ZZ_SYSTIME, " +
                        "    DATE_EFF_FROM, " +
                        "    DATE_EFF_THRU, " +
                        "    AUTHOR, " +
                        "    UPDATED_ON" +
                        " FROM ITEM ORDER BY ITEM_KEY, ZZ_ID";
                }
                else if (string.Compare(objectType, "DOC", true) == 0)
                {
                    strSql = "SELECT " +
                    "    DOC_KEY as OBJ_KEY, " +
                        "    REVISION, " +
                        "    PREV_REVISION, " +
                        "    ZZ_ID, " +
                        "    ZZ_SYSTIME, " +
                        "    DATE_EFF_FROM, " +
                        "    DATE_EFF_THRU, " +
                        "    AUTHOR, " +
                        "    UPDATED_ON" +
                        " FROM DOC ORDER BY DOC_KEY, ZZ_ID";
                }
                else if (string.Compare(objectType, "FOLDER", true) == 0)
                {
                    strSql = "SELECT " +
                    "    FOLDER_KEY as OBJ_KEY, " +
                        "    REVISION, " +
                        "    PREV_REVISION, " +
                        "    ZZ_ID, " +
                        "    ZZ_SYSTIME, " +
                        "    DATE_EFF_FROM, " +
                        "    DATE_EFF_THRU, " +
                        "    AUTHOR, " +
                        "    UPDATED_ON" +
                        " FROM FOLDER ORDER BY FOLDER_KEY, ZZ_ID";
                }

                // Rows come back ordered by key, then ZZ_ID. This order fixes both
                // RevisionsListByZZID and the order in which objects enter lstPlmObject.
                revisionRowsByZZID = DBConnMgr.QueryDB(sqlConnection, sqlTrans, strSql);

                if (string.Compare(objectType, "ITEM", true) == 0)
                {
                    strSql = "SELECT " +
                    "    ITEM_KEY as OBJ_KEY, " +
                        "    REVISION, " +
                        "    PREV_REVISION, " +
                        "    ZZ_ID, " +
                        "    ZZ_SYSTIME, " +
                        "    DATE_EFF_FROM, " +
                        "    DATE_EFF_THRU, " +
                        "    AUTHOR, " +
                        "    UPDATED_ON" +
                        " FROM ITEM ORDER BY ITEM_KEY, ZZ_SYSTIME";
                }
                else if (string.Compare(objectType, "DOC", true) == 0)
                {
                    strSql = "SELECT " +
                    "    DOC_KEY as OBJ_KEY, " +
                        "    REVISION, " +
                        "    PREV_REVISION, " +
                        "    ZZ_ID, " +
                        "    ZZ_SYSTIME, " +
                        "    DATE_EFF_FROM, " +
                        "    DATE_EFF_THRU, " +
                        "    AUTHOR, " +
                        "    UPDATED_ON" +
                        " FROM DOC ORDER BY DOC_KEY, ZZ_SYSTIME";
                }
                else if (string.Compare(objectType, "FOLDER", true) == 0)
                {
                    strSql = "SELECT " +
                    "    FOLDER_KEY as OBJ_KEY, " +
                        "    REVISION, " +
                        "    PREV_REVISION, " +
                        "    ZZ_ID, " +
                        "    ZZ_SYSTIME, " +
                        "    DATE_EFF_FROM, " +
                        "    DATE_EFF_THRU, " +
                        "    AUTHOR, " +
                        "    UPDATED_ON" +
                        " FROM FOLDER ORDER BY FOLDER_KEY, ZZ_SYSTIME";
                }

                // Same table and columns, but ordered by key, then ZZ_SYSTIME. These rows feed
                // RevisionsListByZZSysTime for the ordering comparison.
                revisionRowsByZZSysTime = DBConnMgr.QueryDB(sqlConnection, sqlTrans, strSql);

                if (string.Compare(objectType, "ITEM", true) == 0)
                {
                    // History rows are ordered by the from-key, then ZZ_ID, so each object's
                    // HistoryList is in ZZ_ID order. The replay and backward scans below rely on
                    // that order.
                    strSql = " SELECT " +
                        "    ITEM_KEY_FROM as OBJ_KEY_FROM, " +
                        "    REVISION_FROM, " +
                        "    ITEM_KEY_TO as OBJ_KEY_TO, " +
                        "    REVISION_TO, " +
                        "   ZZ_ID, " +
                        "    CHECKED_BY, " +
                        "    CHECKED_DATE, " +
                        "    CHECKED_TIME, " +
                        "    GUID, " +
                        "    CHECK_TYPE " +
                        " FROM CHECK_ITEM " +
                        " ORDER BY ITEM_KEY_FROM, ZZ_ID ";

                    historyRows = DBConnMgr.QueryDB(sqlConnection, sqlTrans, strSql);
                }
                else if (string.Compare(objectType, "DOC", true) == 0)
                {
                    strSql = " SELECT " +
                       "    DOC_KEY_FROM as OBJ_KEY_FROM, " +
                        "    REVISION_FROM, " +
                        "    DOC_KEY_TO as OBJ_KEY_TO, " +
                        "    REVISION_TO, " +
                        "    ZZ_ID, " +
                        "    CHECKED_BY, " +
                        "    CHECKED_DATE, " +
                        "    CHECKED_TIME, " +
                        "    GUID, " +
                        "    CHECK_TYPE " +
                        "  FROM CHECK_DOC " +
                        " ORDER BY DOC_KEY_FROM, ZZ_ID";

                    historyRows = DBConnMgr.QueryDB(sqlConnection, sqlTrans, strSql);
                }
                else if (string.Compare(objectType, "FOLDER", true) == 0)
                {
                    strSql = " SELECT " +
                       "    FOLDER_KEY_FROM as OBJ_KEY_FROM, " +
                        "    REVISION_FROM, " +
                        "    FOLDER_KEY_TO as OBJ_KEY_TO, " +
                        "    REVISION_TO, " +
                        "    ZZ_ID, " +
                        "    CHECKED_BY, " +
                        "    CHECKED_DATE, " +
                        "    CHECKED_TIME, " +
                        "    GUID, " +
                        "    CHECK_TYPE " +
                        " FROM CHECK_FOLDER " +
                        " ORDER BY FOLDER_KEY_FROM, ZZ_ID";

                    historyRows = DBConnMgr.QueryDB(sqlConnection, sqlTrans, strSql);
                }

                // After commit the connection is closed and set to null, so the finally block does
                // not close it a second time.
                sqlTrans.Commit();
                sqlTrans = null;
                sqlConnection.Close();
                sqlConnection = null;
            }
            catch (Exception ex)
            {
                // The error path shows only the exception message and returns false without
                // building any objects. The finally block still closes the connection, and the
                // transaction is never committed on this path.
                MessageBox.Show(ex.Message);
                return false;
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }

            // lstPlmObject keeps objects in the order their key first appears, and dictKeyToPO
            // finds the object for a key. The dictionary uses the default string comparer, so keys
            // that differ only in case become separate objects.
            List<PlmObject> lstPlmObject = new List<PlmObject>();
            Dictionary<string, PlmObject> dictKeyToPO = new Dictionary<string, PlmObject>();
            foreach (DbRow row in revisionRowsByZZID)
            {
                string objKey = row["OBJ_KEY"];
                PlmObject PO = null;
                dictKeyToPO.TryGetValue(objKey, out PO);
                if (PO == null)
                {
                    PO = new PlmObject();
                    PO.ObjectType = objectType;
                    PO.Key = objKey;
                    lstPlmObject.Add(PO);
                    dictKeyToPO.Add(objKey, PO);
                }
                PlmObjectRevision revision = new PlmObjectRevision();
                revision.ObjectType = objectType;
                revision.Key = objKey;
                revision.Revision = row["REVISION"];
                revision.PrevRevision = row["PREV_REVISION"];
                // Int32.Parse throws on a non-numeric or null ZZ_ID. This runs outside the try
                // block, so such an exception propagates to the caller instead of producing a
                // false result.
                revision.ZZID = Int32.Parse(row["ZZ_ID"]);
                revision.ZZSysTime = row["ZZ_SYSTIME"];
                revision.EffectiveFrom = row["DATE_EFF_FROM"];
                revision.EffectiveTo = row["DATE_EFF_THRU"];
                revision.CreatedBy = row["AUTHOR"];
                revision.UpdatedOn = row["UPDATED_ON"];
                PO.RevisionsListByZZID.Add(revision);
            }
            // Only keys already created from the ZZ_ID-ordered read get a ZZ_SYSTIME list; rows
            // for any other key are ignored.
            foreach (DbRow row in revisionRowsByZZSysTime)
            {
                string objKey = row["OBJ_KEY"];
                PlmObject PO = null;
                dictKeyToPO.TryGetValue(objKey, out PO);
                if (PO != null)
                {
                    PlmObjectRevision revision = new PlmObjectRevision();
                    revision.ObjectType = objectType;
                    revision.Key = objKey;
                    revision.Revision = row["REVISION"];
                    revision.PrevRevision = row["PREV_REVISION"];
                    revision.ZZID = Int32.Parse(row["ZZ_ID"]);
                    revision.ZZSysTime = row["ZZ_SYSTIME"];
                    revision.EffectiveFrom = row["DATE_EFF_FROM"];
                    revision.EffectiveTo = row["DATE_EFF_THRU"];
                    revision.CreatedBy = row["AUTHOR"];
                    revision.UpdatedOn = row["UPDATED_ON"];
                    PO.RevisionsListByZZSysTime.Add(revision);
                }
            }

            // History rows are attached by OBJ_KEY_FROM only. Rows whose key has no revision row
            // in revisionRowsByZZID are dropped.
            foreach (DbRow row in historyRows)
            {
                string objKey = row["OBJ_KEY_FROM"];
                PlmObject PO = null;
                dictKeyToPO.TryGetValue(objKey, out PO);
                if (PO != null)
                {
                    // CHECK_TYPE arrives as a string and is compared exactly. Any value not
                    // matched below, including an empty one, stays Others, which the backward
                    // scans step over.
                    string ck = row["CHECK_TYPE"];
                    RevisionOperation ro = RevisionOperation.Others;
                    if (ck == "0")
                    {
                        ro = RevisionOperation.CheckIn;
                    }
                    else if (ck == "1")
                    {
                        ro = RevisionOperation.CheckOut;
                    }
                    else if (ck == "5")
                    {
                        ro = RevisionOperation.UndoCheckIn;
                    }
                    else if (ck == "2")
                    {
                        ro = RevisionOperation.UndoCheckOut;
                    }
                    else if (ck == "3")
                    {
                        ro = RevisionOperation.Obsolete;
                    }
                    else if (ck == "4")
                    {
                        ro = RevisionOperation.Activate;
                    }
                    PlmObjectHistory PH = new PlmObjectHistory();
                    PH.ObjectType = objectType;
                    PH.KeyFrom = row["OBJ_KEY_FROM"];
                    PH.RevisionFrom = row["REVISION_FROM"];
                    PH.KeyTo = row["OBJ_KEY_TO"];
                    PH.RevisionTo = row["REVISION_TO"];
                    PH.ZZID = Int32.Parse(row["ZZ_ID"]);
                    PH.CheckedBy = row["CHECKED_BY"];
                    PH.CheckedDate = row["CHECKED_DATE"];
                    PH.CheckedTime = row["CHECKED_TIME"];
                    PH.BatchGUID = row["GUID"];
                    PH.Operation = ro;

                    PO.HistoryList.Add(PH);
                }
            }

            // Both revision lists come from the same table in a different order, so a mismatch at
            // any index means ZZ_SYSTIME order disagrees with ZZ_ID order. Index i is read from
            // RevisionsListByZZSysTime on the assumption that both lists hold the same number of
            // rows per key, since the two reads share one Serializable transaction.
            foreach (PlmObject PO in lstPlmObject)
            {
                for (int i = 0; i < PO.RevisionsListByZZID.Count; i++)
                {
                    string r1 = PO.RevisionsListByZZID[i].Revision;
                    string r2 = PO.RevisionsListByZZSysTime[i].Revision;
                    if (string.Compare(r1, r2, true) != 0)
                    {
                        PO.HasZZSysTimeIssue = true;
                        break;
                    }
                }
            }

            // These counters tally filled-in previous revisions, blanks that were left alone and
            // adjacent duplicate history rows.
            int prevRevBlank = 0;
            int prevRevSet = 0;
            int duplicateEntry = 0;
            foreach (PlmObject PO in lstPlmObject)
            {
                // An object with one revision and fewer than two history rows gets none of the
                // checks below, so none of them can mark it with HasIssue.
                if (PO.RevisionsListByZZID.Count == 1 &&
                    PO.HistoryList.Count < 2)
                {
                    continue;
                }

                for (int i = 0; i < PO.RevisionsListByZZID.Count; i++)
                {
                    PlmObjectRevision PR = PO.RevisionsListByZZID[i];
                    if (string.IsNullOrWhiteSpace(PR.PrevRevision) == true)
                    {
                        // Only the second revision gets a blank PREV_REVISION filled in from the
                        // first. For example, with revisions A then B and B's PREV_REVISION blank,
                        // B gets A. Blanks at index 2 or later are only counted, and a blank at
                        // index 0 is ignored. Only the in-memory revision changes.
                        if (i == 1)
                        {
                            PR.PrevRevision = PO.RevisionsListByZZID[0].Revision;
                            prevRevSet++;
                        }
                        else if (i > 0)
                        {
                            prevRevBlank++;
                        }
                    }
                }

                // Only neighbouring rows are compared. With rows CheckOut A to B, CheckOut A to B,
                // the second is marked duplicate. With CheckOut A to B, CheckIn, CheckOut A to B,
                // neither CheckOut is marked, because a different row sits between them.
                for (int i = 1; i < PO.HistoryList.Count; i++)
                {
                    PlmObjectHistory PH1 = PO.HistoryList[i - 1];
                    PlmObjectHistory PH2 = PO.HistoryList[i];
                    if (string.Compare(PH1.RevisionFrom, PH2.RevisionFrom, true) == 0
                        && string.Compare(PH1.RevisionTo, PH2.RevisionTo, true) == 0
                        && PH1.Operation == PH2.Operation)
                    {
                        PH2.DuplicateEntry = true;
                        duplicateEntry++;
                    }
                }

                // The stack rebuilds the chain of revisions from the history, with the most recent
                // revision on top. It is later compared against the revision rows.
                Stack<string> stk = new Stack<string>();
                for (int i = 0; i < PO.HistoryList.Count; i++)
                {
                    PlmObjectHistory PH = PO.HistoryList[i];

                    // Rows marked duplicate are skipped in the replay, but the backward scans
                    // below still see them, since those scans read HistoryList directly.
                    if (PH.DuplicateEntry == true)
                    {
                        continue;
                    }

                    string rFrom = PH.RevisionFrom;
                    string rTo = PH.RevisionTo;
                    RevisionOperation ro = PH.Operation;

                    // Only a CheckIn at index 0 pushes a revision. A later CheckIn leaves the
                    // stack alone and is checked only by its predecessor rule.
                    if (i == 0 && ro == RevisionOperation.CheckIn)
                    {
                        stk.Push(rTo);
                    }

                    else if (ro == RevisionOperation.CheckOut)
                    {
                        // When a CheckOut finds the stack empty, its from-revision is pushed
                        // first, so a history that starts with a checkout still records the base
                        // revision. For example, a first row CheckOut A to B leaves the stack as
                        // A, B with B on top.
                        if (stk.Count == 0)
                        {
                            stk.Push(rFrom);
                        }
                        stk.Push(rTo);
                    }

                    else if (ro == RevisionOperation.UndoCheckOut)
                    {
                        if (stk.Count > 0)
                        {
                            // Enumerating a Stack yields the most recent item first, so First() is
                            // the top. A top that differs from the undo's from-revision, or an
                            // empty stack, marks the object and leaves the loop at once. The
                            // predecessor checks for that row are then skipped.
                            if (String.Compare(stk.First(), rFrom, true) != 0)
                            {
                                PO.HasIssue = true;
                                break;
                            }
                            stk.Pop();
                        }
                        else
                        {
                            PO.HasIssue = true;
                            break;
                        }
                    }

                    // Each operation must follow a matching one. The scan walks backward past
                    // Obsolete, Activate and Others, and the first other operation decides. For a
                    // CheckIn, that operation must be CheckOut or UndoCheckIn. A CheckIn at index
                    // 0 is exempt.
                    if (ro == RevisionOperation.CheckIn)
                    {
                        if (i != 0)
                        {
                            bool foundCorrectOperationBack = false;
                            for (int j = i - 1; j >= 0; j--)
                            {
                                PlmObjectHistory PHBack = PO.HistoryList[j];
                                RevisionOperation roBack = PHBack.Operation;
                                if (roBack == RevisionOperation.CheckOut ||
                                    roBack == RevisionOperation.UndoCheckIn)
                                {
                                    foundCorrectOperationBack = true;
                                    break;
                                }
                                if (roBack == RevisionOperation.Obsolete ||
                                    roBack == RevisionOperation.Activate ||
                                    roBack == RevisionOperation.Others)
                                {
                                    continue;
                                }
                                break;
                            }
                            if (foundCorrectOperationBack == false)
                            {
                                PO.HasIssue = true;
                            }
                        }
                    }
                    else if (ro == RevisionOperation.CheckOut)
                    {
                        // A CheckOut after the first row must be preceded, ignoring Obsolete,
                        // Activate and Others, by a CheckIn or an UndoCheckOut. A CheckOut at
                        // index 0 is exempt.
                        if (i != 0)
                        {
                            bool foundCorrectOperationBack = false;
                            for (int j = i - 1; j >= 0; j--)
                            {
                                PlmObjectHistory PHBack = PO.HistoryList[j];
                                RevisionOperation roBack = PHBack.Operation;
                                if (roBack == RevisionOperation.CheckIn ||
                                    roBack == RevisionOperation.UndoCheckOut)
                                {
                                    foundCorrectOperationBack = true;
                                    break;
                                }
                                if (roBack == RevisionOperation.Obsolete ||
                                    roBack == RevisionOperation.Activate ||
                                    roBack == RevisionOperation.Others)
                                {
                                    continue;
                                }
                                break;
                            }
                            if (foundCorrectOperationBack == false)
                            {
                                PO.HasIssue = true;
                            }
                        }
                    }
                    else if (ro == RevisionOperation.UndoCheckIn)
                    {
                        // Unlike CheckIn and CheckOut, UndoCheckIn has no index 0 exemption. At
                        // index 0 the loop does not run, so an UndoCheckIn as the first row always
                        // marks the object.
                        bool foundCorrectOperationBack = false;
                        for (int j = i - 1; j >= 0; j--)
                        {
                            PlmObjectHistory PHBack = PO.HistoryList[j];
                            RevisionOperation roBack = PHBack.Operation;
                            if (roBack == RevisionOperation.CheckIn ||
                                roBack == RevisionOperation.UndoCheckOut)
                            {
                                foundCorrectOperationBack = true;
                                break;
                            }
                            if (roBack == RevisionOperation.Obsolete ||
                                roBack == RevisionOperation.Activate ||
                                roBack == RevisionOperation.Others)
                            {
                                continue;
                            }
                            break;
                        }
                        if (foundCorrectOperationBack == false)
                        {
                            PO.HasIssue = true;
                        }
                    }
                    else if (ro == RevisionOperation.UndoCheckOut)
                    {
                        // This is reached only after the stack step for this UndoCheckOut
                        // succeeded. The nearest earlier significant operation must be CheckOut or
                        // UndoCheckIn.
                        bool foundCorrectOperationBack = false;
                        for (int j = i - 1; j >= 0; j--)
                        {
                            PlmObjectHistory PHBack = PO.HistoryList[j];
                            RevisionOperation roBack = PHBack.Operation;
                            if (roBack == RevisionOperation.CheckOut || 
                                roBack == RevisionOperation.UndoCheckIn)
                            {
                                foundCorrectOperationBack = true;
                                break;
                            }
                            if (roBack == RevisionOperation.Obsolete ||
                                roBack == RevisionOperation.Activate ||
                                roBack == RevisionOperation.Others)
                            {
                                continue;
                            }
                            break;
                        }
                        if (foundCorrectOperationBack == false)
                        {
                            PO.HasIssue = true;
                        }
                    }
                    // The predecessor checks only set the flag, so this stops the replay at the
                    // first row that caused a problem.
                    if (PO.HasIssue == true)
                    {
                        break;
                    }
                }

                // A history that passes replay must also reproduce the revisions exactly. The
                // stack must hold as many entries as there are revision rows, in the same order as
                // ZZ_ID, compared case-insensitively. For example, CheckIn to A then CheckOut A to
                // B gives A, B, which passes against revisions A, B. Adding UndoCheckOut from B
                // pops B, and the count of 1 against 2 revisions marks the object.
                if (PO.HasIssue != true)
                {
                    if (stk.Count != PO.RevisionsListByZZID.Count)
                    {
                        PO.HasIssue = true;
                    }
                    else
                    {
                        List<string> l1 = new List<string>();
                        // Stack enumeration runs from top to bottom, so reading indices from the
                        // end backward builds l1 from the oldest revision to the newest, matching
                        // RevisionsListByZZID.
                        for (int i = stk.Count - 1; i >= 0; i--)
                        {
                            l1.Add(stk.ElementAt(i));
                        }
                        for (int i = 0; i < l1.Count; i++)
                        {
                            if (String.Compare(l1[i],
                            PO.RevisionsListByZZID[i].Revision, true) != 0)
                            {
                                PO.HasIssue = true;
                                break;
                            }
                        }
                    }
                }
            }

            // Counts objects marked by the history checks; ZZ_SYSTIME ordering problems are not
            // counted here.
            int failCount = 0;
            foreach (PlmObject PO in lstPlmObject)
            {
                if (PO.HasIssue == true)
                {
                    failCount++;
                }
            }

            object[] values = null;
            System.Data.DataTable dt = new System.Data.DataTable(objectType);
            // The key column name comes from objectType exactly as passed, for example ITEM gives
            // ITEM_KEY.
            string key = objectType + "_KEY";
            dt.Columns.Add(key, typeof(string));

            // lstPO1 and lstKey1 gather objects whose ZZ_SYSTIME order disagrees with ZZ_ID order.
            // lstPO2 and lstKey2 keep the subset of those that also failed the history checks.
            List<PlmObject> lstPO1 = new List<PlmObject>();
            List<PlmObject> lstPO2 = new List<PlmObject>();
            List<string> lstKey1 = new List<string>();
            List<string> lstKey2 = new List<string>();
            foreach (PlmObject PO in lstPlmObject)
            {
                if (PO.HasZZSysTimeIssue == true)
                {
                    lstPO1.Add(PO);
                    lstKey1.Add(PO.Key);

                    if (PO.HasIssue == true)
                    {
                        lstPO2.Add(PO);
                        lstKey2.Add(PO.Key);
                    }
                }
            }

            // Only HasIssue decides export, so an object whose only problem is ZZ_SYSTIME ordering
            // does not appear in the table. Rows follow lstPlmObject order, which is key order
            // from the first query.
            foreach (PlmObject PO in lstPlmObject)
            {
                if (PO.HasIssue == true)
                {
                    values = new object[1];
                    values[0] = PO.Key;
                    dt.Rows.Add(values);
                }
            }

            // The BaseDirectory setting gets a trailing backslash if it lacks one. For example,
            // Out becomes Out\EXPORT_DATA_DUMPS\ITEM_IMPROPER_HISTORY.xlsx for ITEM.
            string baseDirectory = ConfigurationManager.AppSettings.Get("BaseDirectory");
            if (baseDirectory.EndsWith("\\") == false)
            {
                baseDirectory += "\\";
            }
            string fileName = baseDirectory + "EXPORT_DATA_DUMPS\\" +
                objectType + "_IMPROPER_HISTORY.xlsx";
            // The export runs after the connection is closed, and the table may have no rows when
            // every object passed. The method returns true once the export call returns.
            ExportToExcel exporter = new ExportToExcel();
            exporter.Export(dt, fileName, objectType);
            return true;
        }
    }
}

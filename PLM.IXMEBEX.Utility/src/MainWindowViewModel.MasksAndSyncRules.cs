/*
 * Moves mask and sync-rule data between the Custom SQL Server database, XML dump files and the
 * view model's rule collections. Each public method opens its own connection and runs its
 * statements inside one ReadCommitted transaction. It commits that transaction, and any exception
 * is shown as a message box instead of being rethrown. The two export methods read rows filtered
 * by MIG_MASKS.ignr and write them as XML under ExportDataDumpsDirectory. Sync rules are generated
 * by a stored procedure and read into SyncRulesColl and MigSyncRulesColl, and edits in
 * MigSyncRulesColl are written back according to their RecordStatus. Saving numbers new rules from
 * the ZZ_IDs already held in both collections, so it depends on what loading put there.
 */
using PLM.IXMEBEX.Utility.FunctionLibrary;

using Integration.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using static PLM.IXMEBEX.Utility.FunctionLibrary.ApplicationFunctions;

namespace PLM.IXMEBEX.Utility
{
    public partial class MainWindowViewModel : NotifyPropertyChangedBase
    {
        #region Export Function
        /// <summary>
        /// Exports Final Masks for IXMEBEX 
        /// </summary>
        public void ExportMaskData()
        {
            // The path is joined by plain string concatenation, not Path.Combine, so
            // ExportDataDumpsDirectory must already end with a directory separator for the file to
            // land inside that directory.
            string fNm = ExportDataDumpsDirectory + MasksFileName;

            // The connection is declared outside the try so the finally block can still reach it
            // and close it when a query fails.
            SqlConnection conn = null;
            // Each list receives the rows of one query. The ZZ_MASK rows drive the output, and the
            // rows of the other six tables are attached to them by matching mask id.
            List<DbRow> dZZRows = new List<DbRow>();
            List<DbRow> dMaskRulesRows = new List<DbRow>();
            List<DbRow> dMigMasksRows = new List<DbRow>();
            List<DbRow> dMigMaskSegmentRows = new List<DbRow>();
            List<DbRow> dMigMaskConditionRows = new List<DbRow>();
            List<DbRow> dProjMaskRows = new List<DbRow>();
            List<DbRow> dMigMasksSeqCacheRows = new List<DbRow>();

            conn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                // Opening inside the try sends connection failures to the message box and the
                // early return below.
                conn.Open();

                // All seven reads share this transaction. It is committed afterwards even though
                // nothing is written; the commit only ends it before the connection is closed.
                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                string sqlQuery = string.Empty;
                // Every query here keeps only masks whose ignr is NULL or not 'true', ignoring
                // case, so the parent rows and the detail rows are filtered the same way.
                sqlQuery = "SELECT PM.* FROM ZZ_MASK PM JOIN MIG_MASKS M ON M.mask = PM.MASK_ID WHERE M.ignr IS NULL OR UPPER(M.ignr) <> UPPER('true') ORDER BY MASK_ID";
                // ZZ_MASK rows become the top-level Mask elements, in MASK_ID order.
                dZZRows = DBConnMgr.QueryDB(conn, trans, sqlQuery);
                sqlQuery = "SELECT MR.* FROM MASK_RULES MR JOIN MIG_MASKS M ON M.mask = MR.MASK_ID WHERE M.ignr IS NULL OR UPPER(M.ignr) <> UPPER('true') ORDER BY MASK_ID";
                // MASK_RULES rows supply the MaskRule children of each Mask.
                dMaskRulesRows = DBConnMgr.QueryDB(conn, trans, sqlQuery);
                sqlQuery = "SELECT * FROM MIG_MASKS WHERE ignr IS NULL OR UPPER(ignr) <> UPPER('true') ORDER BY mask";
                // MIG_MASKS rows are matched to ZZ_MASK through their lower-case mask column and
                // become MigMask children.
                dMigMasksRows = DBConnMgr.QueryDB(conn, trans, sqlQuery);
                sqlQuery = "SELECT S.* FROM MIG_MASKS_SEGMENTS S JOIN MIG_MASKS M ON M.mask = S.mask WHERE M.ignr IS NULL OR UPPER(M.ignr) <> UPPER('true') ORDER BY mask, sgno";
                // Ordering by mask and then sgno makes the segments under each Mask appear in sgno
                // order.
                dMigMaskSegmentRows = DBConnMgr.QueryDB(conn, trans, sqlQuery);
                sqlQuery = "SELECT C.* FROM MIG_MASK_CONDITIONS C JOIN MIG_MASKS M ON M.mask = C.mask WHERE M.ignr IS NULL OR UPPER(M.ignr) <> UPPER('true') ORDER BY mask, cnum";
                // Conditions are ordered by cnum within each mask, and that is the order in which
                // they are written.
                dMigMaskConditionRows = DBConnMgr.QueryDB(conn, trans, sqlQuery);
                sqlQuery = "SELECT P.* FROM PROJ_MASK P JOIN MIG_MASKS M ON M.mask = P.MASK_ID WHERE M.ignr IS NULL OR UPPER(M.ignr) <> UPPER('true')ORDER BY MASK_ID, PROJECT_ID";
                // PROJ_MASK rows become ProjMask children, ordered by PROJECT_ID within each mask.
                dProjMaskRows = DBConnMgr.QueryDB(conn, trans, sqlQuery);
                sqlQuery = "SELECT S.* FROM MIG_MASKS_SEQ_CACHE S JOIN MIG_MASKS M ON M.mask = S.mask WHERE M.ignr IS NULL OR UPPER(M.ignr) <> UPPER('true')ORDER BY mask, clas, keyn, pfix";
                // Sequence-cache rows are ordered by clas, keyn and pfix within each mask and
                // become MigMaskNextKey children.
                dMigMasksSeqCacheRows = DBConnMgr.QueryDB(conn, trans, sqlQuery);

                // Committing a transaction that only read data just releases it; no table is
                // changed.
                trans.Commit();
                // Setting trans and conn to null tells the finally block that the connection is
                // already closed.
                trans = null;
                conn.Close();
                conn = null;
            }
            catch (Exception exc)
            {
                // Any failure while opening or querying ends the export here, before the file is
                // opened, so an earlier export file is left as it was.
                MessageBox.Show(exc.Message);
                return;
            }
            finally
            {
                // conn is still non-null here only when the try did not reach its own Close.
                // Closing then also rolls back the open read transaction.
                if (conn != null)
                    conn.Close();
            }



            // With no ZZ_MASK rows no XML is built and no file is written. Detail rows whose mask
            // has no ZZ_MASK row are never written, because they are only added under a matching
            // Mask.
            if (dZZRows.Count > 0)
            {
                // This root element collects one Mask child per ZZ_MASK row.
                XElement E1 = new XElement("Masks");

                // For each ZZ_MASK row every detail list is scanned in full, so the work grows
                // with masks times detail rows. If two ZZ_MASK rows share a MASK_ID, each of them
                // receives its own copy of the matching detail rows.
                for (int i = 0; i < dZZRows.Count; i++)
                {
                    string ZZ_ID = null;
                    string MASK_ID = null;
                    string DEFAULT_SIGN = null;
                    string READY_FLAG = null;
                    string CLASS_NAME = null;
                    string PRIMARY_SIGN = null;
                    string KEY_NAME = null;
                    string KEY_LENGTH = null;
                    string MASK = null;
                    string ALP_MASK = null;
                    string MIN_MASK = null;
                    string MAX_MASK = null;
                    string USER_MAX_MASK = null;
                    string CURRENT_KEY = null;
                    string REF_MASK_ID = null;
                    string UPDATED_ON = null;

                    // Values are read by column name through DbRow.GetValue. The attribute names
                    // below repeat these column names exactly.
                    ZZ_ID = dZZRows[i].GetValue("ZZ_ID");
                    MASK_ID = dZZRows[i].GetValue("MASK_ID");
                    DEFAULT_SIGN = dZZRows[i].GetValue("DEFAULT_SIGN");
                    READY_FLAG = dZZRows[i].GetValue("READY_FLAG");
                    CLASS_NAME = dZZRows[i].GetValue("CLASS_NAME");
                    PRIMARY_SIGN = dZZRows[i].GetValue("PRIMARY_SIGN");
                    KEY_NAME = dZZRows[i].GetValue("KEY_NAME");
                    KEY_LENGTH = dZZRows[i].GetValue("KEY_LENGTH");
                    MASK = dZZRows[i].GetValue("MASK");
                    ALP_MASK = dZZRows[i].GetValue("ALP_MASK");
                    MIN_MASK = dZZRows[i].GetValue("MIN_MASK");
                    MAX_MASK = dZZRows[i].GetValue("MAX_MASK");
                    USER_MAX_MASK = dZZRows[i].GetValue("USER_MAX_MASK");
                    CURRENT_KEY = dZZRows[i].GetValue("CURRENT_KEY");
                    REF_MASK_ID = dZZRows[i].GetValue("REF_MASK_ID");
                    UPDATED_ON = dZZRows[i].GetValue("UPDATED_ON");

                    // XElement.SetAttributeValue removes an attribute whose value is null, so a
                    // null from GetValue leaves that attribute out rather than writing it empty.
                    XElement E2 = new XElement("Mask");
                    E2.SetAttributeValue("ZZ_ID", ZZ_ID);
                    E2.SetAttributeValue("MASK_ID", MASK_ID);
                    E2.SetAttributeValue("DEFAULT_SIGN", DEFAULT_SIGN);
                    E2.SetAttributeValue("READY_FLAG", READY_FLAG);
                    E2.SetAttributeValue("CLASS_NAME", CLASS_NAME);
                    E2.SetAttributeValue("PRIMARY_SIGN", PRIMARY_SIGN);
                    E2.SetAttributeValue("KEY_NAME", KEY_NAME);
                    E2.SetAttributeValue("KEY_LENGTH", KEY_LENGTH);
                    E2.SetAttributeValue("MASK", MASK);
                    E2.SetAttributeValue("ALP_MASK", ALP_MASK);
                    E2.SetAttributeValue("MIN_MASK", MIN_MASK);
                    E2.SetAttributeValue("MAX_MASK", MAX_MASK);
                    E2.SetAttributeValue("USER_MAX_MASK", USER_MAX_MASK);
                    E2.SetAttributeValue("CURRENT_KEY", CURRENT_KEY);
                    E2.SetAttributeValue("REF_MASK_ID", REF_MASK_ID);
                    E2.SetAttributeValue("UPDATED_ON", UPDATED_ON);

                    // Children are added table by table in a fixed order: MaskRule, MigMask,
                    // MigMaskSegment, MigMaskCondition, ProjMask, then MigMaskNextKey. Each group
                    // keeps the ORDER BY order of its query.
                    for (int j = 0; j < dMaskRulesRows.Count; j++)
                    {
                        string detail_MASK_ID = null;
                        string DB_QUERY = null;

                        detail_MASK_ID = dMaskRulesRows[j].GetValue("MASK_ID");
                        // string.Compare with ignoreCase set to true matches ids that differ only
                        // in letter case. For example, a MASK_RULES row with 'ab1' attaches to the
                        // Mask whose MASK_ID is 'AB1'.
                        if (string.Compare(detail_MASK_ID, MASK_ID, true) == 0)
                        {
                            DB_QUERY = dMaskRulesRows[j].GetValue("DB_QUERY");

                            XElement E3 = new XElement("MaskRule");
                            E3.SetAttributeValue("MASK_ID", detail_MASK_ID);
                            E3.SetAttributeValue("DB_QUERY", DB_QUERY);
                            E2.Add(E3);
                        }
                    }

                    // MIG_MASKS keys its rows with the lower-case mask column, which is compared
                    // with the ZZ_MASK MASK_ID the same case-insensitive way.
                    for (int j = 0; j < dMigMasksRows.Count; j++)
                    {
                        string MIG_mask = null;
                        string clas = null;
                        string keyn = null;
                        string orno = null;
                        string leng = null;
                        string pref = null;
                        string refm = null;
                        string init = null;
                        string pval = null;
                        string zpad = null;
                        string updt = null;
                        string ursc = null;
                        string vodr = null;
                        string nrgr = null;
                        string seri = null;

                        MIG_mask = dMigMasksRows[j].GetValue("mask");
                        // A MigMask element is added for every MIG_MASKS row with this mask, so
                        // duplicate mask rows produce several MigMask children.
                        if (string.Compare(MIG_mask, MASK_ID, true) == 0)
                        {
                            clas = dMigMasksRows[j].GetValue("clas");
                            keyn = dMigMasksRows[j].GetValue("keyn");
                            orno = dMigMasksRows[j].GetValue("orno");
                            leng = dMigMasksRows[j].GetValue("leng");
                            pref = dMigMasksRows[j].GetValue("pref");
                            refm = dMigMasksRows[j].GetValue("refm");
                            init = dMigMasksRows[j].GetValue("init");
                            pval = dMigMasksRows[j].GetValue("pval");
                            zpad = dMigMasksRows[j].GetValue("zpad");
                            updt = dMigMasksRows[j].GetValue("updt");
                            ursc = dMigMasksRows[j].GetValue("ursc");
                            vodr = dMigMasksRows[j].GetValue("vodr");
                            nrgr = dMigMasksRows[j].GetValue("nrgr");
                            seri = dMigMasksRows[j].GetValue("seri");

                            XElement E3 = new XElement("MigMask");
                            E3.SetAttributeValue("mask", MIG_mask);
                            E3.SetAttributeValue("clas", clas);
                            E3.SetAttributeValue("keyn", keyn);
                            E3.SetAttributeValue("orno", orno);
                            E3.SetAttributeValue("leng", leng);
                            E3.SetAttributeValue("pref", pref);
                            E3.SetAttributeValue("refm", refm);
                            E3.SetAttributeValue("init", init);
                            E3.SetAttributeValue("pval", pval);
                            E3.SetAttributeValue("zpad", zpad);
                            E3.SetAttributeValue("updt", updt);
                            E3.SetAttributeValue("ursc", ursc);
                            E3.SetAttributeValue("vodr", vodr);
                            E3.SetAttributeValue("nrgr", nrgr);
                            E3.SetAttributeValue("seri", seri);

                            E2.Add(E3);
                        }
                    }

                    // seg_PRIMARY_SIGN holds the segment's own PRIMARY_SIGN column, apart from the
                    // mask-level PRIMARY_SIGN read above. Both are written under the same
                    // attribute name, but on different elements.
                    for (int j = 0; j < dMigMaskSegmentRows.Count; j++)
                    {
                        string MIG_mask = null;
                        string sgno = null;
                        string sgty = null;
                        string fval = null;
                        string sval = null;
                        string patn = null;
                        string incr = null;
                        string minv = null;
                        string maxv = null;
                        string updt = null;
                        string seg_PRIMARY_SIGN = null;

                        MIG_mask = dMigMaskSegmentRows[j].GetValue("mask");
                        if (string.Compare(MIG_mask, MASK_ID, true) == 0)
                        {
                            sgno = dMigMaskSegmentRows[j].GetValue("sgno");
                            sgty = dMigMaskSegmentRows[j].GetValue("sgty");
                            fval = dMigMaskSegmentRows[j].GetValue("fval");
                            sval = dMigMaskSegmentRows[j].GetValue("sval");
                            patn = dMigMaskSegmentRows[j].GetValue("patn");
                            incr = dMigMaskSegmentRows[j].GetValue("incr");
                            minv = dMigMaskSegmentRows[j].GetValue("minv");
                            maxv = dMigMaskSegmentRows[j].GetValue("maxv");
                            updt = dMigMaskSegmentRows[j].GetValue("updt");
                            // The segment table's PRIMARY_SIGN column is read by the same
                            // upper-case name the ZZ_MASK query uses.
                            seg_PRIMARY_SIGN = dMigMaskSegmentRows[j].GetValue("PRIMARY_SIGN");

                            XElement E3 = new XElement("MigMaskSegment");
                            E3.SetAttributeValue("mask", MIG_mask);
                            E3.SetAttributeValue("sgno", sgno);
                            E3.SetAttributeValue("sgty", sgty);
                            E3.SetAttributeValue("fval", fval);
                            E3.SetAttributeValue("sval", sval);
                            E3.SetAttributeValue("patn", patn);
                            E3.SetAttributeValue("incr", incr);
                            E3.SetAttributeValue("minv", minv);
                            E3.SetAttributeValue("maxv", maxv);
                            E3.SetAttributeValue("updt", updt);
                            E3.SetAttributeValue("PRIMARY_SIGN", seg_PRIMARY_SIGN);

                            E2.Add(E3);
                        }
                    }

                    // The brace columns open_br and clos_br are read into op_br and cp_br and
                    // written back under their column names, so the XML matches the table.
                    for (int j = 0; j < dMigMaskConditionRows.Count; j++)
                    {
                        string MIG_mask = null;
                        string cnum = null;
                        string anor = null;
                        string str_anor = null;
                        string op_br = null;
                        string str_op_br = null;
                        string keyn = null;
                        string oper = null;
                        string str_oper = null;
                        string valu = null;
                        string cp_br = null;
                        string str_cp_br = null;
                        string updt = null;

                        MIG_mask = dMigMaskConditionRows[j].GetValue("mask");
                        if (string.Compare(MIG_mask, MASK_ID, true) == 0)
                        {
                            cnum = dMigMaskConditionRows[j].GetValue("cnum");
                            anor = dMigMaskConditionRows[j].GetValue("anor");
                            str_anor = dMigMaskConditionRows[j].GetValue("str_anor");
                            op_br = dMigMaskConditionRows[j].GetValue("open_br");
                            str_op_br = dMigMaskConditionRows[j].GetValue("str_open_br");
                            keyn = dMigMaskConditionRows[j].GetValue("keyn");
                            oper = dMigMaskConditionRows[j].GetValue("oper");
                            str_oper = dMigMaskConditionRows[j].GetValue("str_oper");
                            valu = dMigMaskConditionRows[j].GetValue("valu");
                            cp_br = dMigMaskConditionRows[j].GetValue("clos_br");
                            str_cp_br = dMigMaskConditionRows[j].GetValue("str_clos_br");
                            updt = dMigMaskConditionRows[j].GetValue("updt");

                            XElement E3 = new XElement("MigMaskCondition");
                            E3.SetAttributeValue("mask", MIG_mask);
                            E3.SetAttributeValue("cnum", cnum);
                            E3.SetAttributeValue("anor", anor);
                            E3.SetAttributeValue("str_anor", str_anor);
                            E3.SetAttributeValue("open_br", op_br);
                            E3.SetAttributeValue("str_open_br", str_op_br);
                            E3.SetAttributeValue("keyn", keyn);
                            E3.SetAttributeValue("oper", oper);
                            E3.SetAttributeValue("str_oper", str_oper);
                            E3.SetAttributeValue("valu", valu);
                            E3.SetAttributeValue("clos_br", cp_br);
                            E3.SetAttributeValue("str_clos_br", str_cp_br);
                            E3.SetAttributeValue("updt", updt);

                            E2.Add(E3);
                        }
                    }

                    // The detail_ prefixes are needed because C# forbids a local that reuses a
                    // name already declared in the enclosing loop body, such as MASK_ID or
                    // CLASS_NAME.
                    for (int j = 0; j < dProjMaskRows.Count; j++)
                    {
                        string detail_MASK_ID = null;
                        string PROJECT_ID = null;
                        string detail_CLASS_NAME = null;
                        string detail_KEY_NAME = null;
                        string detail_UPDATED_ON = null;

                        detail_MASK_ID = dProjMaskRows[j].GetValue("MASK_ID");
                        if (string.Compare(detail_MASK_ID, MASK_ID, true) == 0)
                        {
                            PROJECT_ID = dProjMaskRows[j].GetValue("PROJECT_ID");
                            detail_CLASS_NAME = dProjMaskRows[j].GetValue("CLASS_NAME");
                            detail_KEY_NAME = dProjMaskRows[j].GetValue("KEY_NAME");
                            detail_UPDATED_ON = dProjMaskRows[j].GetValue("UPDATED_ON");

                            XElement E3 = new XElement("ProjMask");
                            E3.SetAttributeValue("MASK_ID", detail_MASK_ID);
                            E3.SetAttributeValue("PROJECT_ID", PROJECT_ID);
                            E3.SetAttributeValue("CLASS_NAME", detail_CLASS_NAME);
                            E3.SetAttributeValue("KEY_NAME", detail_KEY_NAME);
                            E3.SetAttributeValue("UPDATED_ON", detail_UPDATED_ON);
                            E2.Add(E3);
                        }
                    }

                    // MIG_MASKS_SEQ_CACHE rows are written under the element name MigMaskNextKey,
                    // which differs from the table name.
                    for (int j = 0; j < dMigMasksSeqCacheRows.Count; j++)
                    {
                        string detail_MASK_ID = null;
                        string clas = null;
                        string keyn = null;
                        string pfix = null;
                        string isfu = null;
                        string seqn = null;
                        string nrgr = null;
                        string seri = null;
                        string updt = null;

                        detail_MASK_ID = dMigMasksSeqCacheRows[j].GetValue("mask");
                        if (string.Compare(detail_MASK_ID, MASK_ID, true) == 0)
                        {
                            clas = dMigMasksSeqCacheRows[j].GetValue("clas");
                            keyn = dMigMasksSeqCacheRows[j].GetValue("keyn");
                            pfix = dMigMasksSeqCacheRows[j].GetValue("pfix");
                            isfu = dMigMasksSeqCacheRows[j].GetValue("isfu");
                            seqn = dMigMasksSeqCacheRows[j].GetValue("seqn");
                            nrgr = dMigMasksSeqCacheRows[j].GetValue("nrgr");
                            seri = dMigMasksSeqCacheRows[j].GetValue("seri");
                            updt = dMigMasksSeqCacheRows[j].GetValue("updt");
                            
                            XElement E3 = new XElement("MigMaskNextKey");
                            E3.SetAttributeValue("mask", detail_MASK_ID);
                            E3.SetAttributeValue("clas", clas);
                            E3.SetAttributeValue("keyn", keyn);
                            E3.SetAttributeValue("pfix", pfix);
                            E3.SetAttributeValue("isfu", isfu);
                            E3.SetAttributeValue("seqn", seqn);
                            E3.SetAttributeValue("nrgr", nrgr);
                            E3.SetAttributeValue("seri", seri);
                            E3.SetAttributeValue("updt", updt);
                            E2.Add(E3);
                        }
                    }

                    // The Mask element is added only after all its children. A Mask with no
                    // matching detail rows still appears, carrying only its attributes.
                    E1.Add(E2);
                }                

                // Passing false overwrites any existing file. Encoding.Unicode writes UTF-16
                // little-endian text with a byte-order mark.
                StreamWriter SW = new StreamWriter(fNm, false, Encoding.Unicode);
                // SaveOptions.None writes the XML indented.
                E1.Save(SW, SaveOptions.None);
                // Close flushes the buffered XML and releases the file handle.
                SW.Close();
                SW = null;
            }
            MessageBox.Show("Data exported to following file:\n" + fNm);
        }
        #endregion

        #region Export Preferred Mask
        /// <summary>
        /// Exports Preferred Mask Info.
        /// </summary>
        public void ExportPreferredMaskInformation()
        {
            // The same concatenation rule applies: ExportDataDumpsDirectory needs its trailing
            // separator.
            string fNm = ExportDataDumpsDirectory + PreferredMasksFileName;

            SqlConnection conn = null;
            List<DbRow> dRows = new List<DbRow>();
            // The connection is created before the try so the finally block can close it after a
            // failed read.
            conn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                conn.Open();

                // The single read runs in a transaction that is committed only to end it.
                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                string sqlQuery = string.Empty;
                // Unlike the full export, rows come straight from MIG_MASKS without a join to
                // ZZ_MASK, so a mask with no ZZ_MASK row still appears in this file.
                sqlQuery = "SELECT * FROM MIG_MASKS WHERE MIG_MASKS.ignr IS NULL OR UPPER(MIG_MASKS.ignr) <> UPPER('true') ORDER BY mask";

                dRows = DBConnMgr.QueryDB(conn, trans, sqlQuery);
                trans.Commit();
                trans = null;
                conn.Close();
                conn = null;
            }
            catch (Exception exc)
            {
                // An error ends the method before any file is opened, leaving an earlier file
                // untouched.
                MessageBox.Show(exc.Message);
                return;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            // With no qualifying MIG_MASKS rows no file is written.
            if (dRows.Count > 0)
            {
                XElement E1 = new XElement("Masks");

                for (int i = 0; i < dRows.Count; i++)
                {
                    string MASK_ID = null;
                    string CLASS_NAME = null;
                    string KEY_NAME = null;
                    string PREFERRED = null;

                    // The lower-case MIG_MASKS columns are renamed to attribute names: mask
                    // becomes MASK_ID, clas becomes CLASS_NAME, keyn becomes KEY_NAME and pref
                    // becomes PREFERRED.
                    MASK_ID = dRows[i].GetValue("mask");
                    CLASS_NAME = dRows[i].GetValue("clas");
                    KEY_NAME = dRows[i].GetValue("keyn");
                    PREFERRED = dRows[i].GetValue("pref");

                    // Each row yields one flat Mask element with no children, in the order of the
                    // mask column.
                    XElement E2 = new XElement("Mask");
                    E2.SetAttributeValue("MASK_ID", MASK_ID);
                    E2.SetAttributeValue("CLASS_NAME", CLASS_NAME);
                    E2.SetAttributeValue("KEY_NAME", KEY_NAME);
                    E2.SetAttributeValue("PREFERRED", PREFERRED);

                    E1.Add(E2);
                }


                // The file is written the same way as the full export: it is overwritten and
                // encoded as UTF-16 with a byte-order mark.
                StreamWriter SW = new StreamWriter(fNm, false, Encoding.Unicode);
                E1.Save(SW, SaveOptions.None);
                SW.Close();
                SW = null;
            }
            MessageBox.Show("Data exported to following file:\n" + fNm);
        }
        #endregion

        #region Generate Sync Rules Object

        /// <summary>
        /// Fills MIG_SYNC_RULES by running a stored procedure. When the table already holds rows,
        /// it first asks the user whether to go on.
        /// </summary>
        public void GenerateSyncRulesDefinitionsInfo()
        {
            SqlConnection conn = null;
            List<DbRow> dbRows = new List<DbRow>();

            conn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                conn.Open();

                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                string sqlQuery = string.Empty;
                // This count query is passed to CheckIfDataAlreadyExists, whose answer decides
                // whether the warning is shown.
                sqlQuery = "SELECT COUNT(*) AS COUNT FROM MIG_SYNC_RULES";

                if (CheckIfDataAlreadyExists(conn, trans, sqlQuery))
                {
                    // Answering No commits the unchanged transaction, closes the connection and
                    // returns without the success message. Answering Yes falls through to the
                    // procedure.
                    if (MessageBox.Show(VerifyGeneratedDataWarningString, "Warning", MessageBoxButton.YesNo).Equals(MessageBoxResult.No))
                    {
                        trans.Commit();
                        trans = null;
                        conn.Close();
                        conn = null;
                        return;
                    }
                }

                // The procedure runs inside the same transaction, so its changes become permanent
                // only at the commit below. Any rows it returns are discarded.
                sqlQuery = "EXEC MIG_SYNC_RULES_Sp";
                
                DBConnMgr.QueryDB(conn, trans, sqlQuery);
                
                // The commit is what makes the generated rows visible to other connections.
                trans.Commit();
                trans = null;
                conn.Close();
                conn = null;
            }
            catch (Exception exc)
            {
                // On an error the success message is skipped, and closing the connection in the
                // finally block rolls back the uncommitted procedure work.
                MessageBox.Show(exc.Message);
                return;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            // This message is reached only after a successful commit, because every failure and
            // the No answer return earlier.
            MessageBox.Show("Sync Rule Definitions generated.");
        }

        #endregion

        #region Load Sync Rules Object
        /// <summary>
        /// Reloads SyncRulesColl from SYNC_RULES and MigSyncRulesColl from MIG_SYNC_RULES,
        /// replacing whatever they held.
        /// </summary>
        public void LoadSyncRulesDefinitionsInfoFromDB()
        {
            SqlConnection conn = null;
            List<DbRow> dRows = new List<DbRow>();
            List<DbRow> dMigRows = new List<DbRow>();
            
            // The collections are cleared before the queries run. After a failure they hold only
            // rows from queries that completed, or nothing, but never rows from an earlier load.
            SyncRulesColl.Clear();
            MigSyncRulesColl.Clear();
            conn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                conn.Open();

                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                string sqlQuery = string.Empty;
                sqlQuery = "SELECT * FROM SYNC_RULES ORDER BY ZZ_ID";

                dRows = DBConnMgr.QueryDB(conn, trans, sqlQuery);

                // Ordering by site_key and then cnum groups the conditions of each site together
                // in condition-number order.
                sqlQuery = "SELECT * FROM MIG_SYNC_RULES ORDER BY site_key, cnum";

                dMigRows = DBConnMgr.QueryDB(conn, trans, sqlQuery);

                trans.Commit();
                trans = null;
                conn.Close();
                conn = null;
            }
            catch (Exception exc)
            {
                // This catch does not return, so the loops below still run over the current lists:
                // the rows of any query that completed, or the initial empty lists.
                MessageBox.Show(exc.Message);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            // SYNC_RULES columns are looked up with upper-case keys and MIG_SYNC_RULES columns
            // with lower-case keys. Each key has to match the column name exactly as DbRow stores
            // it.
            foreach (DbRow row in dRows)
            {
                string ZZ_ID = row.AttributesList["ZZ_ID"];
                string SITE_KEY = row.AttributesList["SITE_KEY"];
                string COND_NO = row.AttributesList["COND_NO"];
                string COND_RELATION = row.AttributesList["COND_RELATION"];
                string COND_OBJECT = row.AttributesList["COND_OBJECT"];
                string COND_ATTR = row.AttributesList["COND_ATTR"];
                string CONDITION = row.AttributesList["CONDITION"];
                string COND_VALUE = row.AttributesList["COND_VALUE"];
                string UPDATED_ON = row.AttributesList["UPDATED_ON"];

                // Each SyncRules object copies its row column for column; these objects are only
                // read later, when SaveSyncRulesToDB looks for the largest zz_id.
                SyncRules syncRule = new SyncRules();
                syncRule.ZZ_ID = ZZ_ID;
                syncRule.SITE_KEY = SITE_KEY;
                syncRule.COND_NO = COND_NO;
                syncRule.COND_RELATION = COND_RELATION;
                syncRule.COND_OBJECT = COND_OBJECT;
                syncRule.COND_ATTR = COND_ATTR;
                syncRule.CONDITION = CONDITION;
                syncRule.COND_VALUE = COND_VALUE;
                syncRule.UPDATED_ON = UPDATED_ON;
                
                SyncRulesColl.Add(syncRule);
            }

            // Each MIG_SYNC_RULES row becomes one MigSyncRules entry, in the site_key and cnum
            // order of the query.
            foreach (DbRow row in dMigRows)
            {
                string zz_id = row.AttributesList["zz_id"];
                string site_key = row.AttributesList["site_key"];
                string cnum = row.AttributesList["cnum"];
                string anor = row.AttributesList["anor"];
                string str_anor = row.AttributesList["str_anor"];
                string open = row.AttributesList["open_br"];
                string str_open = row.AttributesList["str_open_br"];
                string keyn = row.AttributesList["keyn"];
                string oper = row.AttributesList["oper"];
                string str_oper = row.AttributesList["str_oper"];
                string valu = row.AttributesList["valu"];
                string clos = row.AttributesList["clos_br"];
                string str_clos = row.AttributesList["str_clos_br"];
                string updt = row.AttributesList["updt"];

                // The open_br and clos_br columns are stored in the open and clos properties.
                // SaveSyncRulesToDB maps them back to those column names.
                MigSyncRules migSyncRules = new MigSyncRules();

                migSyncRules.ZZID = zz_id;
                migSyncRules.SiteKey = site_key;
                migSyncRules.cnum = cnum;
                migSyncRules.anor = anor;
                migSyncRules.str_anor = str_anor;
                migSyncRules.open = open;
                migSyncRules.str_open = str_open;
                migSyncRules.keyn = keyn;
                migSyncRules.oper = oper;
                migSyncRules.str_oper = str_oper;
                migSyncRules.valu = valu;
                migSyncRules.clos = clos;
                migSyncRules.str_clos = str_clos;
                migSyncRules.updt = updt;

                MigSyncRulesColl.Add(migSyncRules);
            }

        }
        #endregion

        #region Save Sync Rules to DB
        /// <summary>
        /// The largest of the ZZ_IDs that are numbers, 0 when none is; a new rule takes the next.
        /// </summary>
        private static int MaxZZID(IEnumerable<string> zzIds)
        {
            // The result starts at 0, so negative ids never raise it and an empty sequence returns
            // 0.
            int max_zz_id = 0;
            foreach (string zz_id in zzIds)
            {
                int numZZid = -1;
                // TryParse sets its out value to 0 when it fails, so a null, a non-numeric text or
                // a number beyond int range counts as 0. Example: '3', 'abc', '12' and '-1' give
                // 12.
                int.TryParse(zz_id, out numZZid);
                if (numZZid > max_zz_id)
                    max_zz_id = numZZid;
            }
            return max_zz_id;
        }

        /// <summary>
        /// Writes the Deleted, New and Modified entries of MigSyncRulesColl to MIG_SYNC_RULES.
        /// SyncRulesColl is never written; it is only read to find the highest zz_id.
        /// </summary>
        public void SaveSyncRulesToDB()
        {
            SqlConnection conn = null;

            conn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                conn.Open();

                // Deletes, inserts and updates all run in this one transaction, so an exception in
                // any command leaves the table as it was once the connection closes.
                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                string deleteRowSql    = string.Empty;
                string insertRowSql    = string.Empty;
                string updateRowSql    = string.Empty;
                string sqlQuery        = string.Empty;
                // Go through the sync rule collections to find the max zz_id
                // Both collections are scanned, so the maximum covers rules from both tables.
                int    max_zz_id       = MaxZZID(SyncRulesColl.Cast<SyncRules>().Select(row => row.ZZ_ID)
                    .Concat(MigSyncRulesColl.Cast<MigSyncRules>().Select(row => row.ZZID)));

                // Generate SQL Commands
                deleteRowSql = "DELETE FROM MIG_SYNC_RULES " +
                               "WHERE  " +
                               "    site_key = @site_key " +
                               "AND cnum = @cnum ";

                // The insert takes every column from a parameter except updt, which the server
                // sets with SYSUTCDATETIME(). The delete above matches on site_key and cnum only,
                // so it removes every row with that pair, whatever its zz_id.
                insertRowSql = "INSERT INTO MIG_SYNC_RULES ( " +
                               " zz_id " +
                               ",site_key " +
                               ",cnum " +
                               ",anor " +
                               ",str_anor " +
                               ",open_br " +
                               ",str_open_br " +
                               ",keyn " +
                               ",oper " +
                               ",str_oper " +
                               ",valu " +
                               ",clos_br " +
                               ",str_clos_br " +
                               ",updt " +
                               ") VALUES ( " +
                               " @zz_id " +
                               ",@site_key " +
                               ",@cnum " +
                               ",@anor " +
                               ",@str_anor " +
                               ",@open_br " +
                               ",@str_open_br " +
                               ",@keyn " +
                               ",@oper " +
                               ",@str_oper " +
                               ",@valu " +
                               ",@clos_br " +
                               ",@str_clos_br " +
                               ",SYSUTCDATETIME() " +
                               ") ";

                // zz_id, site_key and cnum appear only in the WHERE clause, so an update never
                // changes them; it rewrites the remaining columns and stamps updt with the server
                // time.
                updateRowSql = "UPDATE MIG_SYNC_RULES " +
                               "SET " +
                               " anor = @anor" +
                               ",str_anor = @str_anor" +
                               ",open_br = @open_br" +
                               ",str_open_br = @str_open_br" +
                               ",keyn = @keyn" +
                               ",oper = @oper" +
                               ",str_oper = @str_oper" +
                               ",valu = @valu" +
                               ",clos_br = @clos_br" +
                               ",str_clos_br = @str_clos_br" +
                               ",updt = SYSUTCDATETIME() " +
                               "WHERE  " +
                               " zz_id = @zz_id " +
                               "AND site_key = @site_key " +
                               "AND cnum = @cnum ";

                // Deleted rows are gathered here and removed only after the commit. Removing them
                // inside this foreach would change the collection that is being enumerated.
                List<MigSyncRules> RowsRemovedFromCollection = new List<MigSyncRules>();
                foreach (MigSyncRules row in MigSyncRulesColl)
                {
                    sqlQuery = deleteRowSql;
                    if (row.RecordStatus.Equals(RecordStatus.Deleted))
                    {
                        SqlCommand cmd = new SqlCommand(sqlQuery, conn, trans);

                        cmd.Parameters.Add("@site_key", SqlDbType.VarChar).Value = row.SiteKey;
                        // cnum is parsed to an int for the delete. A non-numeric cnum throws
                        // FormatException, which aborts the whole save through the catch below.
                        cmd.Parameters.Add("@cnum", SqlDbType.Int).Value = int.Parse(row.cnum);

                        cmd.CommandType = CommandType.Text;
                        cmd.ExecuteNonQuery();

                        // The row stays in the collection for now, so a failure before the commit
                        // keeps it there with its Deleted status.
                        RowsRemovedFromCollection.Add(row);
                    }
                }

                // This second pass runs on the collection while the deleted rows are still in it.
                // Each row is inserted if New, updated if Modified, and skipped otherwise, so the
                // deleted rows are skipped.
                List<MigSyncRules> RowsSaved = new List<MigSyncRules>();
                foreach (MigSyncRules row in MigSyncRulesColl)
                {
                    if (row.RecordStatus.Equals(RecordStatus.New))
                    {
                        sqlQuery = insertRowSql;
                        // A rule not stored yet ("-1") takes the next zz_id after the largest in use.
                        if (row.ZZID == "-1")
                            row.ZZID = (++max_zz_id).ToString();
                    }
                    else if (row.RecordStatus.Equals(RecordStatus.Modified))
                    {
                        sqlQuery = updateRowSql;
                    }
                    else
                    {
                        continue;
                    }

                    // Insert and update are given the same parameter set; each statement uses only
                    // the names it contains.
                    SqlCommand cmd = new SqlCommand(sqlQuery, conn, trans);

                    // For a new row this is the zz_id numbered just above. That number is set on
                    // the row before the command runs, so it stays there even if the save later
                    // fails, and a retry inserts with the same id.
                    cmd.Parameters.Add("@zz_id", SqlDbType.VarChar).Value = row.ZZID;
                    cmd.Parameters.Add("@site_key", SqlDbType.VarChar).Value = row.SiteKey;
                    cmd.Parameters.Add("@cnum", SqlDbType.VarChar).Value = row.cnum;
                    cmd.Parameters.Add("@anor", SqlDbType.VarChar).Value = row.anor;
                    cmd.Parameters.Add("@str_anor", SqlDbType.VarChar).Value = row.str_anor;
                    cmd.Parameters.Add("@open_br", SqlDbType.VarChar).Value = row.open;
                    cmd.Parameters.Add("@str_open_br", SqlDbType.VarChar).Value = row.str_open;
                    cmd.Parameters.Add("@keyn", SqlDbType.VarChar).Value = row.keyn;
                    cmd.Parameters.Add("@oper", SqlDbType.VarChar).Value = row.oper;
                    cmd.Parameters.Add("@str_oper", SqlDbType.VarChar).Value = row.str_oper;
                    cmd.Parameters.Add("@valu", SqlDbType.VarChar).Value = row.valu;
                    cmd.Parameters.Add("@clos_br", SqlDbType.VarChar).Value = row.clos;
                    cmd.Parameters.Add("@str_clos_br", SqlDbType.VarChar).Value = row.str_clos;

                    cmd.CommandType = CommandType.Text;
                    // A command that throws leaves the loop before its row is added to RowsSaved,
                    // and the catch then ends the save.
                    cmd.ExecuteNonQuery();

                    RowsSaved.Add(row);
                }

                // Everything written in both passes becomes permanent here; the in-memory statuses
                // are changed only after this succeeds.
                trans.Commit();
                trans = null;

                // Deleted rows are marked Ignore and removed only after the commit, so a failed
                // save leaves them to be sent again.
                foreach (MigSyncRules row in RowsRemovedFromCollection)
                {
                    row.RecordStatus = RecordStatus.Ignore;
                    MigSyncRulesColl.Remove(row);
                }

                // The saved rows are set to Ignore after the commit, so saving again without
                // further edits writes nothing.
                foreach (MigSyncRules row in RowsSaved)
                {
                    row.RecordStatus = RecordStatus.Ignore;
                }
                conn.Close();
                conn = null;
            }
            catch (Exception exc)
            {
                // After a failure no RecordStatus is changed, so the same edits are sent again on
                // the next save. New rows keep any zz_id already assigned to them.
                MessageBox.Show(exc.Message);
            }
            finally
            {
                // Closing a connection whose transaction is still open rolls that transaction
                // back.
                if (conn != null)
                    conn.Close();
            }
        }
        #endregion
    }
}

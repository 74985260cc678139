/*
 * Moves role, mapping-rule, permission-preference and mask data between the custom database and
 * either the view model or XML files. Every method opens its own SqlConnection from DBConnMgr's
 * Custom connection string and runs its statements inside one ReadCommitted transaction. It then
 * commits, closes the connection and sets the variable to null, so the finally block only closes
 * it when an exception skipped that step. Errors raised inside that database block are shown in a
 * MessageBox instead of being thrown to the caller. The three exports read rows through
 * DBConnMgr.QueryDB, build an XElement tree and overwrite a file under ExportDataDumpsDirectory.
 * The load fills MappingRulesColl, and the save writes that collection back according to each
 * rule's RecordStatus.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	public partial class MainWindowViewModel : NotifyPropertyChangedBase
	{
		/// <summary>
		/// Writes every role as a Role element with its RoleAction rows nested under it. If the
		/// query fails, the error is shown and the method returns without writing a file. An empty
		/// ROLE table also writes no file.
		/// </summary>
		public void ExportRolesData()
		{
			// The directory and file name are joined by plain concatenation, so
			// ExportDataDumpsDirectory must already end with a path separator for the file to land
			// inside that directory.
			string filenm = this.ExportDataDumpsDirectory + this.RolesFileName;
			SqlConnection conn = null;
			List<DbRow> role_strs = new List<DbRow>();
			List<DbRow> role_action_strs = new List<DbRow>();
			// The connection is built before the try, so a failure in GetConnectionString or in
			// the SqlConnection constructor reaches the caller instead of the message box.
			conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
			try
			{
				conn.Open();
				// Both SELECTs share this one transaction on one connection; with ReadCommitted
				// each query sees only committed rows.
				SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
				string cmd = string.Empty;
				cmd = "SELECT ROLE_ID, DESCRIPTION, USER_TYPE FROM ROLE ORDER BY ROLE_ID";
				// Rows come back sorted by ROLE_ID, which fixes the order of the Role elements in
				// the file.
				role_strs = this.DBConnMgr.QueryDB(conn, tran, cmd);
				cmd = "SELECT ROLE_ID, OBJECT, LINK, REF_OBJECT, ACTION, ACTION_ALLOWED, ADMIN_OVERRIDE, UPDATED_ON FROM ROLE_ACTIONS ORDER BY ROLE_ID, OBJECT, LINK, REF_OBJECT, ACTION";
				// Actions are sorted by ROLE_ID, then OBJECT, LINK, REF_OBJECT and ACTION, so the
				// RoleAction children under each role keep that order.
				role_action_strs = this.DBConnMgr.QueryDB(conn, tran, cmd);
				// Commit and Close are skipped when a query throws. The catch below reports the
				// error and the finally closes the connection.
				tran.Commit();
				tran = null;
				conn.Close();
				conn = null;
			}
			catch (Exception ex)
			{
				// Returning here also keeps a partly filled result from being written, for example
				// roles already read when the action query failed.
				MessageBox.Show(ex.Message);
				return;
			}
			finally
			{
				if (conn != null)
					conn.Close();
			}
			// role_strs is still the empty list from its declaration when the ROLE table is empty.
			if (role_strs.Count > 0)
			{
				XElement Roles = new XElement("Roles");
				for (int i = 0; i < role_strs.Count; i++)
				{
					string role_id = null;
					string description = null;
					string user_type = null;
					// If GetValue returns null for a column, SetAttributeValue with a null value
					// leaves that attribute off the element instead of writing an empty one.
					role_id = role_strs[i].GetValue("ROLE_ID", false);
					description = role_strs[i].GetValue("DESCRIPTION", false);
					user_type = role_strs[i].GetValue("USER_TYPE", false);
					XElement role_str_xml = new XElement("Role");
					role_str_xml.SetAttributeValue("ROLE_ID", role_id);
					role_str_xml.SetAttributeValue("DESCRIPTION", description);
					role_str_xml.SetAttributeValue("USER_TYPE", user_type);
					// Every action row is scanned for every role, so the work grows as roles times
					// actions; 20 roles and 500 action rows make 10,000 comparisons. Action rows
					// whose ROLE_ID matches no role are never written.
					for (int j = 0; j < role_action_strs.Count; j++)
					{
						string object_type = null;
						string link = null;
						string ref_object = null;
						string action = null;
						string action_allowed = null;
						string admin_override = null;
						string updated_on = null;
						// The comparison ignores case, so an action row with ROLE_ID 'admin' is
						// nested under a role whose ROLE_ID is 'ADMIN'.
						if (string.Compare(role_action_strs[j].GetValue("ROLE_ID", false), role_id, true) == 0)
						{
							object_type = role_action_strs[j].GetValue("OBJECT", false);
							link = role_action_strs[j].GetValue("LINK", false);
							ref_object = role_action_strs[j].GetValue("REF_OBJECT", false);
							action = role_action_strs[j].GetValue("ACTION", false);
							action_allowed = role_action_strs[j].GetValue("ACTION_ALLOWED", false);
							admin_override = role_action_strs[j].GetValue("ADMIN_OVERRIDE", false);
							updated_on = role_action_strs[j].GetValue("UPDATED_ON", false);
							XElement role_action_xml = new XElement("RoleAction");
							// The attribute takes the role's ROLE_ID, so on a case-only match the
							// file shows the role's spelling rather than the action row's.
							role_action_xml.SetAttributeValue("ROLE_ID", role_id);
							role_action_xml.SetAttributeValue("OBJECT", object_type);
							role_action_xml.SetAttributeValue("LINK", link);
							role_action_xml.SetAttributeValue("REF_OBJECT", ref_object);
							role_action_xml.SetAttributeValue("ACTION", action);
							role_action_xml.SetAttributeValue("ACTION_ALLOWED", action_allowed);
							role_action_xml.SetAttributeValue("ADMIN_OVERRIDE", admin_override);
							role_action_xml.SetAttributeValue("UPDATED_ON", updated_on);
							role_str_xml.Add(role_action_xml);
						}
					}
					Roles.Add(role_str_xml);
				}
				// The false argument overwrites any existing file, and Encoding.Unicode writes
				// UTF-16 little-endian text with a byte order mark.
				StreamWriter xmlfs = new StreamWriter(filenm, false, Encoding.Unicode);
				// SaveOptions.None keeps indentation, so each element is written on its own line.
				Roles.Save(xmlfs, SaveOptions.None);
				// Closing the writer flushes the buffered XML to disk; the file is incomplete
				// until this runs.
				xmlfs.Close();
				xmlfs = null;
			}
			// This line is reached after any successful query, so an empty ROLE table still shows
			// the file name even though no file was written.
			MessageBox.Show("Data exported to following file:\n" + filenm);
		}

		/// <summary>
		/// Runs MIG_GENERATE_MAPPING_RULES_Sp, first asking for confirmation when MIG_MAPPING_RULES
		/// already holds rows. The count check, the prompt and the procedure all run in the one
		/// transaction, so that transaction stays open while the prompt waits for an answer.
		/// </summary>
		public void GenerateMappingRulesInfo()
		{
			SqlConnection conn = null;
			conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
			try
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
				string viewcmd = string.Empty;
				viewcmd = "SELECT COUNT(*) AS COUNT FROM MIG_MAPPING_RULES";
				// CheckIfDataAlreadyExists receives the COUNT query and the open transaction; when
				// it returns false, the procedure runs without any prompt.
				if (this.CheckIfDataAlreadyExists(conn, tran, viewcmd))
				{
					MessageBoxResult messageBoxResult = MessageBox.Show(this.VerifyGeneratedDataWarningString, "Warning", MessageBoxButton.YesNo);
					// Only No cancels, and Yes falls through to the procedure. The cancel path
					// commits, closes the connection and returns by itself, so no completion
					// message is shown.
					if (messageBoxResult.Equals(MessageBoxResult.No))
					{
						tran.Commit();
						tran = null;
						conn.Close();
						conn = null;
						return;
					}
				}
				viewcmd = "EXEC MIG_GENERATE_MAPPING_RULES_Sp";
				// The rows returned by QueryDB are discarded; the call only executes the procedure
				// inside the transaction, and none of its changes are kept until the Commit below.
				this.DBConnMgr.QueryDB(conn, tran, viewcmd);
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
			// Shown only when the procedure and the commit succeed, because the catch returns
			// before this line.
			MessageBox.Show("Mapping Rules generated.");
		}

		/// <summary>
		/// Replaces the contents of MappingRulesColl with every row of MIG_MAPPING_RULES, in the
		/// query's sort order.
		/// </summary>
		public void LoadMappingRulesInfoFromDB()
		{
			SqlConnection conn = null;
			List<DbRow> map_rule_strs = new List<DbRow>();
			conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
			int attrcnt;
			try
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
				string cmd = string.Empty;
				// Sorting by TEMPLATE, CAD_OBJ_ID, CAD_FLD_ID, DIRECTION, PDM_OBJ_ID and
				// PDM_FLD_ID fixes the order that the Sequence numbers below follow.
				cmd = "SELECT     ZZ_ID    ,TEMPLATE    ,CAD_OBJ_ID    ,CAD_OBJ_UI_LABEL    ,CAD_FLD_ID    ,CAD_FLD_UI_LABEL    ,CAD_FLD_UI_TYPE    ,CAD_FLD_LEN    ,DIRECTION    ,PDM_OBJ_ID    ,PDM_OBJ_UI_LABEL    ,PDM_FLD_ID    ,PDM_FLD_DNAME   ,PDM_FLD_UI_LABEL    ,PDM_FLD_UI_TYPE    ,PDM_FLD_LEN    ,EXTRA_DATA    ,UPDATED_ON    ,UPDT_CAD_WHEN_NOT_FLD    ,TO_UPPER_CASE    ,NEW_PDM_OBJ_ID    ,NEW_PDM_OBJ_UI_LABEL    ,NEW_PDM_FLD_ID    ,NEW_PDM_FLD_UI_LABEL    ,NEW_PDM_FLD_UI_TYPE    ,NEW_PDM_FLD_LEN FROM MIG_MAPPING_RULES ORDER BY TEMPLATE, CAD_OBJ_ID, CAD_FLD_ID, DIRECTION, PDM_OBJ_ID, PDM_FLD_ID";
				map_rule_strs = this.DBConnMgr.QueryDB(conn, tran, cmd);
				tran.Commit();
				tran = null;
				conn.Close();
				conn = null;
			}
			catch (Exception ex)
			{
				// Unlike the other methods, this catch does not return. After a query error,
				// execution continues with the empty list, so the collection below is cleared and
				// left empty.
				MessageBox.Show(ex.Message);
			}
			finally
			{
				if (conn != null)
					conn.Close();
			}
			// Clearing drops every rule held in the collection, including New, ToUpdate or Deleted
			// ones that have not been saved yet.
			this.MappingRulesColl.Clear();
			// Sequence is a 1-based position in the sorted result, not a database value. The third
			// row read gets Sequence 3, and numbering restarts at 1 on every load.
			attrcnt = 1;
			foreach (DbRow map_rule_row in map_rule_strs)
			{
				// AttributesList is looked up by column name, so each key here must match a column
				// in the SELECT above.
				string zz_id = map_rule_row.AttributesList["ZZ_ID"];
				string sourceAppName = map_rule_row.AttributesList["TEMPLATE"];
				string cad_object = map_rule_row.AttributesList["CAD_OBJ_ID"];
				string cad_object_display_nm = map_rule_row.AttributesList["CAD_OBJ_UI_LABEL"];
				string cad_property = map_rule_row.AttributesList["CAD_FLD_ID"];
				string cad_property_display_nm = map_rule_row.AttributesList["CAD_FLD_UI_LABEL"];
				string cad_datatype = map_rule_row.AttributesList["CAD_FLD_UI_TYPE"];
				string cad_fieldlength = map_rule_row.AttributesList["CAD_FLD_LEN"];
				string direction = map_rule_row.AttributesList["DIRECTION"];
				// The PDM_* columns fill the OLD_PDM_* properties, and the NEW_PDM_* columns fill
				// the NEW_PDM_* properties.
				string old_pdm_object = map_rule_row.AttributesList["PDM_OBJ_ID"];
				string old_pdm_object_display_nm = map_rule_row.AttributesList["PDM_OBJ_UI_LABEL"];
				string old_pdm_property = map_rule_row.AttributesList["PDM_FLD_ID"];
				string old_pdm_property_descr_nm = map_rule_row.AttributesList["PDM_FLD_DNAME"];
				string old_pdm_property_display_nm = map_rule_row.AttributesList["PDM_FLD_UI_LABEL"];
				string old_pdm_datatype = map_rule_row.AttributesList["PDM_FLD_UI_TYPE"];
				string old_pdm_fieldlength = map_rule_row.AttributesList["PDM_FLD_LEN"];
				string extra_data = map_rule_row.AttributesList["EXTRA_DATA"];
				string updated_on = map_rule_row.AttributesList["UPDATED_ON"];
				string updt_cad_wnf = map_rule_row.AttributesList["UPDT_CAD_WHEN_NOT_FLD"];
				string to_upr_case = map_rule_row.AttributesList["TO_UPPER_CASE"];
				string new_pdm_object = map_rule_row.AttributesList["NEW_PDM_OBJ_ID"];
				string new_pdm_object_display_nm = map_rule_row.AttributesList["NEW_PDM_OBJ_UI_LABEL"];
				string new_pdm_property = map_rule_row.AttributesList["NEW_PDM_FLD_ID"];
				string new_pdm_property_display_nm = map_rule_row.AttributesList["NEW_PDM_FLD_UI_LABEL"];
				// Both the old and the new descriptive name come from the single PDM_FLD_DNAME
				// column; the save writes NEW_PDM_FLD_DESCRIPTIVE_NAME back to that same column.
				string new_pdm_property_descr_nm = map_rule_row.AttributesList["PDM_FLD_DNAME"];
				string new_pdm_datatype = map_rule_row.AttributesList["NEW_PDM_FLD_UI_TYPE"];
				string new_pdm_fieldlength = map_rule_row.AttributesList["NEW_PDM_FLD_LEN"];
				this.MappingRulesColl.Add(new MappingRule
				{
					ZZ_ID = zz_id,
					Sequence = attrcnt,
					TEMPLATE = sourceAppName,
					CAD_OBJ_ID = cad_object,
					CAD_OBJ_UI_LABEL = cad_object_display_nm,
					CAD_FLD_ID = cad_property,
					CAD_FLD_UI_LABEL = cad_property_display_nm,
					CAD_FLD_UI_TYPE = cad_datatype,
					CAD_FLD_LEN = cad_fieldlength,
					DIRECTION = direction,
					OLD_PDM_OBJ_ID = old_pdm_object,
					OLD_PDM_OBJ_UI_LABEL = old_pdm_object_display_nm,
					OLD_PDM_FLD_ID = old_pdm_property,
					OLD_PDM_FLD_NAME = old_pdm_property_descr_nm,
					OLD_PDM_FLD_UI_LABEL = old_pdm_property_display_nm,
					OLD_PDM_FLD_UI_TYPE = old_pdm_datatype,
					OLD_PDM_FLD_LEN = old_pdm_fieldlength,
					NEW_PDM_OBJ_ID = new_pdm_object,
					NEW_PDM_OBJ_UI_LABEL = new_pdm_object_display_nm,
					NEW_PDM_FLD_ID = new_pdm_property,
					NEW_PDM_FLD_UI_LABEL = new_pdm_property_display_nm,
					NEW_PDM_FLD_DESCRIPTIVE_NAME = new_pdm_property_descr_nm,
					NEW_PDM_FLD_UI_TYPE = new_pdm_datatype,
					NEW_PDM_FLD_LEN = new_pdm_fieldlength
				});
				attrcnt++;
			}
		}

		/// <summary>
		/// Applies pending edits in one transaction: first deletes, then updates and inserts, all
		/// keyed by ZZ_ID. If any statement throws, the transaction is not committed, and no rule is
		/// marked Unchanged or removed from the collection, so a later save sends them again.
		/// </summary>
		public void SaveMappingRulesInfoToDB()
		{
			SqlConnection conn = null;
			conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
			try
			{
				conn.Open();
				// Every delete, update and insert below shares this transaction, so either all of
				// them are committed or none are.
				SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
				string cmdDelete = string.Empty;
				string cmdUpdate = string.Empty;
				cmdDelete = "DELETE FROM MIG_MAPPING_RULES WHERE ZZ_ID = @zz_id ";
				// The update changes only the new PDM target columns and PDM_FLD_DNAME. The
				// template, CAD and old PDM columns of an existing row, and its UPDATED_ON, are
				// left as they are by a save.
				cmdUpdate = "UPDATE MIG_MAPPING_RULES SET     NEW_PDM_OBJ_ID = @new_pdm_obj_id    ,NEW_PDM_OBJ_UI_LABEL = @new_pdm_obj_ui_label    ,NEW_PDM_FLD_ID = @new_pdm_fld_id    ,NEW_PDM_FLD_UI_LABEL = @new_pdm_fld_ui_label    ,PDM_FLD_DNAME = @new_pdm_fld_descriptive_name    ,NEW_PDM_FLD_UI_TYPE = @new_pdm_fld_ui_type WHERE ZZ_ID = @zz_id ";
				// A new rule is inserted with the columns that the load selects; UPDATED_ON is set by
				// the server in UTC, as the sync-rule save sets updt.
				string[] insertColumns = { "ZZ_ID", "TEMPLATE", "CAD_OBJ_ID", "CAD_OBJ_UI_LABEL", "CAD_FLD_ID", "CAD_FLD_UI_LABEL", "CAD_FLD_UI_TYPE", "CAD_FLD_LEN", "DIRECTION",
					"PDM_OBJ_ID", "PDM_OBJ_UI_LABEL", "PDM_FLD_ID", "PDM_FLD_DNAME", "PDM_FLD_UI_LABEL", "PDM_FLD_UI_TYPE", "PDM_FLD_LEN", "EXTRA_DATA", "UPDT_CAD_WHEN_NOT_FLD", "TO_UPPER_CASE",
					"NEW_PDM_OBJ_ID", "NEW_PDM_OBJ_UI_LABEL", "NEW_PDM_FLD_ID", "NEW_PDM_FLD_UI_LABEL", "NEW_PDM_FLD_UI_TYPE", "NEW_PDM_FLD_LEN" };
				// The builds pair each column with a parameter of the same name, giving INSERT
				// INTO MIG_MAPPING_RULES (ZZ_ID,TEMPLATE,...,NEW_PDM_FLD_LEN,UPDATED_ON) VALUES
				// (@ZZ_ID,@TEMPLATE,...,@NEW_PDM_FLD_LEN,SYSUTCDATETIME()). The leading @ covers
				// the first name, and the ",@" separator covers the rest.
				string cmdInsert = "INSERT INTO MIG_MAPPING_RULES (" + string.Join(",", insertColumns) + ",UPDATED_ON) VALUES (@" + string.Join(",@", insertColumns) + ",SYSUTCDATETIME())";
				// A new rule takes the next ZZ_ID after the largest in use.
				int max_zz_id = MaxZZID(this.MappingRulesColl.Cast<MappingRule>().Select(mappingRule => mappingRule.ZZ_ID));
				// Removals and status changes are only recorded here and applied after the Commit.
				// This also avoids changing MappingRulesColl while the loops below are still
				// enumerating it.
				List<MappingRule> MappingRulesToRemoveColl = new List<MappingRule>();
				List<MappingRule> MappingRulesSavedColl = new List<MappingRule>();
				foreach (MappingRule mappingRule in this.MappingRulesColl)
				{
					if (mappingRule.RecordStatus == RecordStatus.Deleted)
					{
						SqlCommand cmd_block = new SqlCommand(cmdDelete, conn, tran);
						cmd_block.Parameters.Add("@zz_id", System.Data.SqlDbType.VarChar).Value = mappingRule.ZZ_ID;
						cmd_block.CommandType = System.Data.CommandType.Text;
						// The delete counts as done whatever its affected row count, so a rule
						// whose ZZ_ID is no longer in the table is still removed from the
						// collection after the commit.
						cmd_block.ExecuteNonQuery();
						MappingRulesToRemoveColl.Add(mappingRule);
					}
				}
				// Deleted rules are still in the collection here; they are neither ToUpdate nor
				// New, so a rule is never updated once it has been deleted.
				foreach (MappingRule mappingRule in this.MappingRulesColl)
				{
					// Status alone decides which statement a rule gets, and Unchanged rules send
					// nothing.
					if (mappingRule.RecordStatus == RecordStatus.ToUpdate)
					{
						SqlCommand cmd_block2 = new SqlCommand(cmdUpdate, conn, tran);
						cmd_block2.Parameters.Add("@new_pdm_obj_id", System.Data.SqlDbType.VarChar).Value = mappingRule.NEW_PDM_OBJ_ID;
						cmd_block2.Parameters.Add("@new_pdm_obj_ui_label", System.Data.SqlDbType.VarChar).Value = mappingRule.NEW_PDM_OBJ_UI_LABEL;
						cmd_block2.Parameters.Add("@new_pdm_fld_id", System.Data.SqlDbType.VarChar).Value = mappingRule.NEW_PDM_FLD_ID;
						cmd_block2.Parameters.Add("@new_pdm_fld_ui_label", System.Data.SqlDbType.VarChar).Value = mappingRule.NEW_PDM_FLD_UI_LABEL;
						cmd_block2.Parameters.Add("@new_pdm_fld_descriptive_name", System.Data.SqlDbType.VarChar).Value = mappingRule.NEW_PDM_FLD_DESCRIPTIVE_NAME;
						cmd_block2.Parameters.Add("@new_pdm_fld_ui_type", System.Data.SqlDbType.VarChar).Value = mappingRule.NEW_PDM_FLD_UI_TYPE;
						cmd_block2.Parameters.Add("@zz_id", System.Data.SqlDbType.VarChar).Value = mappingRule.ZZ_ID;
						cmd_block2.CommandType = System.Data.CommandType.Text;
						int num = cmd_block2.ExecuteNonQuery();
						// A rule is recorded as saved only when the UPDATE matched a row. With
						// zero rows affected, for example when its ZZ_ID is gone from the table,
						// it stays ToUpdate and is sent again on the next save.
						if (num > 0)
						{
							MappingRulesSavedColl.Add(mappingRule);
						}
					}
					else if (mappingRule.RecordStatus == RecordStatus.New)
					{
						// Numbers continue from the maximum taken before the loops. With a largest
						// ZZ_ID of 40 and two new rules, the rules get "41" and "42" in collection
						// order. The ID is set on the rule before the insert runs; if the
						// transaction then fails, the rule stays New and is numbered again on the
						// next save.
						mappingRule.ZZ_ID = (++max_zz_id).ToString();
						// These values are paired with insertColumns by index, so both arrays must
						// keep the same order and the same count of 25. PDM_FLD_DNAME takes
						// NEW_PDM_FLD_DESCRIPTIVE_NAME here, matching what the update writes to
						// that column.
						object[] values = { mappingRule.ZZ_ID, mappingRule.TEMPLATE, mappingRule.CAD_OBJ_ID, mappingRule.CAD_OBJ_UI_LABEL, mappingRule.CAD_FLD_ID, mappingRule.CAD_FLD_UI_LABEL,
							mappingRule.CAD_FLD_UI_TYPE, mappingRule.CAD_FLD_LEN, mappingRule.DIRECTION, mappingRule.OLD_PDM_OBJ_ID, mappingRule.OLD_PDM_OBJ_UI_LABEL, mappingRule.OLD_PDM_FLD_ID,
							mappingRule.NEW_PDM_FLD_DESCRIPTIVE_NAME, mappingRule.OLD_PDM_FLD_UI_LABEL, mappingRule.OLD_PDM_FLD_UI_TYPE, mappingRule.OLD_PDM_FLD_LEN, mappingRule.EXTRA_DATA,
							mappingRule.UPDT_CAD_WHEN_NOT_FLD, mappingRule.TO_UPPER_CASE, mappingRule.NEW_PDM_OBJ_ID, mappingRule.NEW_PDM_OBJ_UI_LABEL, mappingRule.NEW_PDM_FLD_ID,
							mappingRule.NEW_PDM_FLD_UI_LABEL, mappingRule.NEW_PDM_FLD_UI_TYPE, mappingRule.NEW_PDM_FLD_LEN };
						SqlCommand cmd_block3 = new SqlCommand(cmdInsert, conn, tran);
						for (int i = 0; i < insertColumns.Length; i++)
						{
							// A null property is turned into DBNull.Value so it is sent as SQL
							// NULL; ADO.NET treats a parameter whose Value is plain null as not
							// supplied.
							cmd_block3.Parameters.Add("@" + insertColumns[i], System.Data.SqlDbType.VarChar).Value = values[i] ?? DBNull.Value;
						}
						cmd_block3.CommandType = System.Data.CommandType.Text;
						cmd_block3.ExecuteNonQuery();
						// Unlike the update, the insert's affected row count is not checked before
						// the rule is recorded as saved.
						MappingRulesSavedColl.Add(mappingRule);
					}
				}
				tran.Commit();
				tran = null;
				// The status is reset before the rule leaves the collection, so no stale
				// Deleted state remains on the object.
				foreach (MappingRule removedRule in MappingRulesToRemoveColl)
				{
					removedRule.RecordStatus = RecordStatus.Unchanged;
					this.MappingRulesColl.Remove(removedRule);
				}
				// Only rules whose statement took effect become Unchanged; an update that matched
				// no row keeps its ToUpdate status.
				foreach (MappingRule savedRule in MappingRulesSavedColl)
				{
					savedRule.RecordStatus = RecordStatus.Unchanged;
				}
				conn.Close();
				conn = null;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				if (conn != null)
					conn.Close();
			}
		}

		/// <summary>
		/// Runs MIG_GENERATE_MAPPING_RULES_Sp directly, without the existing-data check and prompt
		/// that GenerateMappingRulesInfo makes first.
		/// </summary>
		public void GenerateMappingRulesList()
		{
			SqlConnection conn = null;
			conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
			try
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
				string cmd = string.Empty;
				cmd = "EXEC MIG_GENERATE_MAPPING_RULES_Sp";
				// The result rows are discarded; only the procedure's effects matter, and they are
				// kept only by the Commit below.
				this.DBConnMgr.QueryDB(conn, tran, cmd);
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
			MessageBox.Show("Users list is generated.");
		}

		/// <summary>
		/// Same export pattern as the roles export: no file is written on a query error or an empty
		/// table, and a query error returns before the message.
		/// </summary>
		public void ExportMappingRulesData()
		{
			string filenm = this.ExportDataDumpsDirectory + this.MappingRulesFileName;
			SqlConnection conn = null;
			List<DbRow> map_rule_strs = new List<DbRow>();
			conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
			try
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
				string cmd = string.Empty;
				// This column list omits PDM_FLD_DNAME, so exported MappingRule elements carry no
				// descriptive name. The sort order matches the load, so the file lists rules in
				// the same order as their Sequence numbers.
				cmd = "SELECT     ZZ_ID    ,TEMPLATE    ,CAD_OBJ_ID    ,CAD_OBJ_UI_LABEL    ,CAD_FLD_ID    ,CAD_FLD_UI_LABEL    ,CAD_FLD_UI_TYPE    ,CAD_FLD_LEN    ,DIRECTION    ,PDM_OBJ_ID    ,PDM_OBJ_UI_LABEL    ,PDM_FLD_ID    ,PDM_FLD_UI_LABEL    ,PDM_FLD_UI_TYPE    ,PDM_FLD_LEN    ,EXTRA_DATA    ,UPDATED_ON    ,UPDT_CAD_WHEN_NOT_FLD    ,TO_UPPER_CASE    ,NEW_PDM_OBJ_ID    ,NEW_PDM_OBJ_UI_LABEL    ,NEW_PDM_FLD_ID    ,NEW_PDM_FLD_UI_LABEL    ,NEW_PDM_FLD_UI_TYPE    ,NEW_PDM_FLD_LEN FROM MIG_MAPPING_RULES ORDER BY TEMPLATE, CAD_OBJ_ID, CAD_FLD_ID, DIRECTION, PDM_OBJ_ID, PDM_FLD_ID";
				map_rule_strs = this.DBConnMgr.QueryDB(conn, tran, cmd);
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
			if (map_rule_strs.Count > 0)
			{
				XElement MappingRules = new XElement("MappingRules");
				for (int i = 0; i < map_rule_strs.Count; i++)
				{
					string zz_id = null;
					string sourceAppName = null;
					string cad_object = null;
					string cad_object_display_nm = null;
					string cad_property = null;
					string cad_property_display_nm = null;
					string cad_datatype = null;
					string cad_fieldlength = null;
					string direction = null;
					string old_pdm_object = null;
					string old_pdm_object_display_nm = null;
					string old_pdm_property = null;
					string old_pdm_property_display_nm = null;
					string old_pdm_datatype = null;
					string old_pdm_fieldlength = null;
					string extra_data = null;
					string updated_on = null;
					string updt_cad_wnf = null;
					string to_upr_case = null;
					string new_pdm_object = null;
					string new_pdm_object_display_nm = null;
					string new_pdm_property = null;
					string new_pdm_property_display_nm = null;
					string new_pdm_datatype = null;
					string new_pdm_fieldlength = null;
					zz_id = map_rule_strs[i].GetValue("ZZ_ID", false);
					sourceAppName = map_rule_strs[i].GetValue("TEMPLATE", false);
					cad_object = map_rule_strs[i].GetValue("CAD_OBJ_ID", false);
					cad_object_display_nm = map_rule_strs[i].GetValue("CAD_OBJ_UI_LABEL", false);
					cad_property = map_rule_strs[i].GetValue("CAD_FLD_ID", false);
					cad_property_display_nm = map_rule_strs[i].GetValue("CAD_FLD_UI_LABEL", false);
					cad_datatype = map_rule_strs[i].GetValue("CAD_FLD_UI_TYPE", false);
					cad_fieldlength = map_rule_strs[i].GetValue("CAD_FLD_LEN", false);
					direction = map_rule_strs[i].GetValue("DIRECTION", false);
					old_pdm_object = map_rule_strs[i].GetValue("PDM_OBJ_ID", false);
					old_pdm_object_display_nm = map_rule_strs[i].GetValue("PDM_OBJ_UI_LABEL", false);
					old_pdm_property = map_rule_strs[i].GetValue("PDM_FLD_ID", false);
					old_pdm_property_display_nm = map_rule_strs[i].GetValue("PDM_FLD_UI_LABEL", false);
					old_pdm_datatype = map_rule_strs[i].GetValue("PDM_FLD_UI_TYPE", false);
					old_pdm_fieldlength = map_rule_strs[i].GetValue("PDM_FLD_LEN", false);
					extra_data = map_rule_strs[i].GetValue("EXTRA_DATA", false);
					updated_on = map_rule_strs[i].GetValue("UPDATED_ON", false);
					updt_cad_wnf = map_rule_strs[i].GetValue("UPDT_CAD_WHEN_NOT_FLD", false);
					to_upr_case = map_rule_strs[i].GetValue("TO_UPPER_CASE", false);
					new_pdm_object = map_rule_strs[i].GetValue("NEW_PDM_OBJ_ID", false);
					new_pdm_object_display_nm = map_rule_strs[i].GetValue("NEW_PDM_OBJ_UI_LABEL", false);
					new_pdm_property = map_rule_strs[i].GetValue("NEW_PDM_FLD_ID", false);
					new_pdm_property_display_nm = map_rule_strs[i].GetValue("NEW_PDM_FLD_UI_LABEL", false);
					new_pdm_datatype = map_rule_strs[i].GetValue("NEW_PDM_FLD_UI_TYPE", false);
					new_pdm_fieldlength = map_rule_strs[i].GetValue("NEW_PDM_FLD_LEN", false);
					// APP_NAME is derived from the TEMPLATE prefix, tested case-sensitively in
					// this order: UG_ 5, SOLIDWORKS_ 10, PROE_ 15, MS_ 20, SOLIDEDGE_ 25,
					// INVENTOR_ 30. A template 'SOLIDWORKS_PART' gives 10. Any other prefix,
					// including 'ug_' in lower case, leaves 0.
					int appnameint = 0;
					if (sourceAppName.StartsWith("UG_"))
					{
						appnameint = 5;
					}
					else if (sourceAppName.StartsWith("SOLIDWORKS_"))
					{
						appnameint = 10;
					}
					else if (sourceAppName.StartsWith("PROE_"))
					{
						appnameint = 15;
					}
					else if (sourceAppName.StartsWith("MS_"))
					{
						appnameint = 20;
					}
					else if (sourceAppName.StartsWith("SOLIDEDGE_"))
					{
						appnameint = 25;
					}
					else if (sourceAppName.StartsWith("INVENTOR_"))
					{
						appnameint = 30;
					}
					// Attributes follow the SELECT's column order, with the derived APP_NAME
					// placed right after TEMPLATE.
					XElement map_rule_str_xml = new XElement("MappingRule");
					map_rule_str_xml.SetAttributeValue("ZZ_ID", zz_id);
					map_rule_str_xml.SetAttributeValue("TEMPLATE", sourceAppName);
					map_rule_str_xml.SetAttributeValue("APP_NAME", appnameint);
					map_rule_str_xml.SetAttributeValue("CAD_OBJ_ID", cad_object);
					map_rule_str_xml.SetAttributeValue("CAD_OBJ_UI_LABEL", cad_object_display_nm);
					map_rule_str_xml.SetAttributeValue("CAD_FLD_ID", cad_property);
					map_rule_str_xml.SetAttributeValue("CAD_FLD_UI_LABEL", cad_property_display_nm);
					map_rule_str_xml.SetAttributeValue("CAD_FLD_UI_TYPE", cad_datatype);
					map_rule_str_xml.SetAttributeValue("CAD_FLD_LEN", cad_fieldlength);
					map_rule_str_xml.SetAttributeValue("DIRECTION", direction);
					map_rule_str_xml.SetAttributeValue("PDM_OBJ_ID", old_pdm_object);
					map_rule_str_xml.SetAttributeValue("PDM_OBJ_UI_LABEL", old_pdm_object_display_nm);
					map_rule_str_xml.SetAttributeValue("PDM_FLD_ID", old_pdm_property);
					map_rule_str_xml.SetAttributeValue("PDM_FLD_UI_LABEL", old_pdm_property_display_nm);
					map_rule_str_xml.SetAttributeValue("PDM_FLD_UI_TYPE", old_pdm_datatype);
					map_rule_str_xml.SetAttributeValue("PDM_FLD_LEN", old_pdm_fieldlength);
					map_rule_str_xml.SetAttributeValue("EXTRA_DATA", extra_data);
					map_rule_str_xml.SetAttributeValue("UPDATED_ON", updated_on);
					map_rule_str_xml.SetAttributeValue("UPDT_CAD_WHEN_NOT_FLD", updt_cad_wnf);
					map_rule_str_xml.SetAttributeValue("TO_UPPER_CASE", to_upr_case);
					map_rule_str_xml.SetAttributeValue("NEW_PDM_OBJ_ID", new_pdm_object);
					map_rule_str_xml.SetAttributeValue("NEW_PDM_OBJ_UI_LABEL", new_pdm_object_display_nm);
					map_rule_str_xml.SetAttributeValue("NEW_PDM_FLD_ID", new_pdm_property);
					map_rule_str_xml.SetAttributeValue("NEW_PDM_FLD_UI_LABEL", new_pdm_property_display_nm);
					map_rule_str_xml.SetAttributeValue("NEW_PDM_FLD_UI_TYPE", new_pdm_datatype);
					map_rule_str_xml.SetAttributeValue("NEW_PDM_FLD_LEN", new_pdm_fieldlength);
					MappingRules.Add(map_rule_str_xml);
				}
				StreamWriter xmlfs = new StreamWriter(filenm, false, Encoding.Unicode);
				MappingRules.Save(xmlfs, SaveOptions.None);
				xmlfs.Close();
				xmlfs = null;
			}
			MessageBox.Show("Data exported to following file:\n" + filenm);
		}

		/// <summary>
		/// Exports the SYS_PROPS rows whose APP_NAME maps to a known application code. Each element
		/// holds the legacy name, that code, the property name and ALLOWED_USER.
		/// </summary>
		public void ExportPermissionPreferences()
		{
			string filenm = this.ExportDataDumpsDirectory + this.PreferencePermissionsFileName;
			SqlConnection conn = null;
			List<DbRow> sys_prop_strs = new List<DbRow>();
			conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
			try
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
				string cmd = string.Empty;
				// Ordered by PROP_ID and then APP_NAME, which sets the order of the elements in
				// the file.
				cmd = "SELECT     PROP_ID    ,APP_NAME    ,CATEGORY    ,PROP_NAME    ,PROP_VALUE    ,PROP_GUI_TYPE    ,ALLOWED_USER    ,UPDATED_ON FROM SYS_PROPS ORDER BY PROP_ID, APP_NAME";
				sys_prop_strs = this.DBConnMgr.QueryDB(conn, tran, cmd);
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
			// The count is taken before any rows are skipped, so a table whose rows all fail to
			// map still writes a file with an empty PermissionPreferences element.
			if (sys_prop_strs.Count > 0)
			{
				XElement PermissionPreferences = new XElement("PermissionPreferences");
				for (int i = 0; i < sys_prop_strs.Count; i++)
				{
					string prop_legacy_app_nm = null;
					string prop_name = null;
					string allowed_user = null;
					string prop_id = sys_prop_strs[i].GetValue("PROP_ID", false);
					prop_legacy_app_nm = sys_prop_strs[i].GetValue("APP_NAME", false);
					string category = sys_prop_strs[i].GetValue("CATEGORY", false);
					prop_name = sys_prop_strs[i].GetValue("PROP_NAME", false);
					string prop_value = sys_prop_strs[i].GetValue("PROP_VALUE", false);
					string prop_gui_type = sys_prop_strs[i].GetValue("PROP_GUI_TYPE", false);
					allowed_user = sys_prop_strs[i].GetValue("ALLOWED_USER", false);
					string updated_on = sys_prop_strs[i].GetValue("UPDATED_ON", false);
					string prop_app_nm = null;
					// Legacy names are matched case-insensitively against a fixed list, so
					// 'SolidWorks' becomes pdcad010 and 'toolkit' becomes pdcad001. DRAFTSIGHT
					// rows, and names that match no branch, are skipped by continue and produce no
					// element.
					if (string.Compare(prop_legacy_app_nm, "AUTOCAD", true) == 0)
					{
						prop_app_nm = "pdcad002";
					}
					else if (string.Compare(prop_legacy_app_nm, "CATIAV5", true) == 0)
					{
						prop_app_nm = "pdcad003";
					}
					else
					{
						if (string.Compare(prop_legacy_app_nm, "DRAFTSIGHT", true) == 0)
						{
							continue;
						}
						if (string.Compare(prop_legacy_app_nm, "INVENTOR", true) == 0)
						{
							prop_app_nm = "pdcad005";
						}
						else if (string.Compare(prop_legacy_app_nm, "ME10", true) == 0)
						{
							prop_app_nm = "pdcad006";
						}
						else if (string.Compare(prop_legacy_app_nm, "MSOFFICE", true) == 0)
						{
							prop_app_nm = "pdcad007";
						}
						else if (string.Compare(prop_legacy_app_nm, "PROE", true) == 0)
						{
							prop_app_nm = "pdcad008";
						}
						else if (string.Compare(prop_legacy_app_nm, "SOLIDEDGE", true) == 0)
						{
							prop_app_nm = "pdcad009";
						}
						else if (string.Compare(prop_legacy_app_nm, "SOLIDWORKS", true) == 0)
						{
							prop_app_nm = "pdcad010";
						}
						else if (string.Compare(prop_legacy_app_nm, "TOOLKIT", true) == 0)
						{
							prop_app_nm = "pdcad001";
						}
						else if (string.Compare(prop_legacy_app_nm, "UG", true) == 0)
						{
							prop_app_nm = "pdcad011";
						}
						else
						{
							// WEBPLM is the last accepted name and maps to pdadm002; any other
							// name that reaches this point skips the row.
							if (string.Compare(prop_legacy_app_nm, "WEBPLM", true) != 0)
							{
								continue;
							}
							prop_app_nm = "pdadm002";
						}
					}
					XElement permission_pref = new XElement("PermissionPreference");
					// LEGACY_APP_NAME keeps the stored value with its original case, next to the
					// mapped APP_NAME code.
					permission_pref.SetAttributeValue("LEGACY_APP_NAME", prop_legacy_app_nm);
					permission_pref.SetAttributeValue("APP_NAME", prop_app_nm);
					permission_pref.SetAttributeValue("LEGACY_PROP_NAME", prop_name);
					permission_pref.SetAttributeValue("ALLOWED_USER", allowed_user);
					PermissionPreferences.Add(permission_pref);
				}
				StreamWriter xmlfs = new StreamWriter(filenm, false, Encoding.Unicode);
				PermissionPreferences.Save(xmlfs, SaveOptions.None);
				xmlfs.Close();
				xmlfs = null;
			}
			// Shown after any successful query, even when the table was empty and no file was
			// written.
			MessageBox.Show("Data exported to following file:\n" + filenm);
		}

		/// <summary>
		/// Runs MIG_MASKS_Sp after the same existing-data check and Yes/No prompt as
		/// GenerateMappingRulesInfo, here counting the rows of MIG_MASKS.
		/// </summary>
		public void GenerateMaskDefinitionsInfo()
		{
			SqlConnection conn = null;
			conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
			try
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
				string viewcmd = string.Empty;
				viewcmd = "SELECT COUNT(*) AS COUNT FROM MIG_MASKS";
				if (this.CheckIfDataAlreadyExists(conn, tran, viewcmd))
				{
					MessageBoxResult messageBoxResult = MessageBox.Show(this.VerifyGeneratedDataWarningString, "Warning", MessageBoxButton.YesNo);
					// Answering No commits, closes the connection and returns without running the
					// procedure or showing the completion message.
					if (messageBoxResult.Equals(MessageBoxResult.No))
					{
						tran.Commit();
						tran = null;
						conn.Close();
						conn = null;
						return;
					}
				}
				viewcmd = "EXEC MIG_MASKS_Sp";
				// The procedure's changes are kept only if the following Commit succeeds. An
				// exception there is reported by the catch, and the finally block closes the
				// connection.
				this.DBConnMgr.QueryDB(conn, tran, viewcmd);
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
			// Reached only after the procedure and the commit succeed, because every error path
			// returns first.
			MessageBox.Show("Mask Definitions generated.");
		}
	}
}

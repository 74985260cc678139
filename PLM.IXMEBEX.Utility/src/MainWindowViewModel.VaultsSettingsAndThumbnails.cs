/*
 * Loads vault and settings rows from the Custom database into the view model's bound collections
 * and writes edited settings back. It also runs a procedure that generates settings, exports
 * thumbnail records to an XML file and lists dataset keys whose names hold non-ASCII characters.
 * Each database method opens its own connection from DBConnMgr and shows caught exceptions in a
 * message box instead of rethrowing. Rows go into a collection only after the connection work
 * ends. The two description lookups search the target table collections in memory and never query
 * the database.
 */
using Integration.Controls;

using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using System.Text.RegularExpressions;
namespace PLM.IXMEBEX.Utility
{
public partial class MainWindowViewModel : NotifyPropertyChangedBase
{
		/// <summary>
		/// Reads each MIG_SITE row joined to its SITE row, ordered by SITE_KEY, and rebuilds
		/// MigVaultsColl with one MigVault per row. If the query throws, DBInfoRows stays empty, so
		/// the collection is still cleared and ends up empty.
		/// </summary>
		public void LoadVaultDefinitionsInfoFromDB()
{
SqlConnection conn = null;
List<DbRow> DBInfoRows = new List<DbRow>(); 
conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom)); 
{
try
{
conn.Open();
SqlTransaction myTrans = conn.BeginTransaction(IsolationLevel.ReadCommitted);
string sqlText = string.Empty;

sqlText =
"SELECT " +
"MIG_SITE.ZZ_ID, " +
"MIG_SITE.SITE_KEY, " +
"SITE.DESCRIPTION, " +
"SITE.DEFAULT_SITE " +
"FROM MIG_SITE JOIN SITE " +
"  ON SITE.SITE_KEY = MIG_SITE.SITE_KEY " +
"ORDER BY MIG_SITE.SITE_KEY";
DBInfoRows = this.DBConnMgr.QueryDB(conn, myTrans, sqlText);
myTrans.Commit(); 
myTrans = null;
conn.Close(); 
// Setting conn to null after a clean close means the finally block closes the connection only when
// an exception skipped these lines.
conn = null;
}
catch (Exception ex)
{ MessageBox.Show(ex.Message); }
finally
{
if (conn != null)
	conn.Close();
}
}
MigVaultsColl.Clear();
foreach (var row in DBInfoRows)
		{
string ZZID = row.AttributesList["ZZ_ID"];
string SiteKey= row.AttributesList["SITE_KEY"];
string Description = row.AttributesList["DESCRIPTION"];
string DefaultSite = row.AttributesList["DEFAULT_SITE"];
var item = new MigVault();
item.ZZ_ID = ZZID;
item.Vault = SiteKey;
item.Description = Description;
// Any DEFAULT_SITE text other than "0" marks the default vault: "1" gives true and "0" gives
// false.
item.IsDefaultVault = DefaultSite != "0";
MigVaultsColl.Add(item);

		}
	}
		/// <summary>
		/// Searches CustomTargetTablesColl for the Custom database and StandardTargetTablesColl for
		/// every other type. Names match without regard to case, so "mig_site" finds "MIG_SITE".
		/// Returns the first match's Description, or null when no table matches.
		/// </summary>
		public string GetTargetTableDescription(DmDatabaseType databaseType, string tableName)
		{
			string TableDescription = null;
			if (databaseType == DmDatabaseType.Custom)
			{
				foreach (TargetTable t in this.CustomTargetTablesColl)
				{
					if (string.Compare(t.Name, tableName, true) == 0)
					{
						return t.Description;
					}
				}
			}
			else
			{
				foreach (TargetTable t in this.StandardTargetTablesColl)
				{
					if (string.Compare(t.Name, tableName, true) == 0)
					{
						return t.Description;
					}
				}
			}
			return TableDescription;
		}
		/// <summary>
		/// Finds the table the same way GetTargetTableDescription does, then searches that table's
		/// Fields without regard to case. Only the first table with a matching name is checked: if
		/// the field is not in it, the method returns null at once.
		/// </summary>
		public string GetTargetFieldDescription(DmDatabaseType databaseType, string tableName, string fieldName)
		{
			string FieldDescription = null;
			if (databaseType == DmDatabaseType.Custom)
			{
				foreach (TargetTable t in this.CustomTargetTablesColl)
				{
					if (string.Compare(t.Name, tableName, true) == 0)
					{
						foreach (TargetField f in t.Fields)
						{
							if (string.Compare(f.Name, fieldName, true) == 0)
							{
								return f.Description;
							}
						}
						return null;
					}
				}
			}
			else
			{
				foreach (TargetTable t in this.StandardTargetTablesColl)
				{
					if (string.Compare(t.Name, tableName, true) == 0)
					{
						foreach (TargetField f in t.Fields)
						{
							if (string.Compare(f.Name, fieldName, true) == 0)
							{
								return f.Description;
							}
						}
						return null;
					}
				}
			}
			return FieldDescription;
		}
		public void ExportThumbnailImages(DateTime? fromDate, DateTime? toDate, bool overwrite)
		{
string Filename = string.Empty;
string CondScriptExportType = string.Empty;
SqlConnection conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom)); 
SqlCommand cmd = null;
conn.Open();
// A row passes when either its creation date or its update date passes the test. With both dates
// the test is a BETWEEN range, with only toDate an upper bound, with only fromDate a lower bound,
// and with neither there is no WHERE clause. So with fromDate alone, a row created before fromDate
// but updated after it is kept.
if (fromDate.HasValue && toDate.HasValue)
{
			CondScriptExportType = " Where (CREATED_ON BETWEEN @FromDate AND @ToDate ) OR (UPDATED_ON BETWEEN @FromDate AND @ToDate) ";
}
else if (!fromDate.HasValue && !toDate.HasValue)
{
			CondScriptExportType = "";
}
else if (!fromDate.HasValue && toDate.HasValue)
{
			CondScriptExportType = " Where (CREATED_ON <= @ToDate) OR (UPDATED_ON <= @ToDate) ";
			fromDate = new DateTime(1900, 1, 1);
}
else if (fromDate.HasValue && !toDate.HasValue)
{
			CondScriptExportType = " Where (CREATED_ON >= @FromDate) OR (UPDATED_ON >= @FromDate) ";
 			toDate = new DateTime(1900, 1, 1);
}
try
{
cmd = new SqlCommand("MIG_FILE_IMAGES_EXPORT_Sp", conn);
cmd.CommandType = CommandType.StoredProcedure;
cmd.Parameters.Add(new SqlParameter("@Path", this.ThumbnailImagesDirectory));
cmd.Parameters.Add(new SqlParameter("@FromDate", fromDate));
cmd.Parameters.Add(new SqlParameter("@ToDate", toDate));
cmd.Parameters.Add(new SqlParameter("@ReGenerate", overwrite));
cmd.ExecuteNonQuery();
SqlDataAdapter adapter = new SqlDataAdapter(); 
DataTable DocProps = new DataTable();

var Thumbnails = new List<ThumbnailImage>();				
cmd = new SqlCommand("SELECT * FROM MIG_FILE_IMAGES " + CondScriptExportType, conn);
cmd.CommandType = CommandType.Text;
cmd.Parameters.Add(new SqlParameter("@FromDate", fromDate));
cmd.Parameters.Add(new SqlParameter("@ToDate", toDate));
adapter.SelectCommand = cmd;
adapter.Fill(DocProps);
// Each DataRow becomes one ThumbnailImage. Field<string> returns null for a DBNull column.
Thumbnails = (from DataRow row in DocProps.Rows
			  select new ThumbnailImage
			  {
					Key = row.Field<string>("DSET_KEY"),
					Revision = row.Field<string>("DSET_REVISION"),
					ObjectType = row.Field<string>("OBJECT_TYPE"),
					ObjectKey = row.Field<string>("OBJECT_KEY"),
					ObjectRevision = row.Field<string>("OBJECT_REVISION"),
					ThumbnailType = row.Field<string>("THUMBNAIL_TYPE"),
					GUID = row.Field<string>("GUID")
			   }).ToList();
// The file name is appended directly to ExportDataDumpsDirectory, so that value must already end
// with a path separator.
Filename = this.ExportDataDumpsDirectory + this.ThumbnailImagesFileName;
XElement databaseNode = new XElement("Records");
XElement tableRecordNode = null;
foreach (var Thumbnail in Thumbnails)
{
	 tableRecordNode = null;
	 tableRecordNode = new XElement("Row");
	 // Columns are renamed on output: DSET_KEY becomes File, DSET_REVISION becomes Version and
	 // THUMBNAIL_TYPE becomes Extn. SetAttributeValue with null adds no attribute, so a null
	 // column is simply missing from its Row.
	 tableRecordNode.SetAttributeValue("File", Thumbnail.Key);
	 tableRecordNode.SetAttributeValue("Version", Thumbnail.Revision);
	 tableRecordNode.SetAttributeValue("ObjectType", Thumbnail.ObjectType);
	 tableRecordNode.SetAttributeValue("ObjectKey", Thumbnail.ObjectKey);
	 tableRecordNode.SetAttributeValue("ObjectRevision", Thumbnail.ObjectRevision);
	 tableRecordNode.SetAttributeValue("GUID", Thumbnail.GUID);
	 tableRecordNode.SetAttributeValue("Extn", Thumbnail.ThumbnailType);
	 databaseNode.Add(tableRecordNode);
}
// Passing false overwrites any existing file instead of appending. Encoding.Unicode writes UTF-16.
// The inner finally closes the writer even if Save throws.
StreamWriter writer = new StreamWriter(Filename, false, Encoding.Unicode);
try
{
databaseNode.Save(writer, System.Xml.Linq.SaveOptions.None);
}
finally
{
writer.Close();
}
writer = null;
}
catch (Exception ex)
{
MessageBox.Show(ex.Message);
// Returning here skips the success message, and the outer finally still closes the connection.
return;
}
finally
{
conn.Close();
}
MessageBox.Show("Thumbnails Images exported successfully to directory:\n" + ThumbnailImagesDirectory + "\n" + string.Format("Saved the file {0} successfully.", Filename));
		}
/// <summary>
/// Counts MIG_SETTINGS rows through CheckIfDataAlreadyExists and asks for confirmation when rows
/// exist. Answering No commits and returns without a message. Otherwise
/// MIG_CREATE_ENTRIES_IN_MIG_SETTINGS_Sp runs in the same transaction, and the final message
/// appears only if nothing was caught.
/// </summary>
public void GenerateMigSettingsInfoFromDB()
{
SqlConnection conn = null;
conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom)); 
{
try
{
conn.Open();
SqlTransaction myTrans = conn.BeginTransaction(IsolationLevel.ReadCommitted);
string sqlText = string.Empty;
sqlText =@"SELECT COUNT(*) AS COUNT FROM MIG_SETTINGS";
if (CheckIfDataAlreadyExists(conn, myTrans, sqlText))
{						MessageBoxResult dlgResult;
	dlgResult = MessageBox.Show(VerifyGeneratedDataWarningString, "Warning", MessageBoxButton.YesNo);
if (dlgResult.Equals(MessageBoxResult.No))
{
	myTrans.Commit(); 
	myTrans = null;
	conn.Close(); 
	conn = null;
	return;
}
}
sqlText =@"EXEC MIG_CREATE_ENTRIES_IN_MIG_SETTINGS_Sp"; 
DBConnMgr.QueryDB(conn, myTrans, sqlText);
myTrans.Commit(); 
myTrans = null;
conn.Close(); 
conn = null;
}
catch (Exception ex)
{ MessageBox.Show(ex.Message); return; }
finally
{
if (conn != null)
	conn.Close();
}
}
MessageBox.Show("Settings information generated.");
}
		/// <summary>
		/// Reads NAME, VALUE and COMMENTS from MIG_SETTINGS ordered by NAME and rebuilds
		/// MigSettingsColl with one MigSetting per row. A failed query still clears the collection.
		/// </summary>
		public void LoadMigSettingsInfoFromDB()
		{
SqlConnection conn = null; 
List<DbRow> DBInfoRows = new List<DbRow>();
conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom)); 
{
try
{
conn.Open();
SqlTransaction myTrans = conn.BeginTransaction(IsolationLevel.ReadCommitted);
string sqlText = string.Empty;

sqlText =@"SELECT     NAME    ,VALUE    ,COMMENTS FROM MIG_SETTINGS ORDER BY NAME";

DBInfoRows = this.DBConnMgr.QueryDB(conn, myTrans, sqlText);
myTrans.Commit(); 
myTrans = null;
conn.Close(); 
conn = null;
}
catch (Exception ex)
{ MessageBox.Show(ex.Message); }
finally
{
if (conn != null)
	conn.Close();
}
}
MigSettingsColl.Clear();
foreach (var row in DBInfoRows)
		{
string Name = row.AttributesList["NAME"];
string Value= row.AttributesList["VALUE"];
string Comments = row.AttributesList["COMMENTS"];
var item = new MigSetting();
item.Name = Name;
item.Value = Value;
item.Comments = Comments;
MigSettingsColl.Add(item);

		}
}
		/// <summary>
		/// Writes MigSettingsColl back to MIG_SETTINGS in one transaction, keyed by NAME: rows
		/// marked Deleted are deleted, New rows inserted and every other row updated, so an edit is
		/// saved whatever status it left on its row. Statuses change and deleted rows leave the
		/// collection only once the transaction is committed.
		/// </summary>
		public void SaveMigSettingsInfoToDB()
{
SqlConnection conn = null;
conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
try
{
conn.Open();
SqlTransaction myTrans = conn.BeginTransaction(IsolationLevel.ReadCommitted);
// Items are collected here and handled after the loop, because removing items from MigSettingsColl
// while the foreach enumerates it would throw.
List<MigSetting> savedItems = new List<MigSetting>();
foreach (MigSetting item in MigSettingsColl)
{
	string sqlText = string.Empty;
	if (item.RecordStatus == RecordStatus.Deleted)
		sqlText = @"DELETE FROM MIG_SETTINGS WHERE NAME = @name";
	else if (item.RecordStatus == RecordStatus.New)
		sqlText = @"INSERT INTO MIG_SETTINGS (NAME, VALUE, COMMENTS) VALUES (@name, @value, @comments)";
	else
		sqlText = @"UPDATE MIG_SETTINGS SET VALUE = @value, COMMENTS = @comments WHERE NAME = @name";
	SqlCommand cmd = new SqlCommand(sqlText, conn, myTrans);
	// A null property is sent as DBNull.Value and stored as SQL NULL. Every command gets all three
	// parameters, even the DELETE, which uses only @name.
	cmd.Parameters.Add("@name", SqlDbType.VarChar).Value = (object)item.Name ?? DBNull.Value;
	cmd.Parameters.Add("@value", SqlDbType.VarChar).Value = (object)item.Value ?? DBNull.Value;
	cmd.Parameters.Add("@comments", SqlDbType.VarChar).Value = (object)item.Comments ?? DBNull.Value;
	cmd.ExecuteNonQuery();
	savedItems.Add(item);
}
// If any command throws, this commit is skipped, and closing the connection in the finally block
// rolls back the pending transaction.
myTrans.Commit(); 
myTrans = null;
conn.Close(); 
conn = null;
foreach (MigSetting item in savedItems)
{
	if (item.RecordStatus == RecordStatus.Deleted)
		MigSettingsColl.Remove(item);
	// After a save every kept item is Unchanged, so the next save sends it through the final
	// UPDATE branch.
	item.RecordStatus = RecordStatus.Unchanged;
}
}
catch (Exception ex)
{ MessageBox.Show(ex.Message); }
finally
{
if (conn != null)
	conn.Close();
}
}
		public void ReadDataDump()
{
string fileName = @"C:\tmp\19.03_log\pdpdm200.da2";
List<string> Expected19_0 = new List<string>();
string InputLine = null;
TextReader reader = new StreamReader(fileName);
while ((InputLine = reader.ReadLine()) != null)
{
	var ItemSeparator = '\u0001'; 
	InputLine.Split(ItemSeparator);
	Expected19_0.Add(InputLine);
}
reader.Close();
reader = null;
}
        /// <summary>
        /// Shows the DSET_KEY of each DATASET row whose DSET_NAME has a character above 0x7F, one
        /// key per line, or a "none found" text. If the query fails, the method shows the error and
        /// returns before checking anything.
        /// </summary>
        public void ValidateAsciiFileNames()
        {
            SqlConnection conn = null;
            List<DbRow> DBInfoRows = new List<DbRow>();
            conn = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom)); 
            {
                try
                {
                    conn.Open();
                    SqlTransaction myTrans = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                    string sqlText = string.Empty;

                    sqlText = "SELECT DSET_KEY, DSET_NAME FROM DATASET ORDER BY DSET_KEY, DSET_NAME";

                    DBInfoRows = this.DBConnMgr.QueryDB(conn, myTrans, sqlText);
                    myTrans.Commit(); 
                    myTrans = null;
                    conn.Close(); 
                    conn = null;
                }
                catch (Exception ex)
                { MessageBox.Show(ex.Message); return; }
                finally
                {
                    if (conn != null)
                        conn.Close();
                }
            }

            StringBuilder builder = new StringBuilder();
            foreach (var row in DBInfoRows)
            {
                string FileName = row.AttributesList["DSET_NAME"];
                string FileKey = row.AttributesList["DSET_KEY"];
                // The class matches any single character outside 0x00–0x7F. "Maß.prt" matches
                // because of ß (U+00DF), while "part_01.prt" does not.
                if (Regex.IsMatch(FileName, @"[^\x00-\x7F]"))
                {
                     builder.AppendLine(FileKey);
                }
            }
			MessageBox.Show(builder.Length > 0 ? builder.ToString() : "No Files with High ASCII chars");
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Builds the connection string of each database from the connection details held by the
    /// settings, and runs statements on a caller's connection and transaction.
    /// </summary>
    public class DBConnMgr
    {
        private SettingsManager _settings;

        public DBConnMgr(SettingsManager settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// SQL Server authentication with the server, user, password and database of the given
        /// database. Details not set yet give empty values, so the failure comes when the
        /// connection opens.
        /// </summary>
        public string GetConnectionString(DmDatabaseType databaseType)
        {
            string server = null;
            string user = null;
            string password = null;
            string database = null;

            switch (databaseType)
            {
                case DmDatabaseType.Standard:
                    server = _settings.StdSourceDB_Server;
                    user = _settings.StdSourceDB_User;
                    password = _settings.StdSourceDB_Password;
                    database = _settings.StdSourceDB_Database;
                    break;
                case DmDatabaseType.Custom:
                    server = _settings.CustomSourceDB_Server;
                    user = _settings.CustomSourceDB_User;
                    password = _settings.CustomSourceDB_Password;
                    database = _settings.CustomSourceDB_Database;
                    break;
                case DmDatabaseType.IXMEBEX_App:
                    server = _settings.DCADB_Server;
                    user = _settings.DCADB_User;
                    password = _settings.DCADB_Password;
                    database = _settings.DCADB_Database;
                    break;
            }

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = server ?? "";
            builder.UserID = user ?? "";
            builder.Password = password ?? "";
            builder.InitialCatalog = database ?? "";
            return builder.ConnectionString;
        }

        /// <summary>
        /// Runs the statement (a query, an EXEC or any other command) inside the given transaction
        /// and returns one row per result row of its first result set, with every column as text
        /// (invariant culture) and NULL as null. The optional parameters are SqlParameter objects.
        /// </summary>
        public List<DbRow> QueryDB(SqlConnection connection, SqlTransaction transaction, string sqlQuery, params object[] parameters)
        {
            List<DbRow> rows = new List<DbRow>();

            using (SqlCommand command = new SqlCommand(sqlQuery, connection, transaction))
            {
                if (parameters != null)
                {
                    command.Parameters.AddRange(parameters);
                }

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DbRow row = new DbRow();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            row.SetValue(reader.GetName(i), reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture));
                        }
                        rows.Add(row);
                    }
                }
            }

            return rows;
        }
    }
}

using System.Data;
using System.Data.OleDb;

namespace DBAcess
{
    /// <summary>
    /// The measurement database, through the Access engine (ACE OLE DB). ReadConfig sets the connection settings.
    /// </summary>
    static class DbHelperACE
    {
        public static string strProvider;
        public static string strDataSource;
        public static string strUserName;
        public static string strPassword;
        public static string connectionString;

        /// <summary>
        /// Runs a statement and returns the number of rows that it changed.
        /// </summary>
        public static int ExecuteSql(string SQLString)
        {
            using (OleDbConnection connection = new OleDbConnection(connectionString))
            using (OleDbCommand cmd = new OleDbCommand(SQLString, connection))
            {
                connection.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs a query and returns its rows as the DataSet's first table.
        /// </summary>
        public static DataSet Query(string SQLString)
        {
            using (OleDbConnection connection = new OleDbConnection(connectionString))
            {
                DataSet ds = new DataSet();
                connection.Open();
                new OleDbDataAdapter(SQLString, connection).Fill(ds);
                return ds;
            }
        }
    }
}

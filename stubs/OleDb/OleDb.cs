// Stand-in for the Access database engine (ACE OLE DB), which exists on Windows only. Off Windows the
// build compiles these classes in place of System.Data's: only the members that DbHelperACE calls,
// handing on to SQLite through Mono.Data.Sqlite. Access date literals (#...#) are read as Access reads
// them, month first whatever the culture, and SQLite is given Access's DateDiff for the day interval.
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Connection;

        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(DateDiff));
        }

        /// <summary>
        /// Only the Data Source of the OLE DB connection string is used: the SQLite file.
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            string dataSource = new SqliteConnectionStringBuilder(connectionString).DataSource;
            Connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dataSource }.ConnectionString);
        }

        public void Open()
        {
            Connection.Open();
        }

        public void Dispose()
        {
            Connection.Dispose();
        }

        /// <summary>
        /// Access SQL to SQLite: each date literal #...# becomes an ISO text date.
        /// </summary>
        internal static string ToSqlite(string sql)
        {
            return Regex.Replace(sql, "#([^#]*)#", m =>
                "'" + DateTime.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'");
        }
    }

    public sealed class OleDbCommand : IDisposable
    {
        private readonly SqliteCommand command;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            command = new SqliteCommand(OleDbConnection.ToSqlite(cmdText), connection.Connection);
        }

        public int ExecuteNonQuery()
        {
            return command.ExecuteNonQuery();
        }

        public void Dispose()
        {
            command.Dispose();
        }
    }

    public sealed class OleDbDataAdapter
    {
        private readonly SqliteDataAdapter adapter;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            adapter = new SqliteDataAdapter(OleDbConnection.ToSqlite(selectCommandText), selectConnection.Connection);
        }

        public int Fill(DataSet dataSet)
        {
            return adapter.Fill(dataSet);
        }
    }

    /// <summary>
    /// Access's DateDiff(interval, date1, date2) for the day interval, the only one that the program uses:
    /// the whole days from date1 to date2.
    /// </summary>
    [SqliteFunction(Name = "DateDiff", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal sealed class DateDiff : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return (long)(toDate(args[2]).Date - toDate(args[1]).Date).TotalDays;
        }

        private static DateTime toDate(object value)
        {
            return value is DateTime date ? date : DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }
    }
}

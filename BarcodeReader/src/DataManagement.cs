using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace SqliteHelper
{
    /// <summary>
    /// The recorded orders, in an SQLite database beside the program. The table is created when it
    /// is not there yet.
    /// </summary>
    public class DataManagement
    {
        private static readonly string ConnectionString = "Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Records.db");

        static DataManagement()
        {
            Run("CREATE TABLE IF NOT EXISTS Records (Id INTEGER PRIMARY KEY AUTOINCREMENT, Barcode TEXT NOT NULL, RecordTime TEXT NOT NULL, Weight TEXT, Remark TEXT, VedioPath TEXT)",
                command => command.ExecuteNonQuery());
        }

        /// <summary>
        /// Runs sql with values as the parameters @p0, @p1, ...
        /// </summary>
        private static T Run<T>(string sql, Func<SqliteCommand, T> run, params object[] values)
        {
            using (SqliteConnection connection = new SqliteConnection(ConnectionString))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                connection.Open();
                return run(command);
            }
        }

        /// <summary>
        /// True when the order is recorded already.
        /// </summary>
        public static bool GetRecordStatus(string barcode)
        {
            return Run("SELECT COUNT(*) FROM Records WHERE Barcode = @p0", command => Convert.ToInt64(command.ExecuteScalar()) > 0, barcode);
        }

        public static void RecordData(string barcode, string weight, string remark, string vedioPath)
        {
            Run("INSERT INTO Records (Barcode, RecordTime, Weight, Remark, VedioPath) VALUES (@p0, @p1, @p2, @p3, @p4)",
                command => command.ExecuteNonQuery(), barcode, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), weight, remark, vedioPath);
        }

        /// <summary>
        /// Sets the remark of every record of the order; false when there is none.
        /// </summary>
        public static bool UpdateRemarkByBarcode(string remark, string barcode)
        {
            return Run("UPDATE Records SET Remark = @p0 WHERE Barcode = @p1", command => command.ExecuteNonQuery() > 0, remark, barcode);
        }

        /// <summary>
        /// The records whose order number contains the text (all for ""), newest first.
        /// </summary>
        public static DataTable QueryRecords(string barcode)
        {
            return Run("SELECT Barcode, RecordTime, Weight, Remark, VedioPath FROM Records WHERE Barcode LIKE @p0 ORDER BY Id DESC", command =>
            {
                DataTable table = new DataTable();
                table.Load(command.ExecuteReader());
                return table;
            }, "%" + barcode + "%");
        }
    }
}

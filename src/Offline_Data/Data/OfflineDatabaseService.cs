/*
 * Wraps a single SQLiteConnection and exposes insert-or-replace, delete, row counting, table
 * queries, table creation and clearing, and explicit transactions. Most operations write a log
 * line first. Every method works on the same connection, which is opened in the constructor. The
 * constructor then asks SQLite for its serialized threading mode.
 */
using System;
using Logging.Interfaces;
using Offline_Data.Interfaces;
using SQLite;

namespace Offline_Data.Data
{
    public class OfflineDatabaseService : IOfflineDatabaseService
    {
        private ILogger logger = new Logging.Logger(typeof(OfflineDatabaseService));
        private SQLiteConnection Connection { get; set; }

        public bool IsInTransaction { get { return Connection.IsInTransaction; } }

        public OfflineDatabaseService(string connectionString)
        {
            Connection = new SQLiteConnection(connectionString, true);
            SQLitePCL.raw.sqlite3_config((int)SQLite3.ConfigOption.Serialized);
        }

        public void insertRecord(object record)
        {
            logger.Info("Inserting " + record + " record to database");
            // InsertOrReplace overwrites any existing row with the same primary key. For
            // ApplicationData this keeps one row, since its Id never changes.
            Connection.InsertOrReplace(record);
        }

        public void deleteRecord(object record)
        {
            logger.Info("Removing " + record + " record from database");
            Connection.Delete(record);
        }

        public int countRecords(string tableName)
        {
            logger.Info("Counting records database from table " + tableName);
            // The name is quoted as an identifier, with embedded quotes doubled. For example, a"b
            // becomes "a""b". A null name is treated as an empty one.
            var sqliteCommand = new SQLiteCommand(Connection) { CommandText = "SELECT COUNT(*) FROM \"" + (tableName ?? string.Empty).Replace("\"", "\"\"") + "\"" };
            return sqliteCommand.ExecuteScalar<int>();
        }

        public TableQuery<T> getTable<T>() where T : new()
        {
            // Returns a deferred query that is not run until it is enumerated or filtered into a
            // result.
            return  Connection.Table<T>();
        }

        public void createTable<T>()
        {
            logger.Debug("Creating " + typeof(T) + " table in database");
            Connection.CreateTable<T>();
        }

        public void deleteTableData<T>()
        {
            logger.Debug("Deleting " + typeof(T) + " table data in database");
            // Removes every row but keeps the table and its schema.
            Connection.DeleteAll<T>();
        }

        public void BeginTransaction()
        {
            Connection.BeginTransaction();

        }

        /// <summary>
        /// Commits the transaction opened by BeginTransaction. IsInTransaction reports whether one
        /// is open.
        /// </summary>
        public void Commit()
        {
            Connection.Commit();
        }
    }
}

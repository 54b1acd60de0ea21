/*
 * Record store over SQLite: typed tables to create, query and clear, single-record insert and
 * delete, row counts by table name, and transactions.
 */
using SQLite;

namespace Offline_Data.Interfaces
{
    public interface IOfflineDatabaseService
    {
        bool IsInTransaction { get; }

        void insertRecord(object record);

        void deleteRecord(object record);

        int countRecords(string tableName);

        TableQuery<T> getTable<T>() where T : new();

        void createTable<T>();

        void deleteTableData<T>();

        void BeginTransaction();

        void Commit();
    }
}

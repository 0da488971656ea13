/*
 * Declares whole-database operations: backup and restore through a file, creating a new database,
 * running raw SQL, the parameterless ClearDatabaseContext and ClearTempPath, and reading the
 * current time as a DateTime.
 */
using System;

namespace Pelleren.DataAccess
{
    public interface IDatabaseManager
    {
        bool BackupDatabase(string fileName);
        bool BackupDatabase(string fileName, string serverName);
        bool RestoreDatabase(string fileName, string serverName, string userName, string password);
        bool RestoreDatabase(string fileName);
        string GetDatabaseName();
        void FileToField(string sql, string fileName, string fieldPara);
        /// <summary>
        /// The longer overload adds a user and password on top of the server credentials.
        /// </summary>
        bool CreateNewDatabase(string strServerName, string strUserID, string strPassword, string databaseName, string fileName, string user, string password);
        bool CreateNewDatabase(string strServerName, string strUserID, string strPassword, string databaseName, string fileName);
        void Execute(string sql);
        void ClearDatabaseContext();
        void ClearTempPath();
        DateTime GetNow();
    }
}

// AUTO-STUB
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataRow = Pelleren.DataAccess.DataRow;

namespace Pelleren.SqlServer
{
    public class DatabaseManager : IDatabaseManager
    {
        public bool BackupDatabase(string fileName)
        {
            throw new NotImplementedException();
        }
        public bool BackupDatabase(string fileName, string serverName)
        {
            throw new NotImplementedException();
        }
        public bool RestoreDatabase(string fileName, string serverName, string userName, string password)
        {
            throw new NotImplementedException();
        }
        public bool RestoreDatabase(string fileName)
        {
            throw new NotImplementedException();
        }
        public string GetDatabaseName()
        {
            throw new NotImplementedException();
        }
        public void FileToField(string sql, string fileName, string fieldPara)
        {
            throw new NotImplementedException();
        }
        public bool CreateNewDatabase(string strServerName, string strUserID, string strPassword, string databaseName, string fileName, string user, string password)
        {
            throw new NotImplementedException();
        }
        public bool CreateNewDatabase(string strServerName, string strUserID, string strPassword, string databaseName, string fileName)
        {
            throw new NotImplementedException();
        }
        public void Execute(string sql)
        {
            throw new NotImplementedException();
        }
        public void ClearDatabaseContext()
        {
            throw new NotImplementedException();
        }
        public void ClearTempPath()
        {
            throw new NotImplementedException();
        }
        public DateTime GetNow()
        {
            throw new NotImplementedException();
        }
    }
}

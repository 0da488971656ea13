using System;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 数据库的建立、备份、还原与维护.
    /// </summary>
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
            return SqlCommon.Connection.Database;
        }
        public void FileToField(string sql, string fileName, string fieldPara)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 在指定服务器上建立数据库, 执行建库脚本, 并加入初始用户.
        /// </summary>
        public bool CreateNewDatabase(string strServerName, string strUserID, string strPassword, string databaseName, string fileName, string user, string password)
        {
            CreateNewDatabase(strServerName, strUserID, strPassword, databaseName, fileName);
            RunOn(strServerName, strUserID, strPassword, databaseName, conn =>
                Run(conn, "INSERT INTO Base_User (ID, Name, Password, RealName, IsManager) VALUES (@p0, @p1, @p2, @p1, 1)", SqlCommon.NewID(), user, password));
            return true;
        }

        /// <summary>
        /// 在指定服务器上建立数据库(数据文件为 fileName, 空则由服务器决定), 并执行建库脚本.
        /// </summary>
        public bool CreateNewDatabase(string strServerName, string strUserID, string strPassword, string databaseName, string fileName)
        {
            string sql = "CREATE DATABASE [" + databaseName + "]";
            if (!string.IsNullOrEmpty(fileName))
                sql += " ON PRIMARY (NAME = [" + databaseName + "], FILENAME = '" + fileName.Replace("'", "''") + "')";
            RunOn(strServerName, strUserID, strPassword, "master", conn => Run(conn, sql + " COLLATE Chinese_PRC_CI_AS"));
            string script;
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("Pelleren.SqlServer.CreateDatabase.sql"))
            using (StreamReader reader = new StreamReader(s)) script = reader.ReadToEnd();
            RunOn(strServerName, strUserID, strPassword, databaseName, conn =>
            {
                foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline))
                    if (Regex.Replace(batch, @"--[^\n]*", "").Trim() != "") Run(conn, batch);
            });
            return true;
        }

        /// <summary>
        /// 在指定服务器的数据库上打开一个独立连接执行操作.
        /// </summary>
        private static void RunOn(string serverName, string userID, string password, string databaseName, Action<DbConnection> action)
        {
            using (DbConnection conn = SqlCommon.CreateConnection(SqlCommon.GetConnectionString(serverName, databaseName, userID, password, 0)))
            {
                conn.Open();
                action(conn);
            }
        }

        private static void Run(DbConnection conn, string sql, params object[] paras)
        {
            using (DbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                SqlCommon.AddParameters(cmd, paras);
                cmd.ExecuteNonQuery();
            }
        }

        public void Execute(string sql)
        {
            SqlCommon.Execute(sql);
        }
        public void ClearDatabaseContext()
        {
            SqlCommon.CloseConnection();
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

/*
 * Performs database-level work: backups, restore, creating a database from a script embedded in
 * the assembly, storing file bytes in a field, and small helpers. Backups and Execute use
 * SqlCommon's shared connection. Restore and database creation open their own connection through
 * RunOnDatabase, to master whenever the target database is replaced or does not exist yet. Restore
 * closes the shared connection before it starts.
 */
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
        /// <summary>
        /// 在本机服务器上把当前数据库备份到 fileName.
        /// </summary>
        public bool BackupDatabase(string fileName)
        {
            // BACKUP runs on the database server, so fileName is a path as that server sees it.
            SqlCommon.Execute("BACKUP DATABASE [" + GetDatabaseName() + "] TO DISK = @p0", fileName);
            return true;
        }

        /// <summary>
        /// 在服务器 serverName 上备份到其可写的临时目录, 再把备份文件取到 fileName.
        /// </summary>
        public bool BackupDatabase(string fileName, string serverName)
        {
            // The backup goes to a file named by a new ID under TempPath and is then copied to
            // fileName, overwriting it, and the temp file is removed.
            string temp = Path.Combine(TempPath, SqlCommon.NewID() + ".bak");
            BackupDatabase(temp);
            File.Copy(temp, fileName, true);
            File.Delete(temp);
            return true;
        }

        /// <summary>
        /// 在指定服务器上从备份文件还原 gmis.config 中的数据库(先关闭共享连接).
        /// </summary>
        public bool RestoreDatabase(string fileName, string serverName, string userName, string password)
        {
            ConnectionPara connectionPara = SqlCommon.GetConnectionPara();
            // The shared connection is closed so it does not hold the database while RESTORE
            // replaces it.
            SqlCommon.CloseConnection();
            // Runs on master because the target database itself is being replaced.
            RunOnDatabase(serverName, userName, password, "master", conn =>
                ExecuteNonQuery(conn, "RESTORE DATABASE [" + connectionPara.DatabaseName + "] FROM DISK = @p0 WITH REPLACE", fileName),
                serverName == connectionPara.ServerName ? connectionPara.Port : 0);
            return true;
        }
        public bool RestoreDatabase(string fileName)
        {
            ConnectionPara connectionPara = SqlCommon.GetConnectionPara();
            return RestoreDatabase(fileName, connectionPara.ServerName, connectionPara.UserName, connectionPara.Password);
        }
        public string GetDatabaseName()
        {
            return SqlCommon.Connection.Database;
        }

        /// <summary>
        /// 以参数 fieldPara 把文件的内容存入 sql 所指的字段.
        /// </summary>
        public void FileToField(string sql, string fileName, string fieldPara)
        {
            // sql must refer to fieldPara as a parameter, for example UPDATE T SET Data=@f WHERE
            // ID='1' with fieldPara "@f".
            using (DbCommand cmd = SqlCommon.CreateCommand(sql))
            {
                DbParameter parameter = cmd.CreateParameter();
                parameter.ParameterName = fieldPara;
                // The whole file is read into memory and bound as a byte array.
                parameter.Value = File.ReadAllBytes(fileName);
                cmd.Parameters.Add(parameter);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 在指定服务器上建立数据库, 执行建库脚本, 并加入初始用户.
        /// </summary>
        public bool CreateNewDatabase(string strServerName, string strUserID, string strPassword,
            string databaseName, string fileName, string user, string password)
        {
            // The initial user is inserted only after the script ran, because the script creates
            // Base_User; @p1 fills both Name and RealName and IsManager is 1.
            CreateNewDatabase(strServerName, strUserID, strPassword, databaseName, fileName);
            RunOnDatabase(strServerName, strUserID, strPassword, databaseName, conn =>
                ExecuteNonQuery(conn, "INSERT INTO Base_User (ID, Name, Password, RealName, IsManager) VALUES (@p0, @p1, @p2, @p1, 1)",
                    SqlCommon.NewID(), user, password));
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
            // The collation clause follows any ON PRIMARY clause; CREATE DATABASE runs on master
            // since the new database does not exist yet.
            RunOnDatabase(strServerName, strUserID, strPassword, "master", conn => ExecuteNonQuery(conn, sql + " COLLATE Chinese_PRC_CI_AS"));
            string script;
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Pelleren.SqlServer.CreateDatabase.sql"))
            using (StreamReader reader = new StreamReader(stream))
                script = reader.ReadToEnd();
            RunOnDatabase(strServerName, strUserID, strPassword, databaseName, conn =>
            {
                // Splits at lines holding only an uppercase GO, because GO separates batches and
                // is not itself T-SQL; batches that are blank or only -- comments are skipped.
                foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline))
                    if (Regex.Replace(batch, @"--[^\n]*", "").Trim() != "")
                        ExecuteNonQuery(conn, batch);
            });
            return true;
        }

        /// <summary>
        /// 在指定服务器的数据库上打开一个独立连接执行操作.
        /// </summary>
        private static void RunOnDatabase(string serverName, string userID, string password, string databaseName, Action<DbConnection> action, int port = 0)
        {
            // A new connection, separate from the shared one, is opened and disposed after the
            // action.
            using (DbConnection conn = SqlCommon.CreateConnection(SqlCommon.GetConnectionString(serverName, databaseName, userID, password, port)))
            {
                conn.Open();
                action(conn);
            }
        }

        private static void ExecuteNonQuery(DbConnection conn, string sql, params object[] paras)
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

        /// <summary>
        /// 数据层的临时目录: 程序目录下的 Temp.
        /// </summary>
        public static string TempPath
        {
            // Each read creates the Temp folder if it is missing; CreateDirectory simply returns
            // an existing folder.
            get { return Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp")).FullName; }
        }

        /// <summary>
        /// 清空临时目录.
        /// </summary>
        public void ClearTempPath()
        {
            // Removes the folder and everything in it; the next read of TempPath creates it again.
            Directory.Delete(TempPath, true);
        }

        /// <summary>
        /// 数据库服务器的当前时间.
        /// </summary>
        public DateTime GetNow()
        {
            // Uses the database server's clock rather than the local one.
            return (DateTime)SqlCommon.ChangeType(SqlCommon.ExecuteScalar("SELECT getdate()"), typeof(DateTime));
        }
    }
}

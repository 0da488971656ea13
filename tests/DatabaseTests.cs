using System;
using System.Data;
using System.IO;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;

namespace Pelleren.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void NewDatabaseHoldsTheSeedRowsAndTheInitialUser()
        {
            string name = TestDatabase.Create();
            DatabaseManager dm = new DatabaseManager();
            Assert.Equal(name, dm.GetConnectionPara().DatabaseName);
            BizInstance bi = new BizInstance();
            DataTable de = bi.Query("SELECT Name, Code FROM Base_DataEntity WHERE ID='000010'").Tables[0];
            Assert.Equal("数据实体", de.Rows[0]["Name"]);
            Assert.Equal("Base_DataEntity", de.Rows[0]["Code"]);
            DataTable user = bi.Query("SELECT Password FROM Base_User WHERE Name='admin'").Tables[0];
            Assert.Equal(TestDatabase.AdminPassword, user.Rows[0]["Password"]);
        }

        [Fact]
        public void CreatingAnExistingDatabaseFails()
        {
            string name = TestDatabase.Create();
            DatabaseManager dm = new DatabaseManager();
            var conn = dm.GetConnectionPara();
            Assert.ThrowsAny<System.Exception>(() => dm.CreateNewDatabase(conn.ServerName, conn.UserName, conn.Password, name, ""));
        }

        [Fact]
        public void SettingsRoundTripWithEncryptedPasswordAndAddedPort()
        {
            string name = TestDatabase.Create();
            DatabaseManager dm = new DatabaseManager();
            string file = AppDomain.CurrentDomain.BaseDirectory + "gmis.config";
            File.WriteAllText(file, File.ReadAllText(file).Replace("<add key=\"Port\" value=\"\" />", ""));
            ConnectionPara conn = dm.GetConnectionPara();
            string pw = conn.Password;
            conn.Password = "新密码";
            conn.Port = 1433;
            dm.SaveConnectionPara(conn);
            string text = File.ReadAllText(file);
            Assert.DoesNotContain("新密码", text);
            Assert.Contains(new Crypt().Encrypto("新密码"), text);
            conn = dm.GetConnectionPara();
            Assert.Equal(new object[] { "SqlServer", name, "新密码", 1433 }, new object[] { conn.DatabaseType, conn.DatabaseName, conn.Password, conn.Port });
            Assert.Equal(name, dm.GetDatabaseName());
            Assert.InRange(dm.GetNow(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            string other = TestDatabase.Create();
            Assert.Equal(other, dm.GetDatabaseName());
            conn.Port = 0;
            conn.Password = pw;
            conn.DatabaseName = other;
            dm.SaveConnectionPara(conn);
        }

        static int Count(string sql)
        {
            return new BizInstance().Query(sql).Tables[0].Rows.Count;
        }

        [Fact]
        public void BackupThenChangeThenRestoreBringsTheDataBack()
        {
            TestDatabase.Create();
            DatabaseManager dm = new DatabaseManager();
            ConnectionPara conn = dm.GetConnectionPara();
            string dir = AppDomain.CurrentDomain.BaseDirectory + "backup/";
            Directory.CreateDirectory(dir);
            dm.Execute("INSERT INTO Base_SysPara (Name, Value) VALUES ('Kept', '1')");
            // 远程分支(localhost 不是本机名)与本机分支
            Assert.True(dm.BackupDatabase(dir + "remote.bak"));
            string server = conn.ServerName;
            conn.ServerName = System.Net.Dns.GetHostName();
            dm.SaveConnectionPara(conn);
            Assert.True(dm.BackupDatabase(dir + "local.bak"));
            conn.ServerName = server;
            dm.SaveConnectionPara(conn);
            Assert.True(new System.IO.FileInfo(dir + "local.bak").Length > 0);
            Assert.Empty(Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "Temp"));

            dm.Execute("DELETE FROM Base_SysPara WHERE Name='Kept'");
            Assert.True(dm.RestoreDatabase(dir + "remote.bak"));
            Assert.Equal(1, Count("SELECT * FROM Base_SysPara WHERE Name='Kept'"));
            dm.Execute("DELETE FROM Base_SysPara");
            Assert.True(dm.RestoreDatabase(dir + "local.bak", server, conn.UserName, conn.Password));
            Assert.Equal(4, Count("SELECT * FROM Base_SysPara"));
            Assert.ThrowsAny<Exception>(() => dm.RestoreDatabase(dir + "missing.bak"));

            File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "Temp/x.tmp", "x");
            dm.ClearTempPath();
            Assert.False(File.Exists(AppDomain.CurrentDomain.BaseDirectory + "Temp/x.tmp"));
        }

        [Fact]
        public void FileToFieldStoresTheFileBytes()
        {
            TestDatabase.Create();
            DatabaseManager dm = new DatabaseManager();
            dm.Execute("CREATE TABLE Doc (ID nvarchar(50), Body image)");
            dm.Execute("INSERT INTO Doc (ID) VALUES ('1')");
            dm.Execute("INSERT INTO Doc (ID) VALUES ('2')");
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 1, 2, 0, 255 });
            dm.FileToField("UPDATE Doc SET Body=@body WHERE ID='2'", file, "@body");
            DataTable dt = new BizInstance().Query("SELECT Body FROM Doc ORDER BY ID").Tables[0];
            Assert.Equal(DBNull.Value, dt.Rows[0][0]);
            Assert.Equal(new byte[] { 1, 2, 0, 255 }, dt.Rows[1][0]);
            Assert.Throws<FileNotFoundException>(() => dm.FileToField("UPDATE Doc SET Body=@body", file + "x", "@body"));
        }

        [Fact]
        public void TransactionIsRolledBackOnCloseAndCommittedWhenSwitchedOff()
        {
            TestDatabase.Create();
            DatabaseManager dm = new DatabaseManager();
            BizContext.TransationSupport = true;
            dm.Execute("INSERT INTO Base_SysPara (Name) VALUES ('A')");
            BizContext.CloseConnection();
            Assert.False(BizContext.TransationSupport);
            Assert.Equal(0, Count("SELECT * FROM Base_SysPara WHERE Name='A'"));
            BizContext.TransationSupport = true;
            dm.Execute("INSERT INTO Base_SysPara (Name) VALUES ('B')");
            BizContext.TransationSupport = false;
            BizContext.CloseConnection();
            Assert.Equal(1, Count("SELECT * FROM Base_SysPara WHERE Name='B'"));
        }
    }
}

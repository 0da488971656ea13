/*
 * Checks DatabaseManager against the test database: the seeded rows, refusing to recreate an
 * existing database, and settings saved to gmis.config in the application directory. It also
 * covers backup and restore along two server-name branches, writing a file into an image column,
 * and how BizContext's transaction flag commits or rolls back. The constructor recreates the
 * database before each test. Count runs a raw WHERE fragment against Base_SysPara.
 */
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
            // The saved connection parameters point at the database just created.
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
            // Creating a database under a name that already exists throws.
            Assert.ThrowsAny<System.Exception>(() => dm.CreateNewDatabase(conn.ServerName, conn.UserName, conn.Password, name, ""));
        }

        static string Bin { get { return AppDomain.CurrentDomain.BaseDirectory; } }
        readonly DatabaseManager dm;

        public DatabaseTests()
        {
            TestDatabase.Create();
            dm = new DatabaseManager();
        }

        static int Count(string where)
        {
            return new BizInstance().Query("SELECT * FROM Base_SysPara WHERE " + where).Tables[0].Rows.Count;
        }

        [Fact]
        public void SettingsRoundTrip()
        {
            string file = Bin + "gmis.config";
            // The Port entry is removed first, so saving has to add the key rather than only
            // update an existing one.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<add key=\"Port\" value=\"0\" />", ""));
            ConnectionPara conn = dm.GetConnectionPara();
            string pw = conn.Password;
            conn.Password = "新密码";
            conn.Port = 1433;
            dm.SaveConnectionPara(conn);
            // The password is written to the file encrypted with Crypt.Encrypto and read back
            // decrypted.
            Assert.Contains("\"" + new Crypt().Encrypto("新密码") + "\"", File.ReadAllText(file));
            Assert.Equal("新密码 1433", dm.GetConnectionPara().Password + " " + dm.GetConnectionPara().Port);
            Assert.InRange(dm.GetNow(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            // Restoring the old password and port 0 leaves the config usable by the other tests.
            conn.Password = pw;
            conn.Port = 0;
            dm.SaveConnectionPara(conn);
            Assert.Equal(TestDatabase.Create(), dm.GetDatabaseName());
        }

        [Fact]
        public void BackupChangeRestore()
        {
            ConnectionPara conn = dm.GetConnectionPara();
            dm.Execute("INSERT INTO Base_SysPara (Name) VALUES ('Kept')");
            // 远程分支(localhost), 然后本机分支
            dm.BackupDatabase(Bin + "r.bak");
            // Switching ServerName to this machine's host name selects the other backup branch. It
            // is set back to localhost right after.
            conn.ServerName = System.Net.Dns.GetHostName();
            dm.SaveConnectionPara(conn);
            dm.BackupDatabase(Bin + "l.bak");
            conn.ServerName = "localhost";
            dm.SaveConnectionPara(conn);

            dm.Execute("DELETE FROM Base_SysPara WHERE Name='Kept'");
            // Restoring r.bak brings back the Kept row deleted just before.
            dm.RestoreDatabase(Bin + "r.bak");
            Assert.Equal(1, Count("Name='Kept'"));
            dm.Execute("DELETE FROM Base_SysPara");
            dm.RestoreDatabase(Bin + "l.bak", "localhost", conn.UserName, conn.Password);
            // l.bak, restored with explicit server and credentials, brings back all four rows that
            // existed when it was taken.
            Assert.Equal(4, Count("1=1"));
            Assert.ThrowsAny<Exception>(() => dm.RestoreDatabase(Bin + "no.bak"));

            // ClearTempPath empties the Temp folder under the application directory.
            File.WriteAllText(Bin + "Temp/x", "");
            dm.ClearTempPath();
            Assert.False(File.Exists(Bin + "Temp/x"));
        }

        [Fact]
        public void FileToField()
        {
            dm.Execute("CREATE TABLE Doc (ID int, Body image)");
            dm.Execute("INSERT INTO Doc (ID) VALUES (1), (2)");
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 1, 0, 255 });
            // Only the row matched by the SQL receives the file's bytes through the named
            // parameter @b, so row 1 stays NULL.
            dm.FileToField("UPDATE Doc SET Body=@b WHERE ID=2", file, "@b");
            DataTable dt = new BizInstance().Query("SELECT Body FROM Doc ORDER BY ID").Tables[0];
            Assert.Equal(DBNull.Value, dt.Rows[0][0]);
            Assert.Equal(new byte[] { 1, 0, 255 }, dt.Rows[1][0]);
        }

        [Fact]
        public void TransactionCommitsWhenOffRollsBackOnClose()
        {
            // A is inserted with transactions on, and switching the flag off commits it. B is
            // inserted in a new transaction, and CloseConnection rolls it back and clears the
            // flag, so the counts are 1 and 0.
            BizContext.TransationSupport = true;
            dm.Execute("INSERT INTO Base_SysPara (Name) VALUES ('A')");
            BizContext.TransationSupport = false;
            BizContext.TransationSupport = true;
            dm.Execute("INSERT INTO Base_SysPara (Name) VALUES ('B')");
            BizContext.CloseConnection();
            Assert.False(BizContext.TransationSupport);
            Assert.Equal("1 0", Count("Name='A'") + " " + Count("Name='B'"));
        }
    }
}

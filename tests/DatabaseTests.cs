using System.Data;
using Pelleren.Business;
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
    }
}

using System.Linq;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;

namespace Pelleren.Tests
{
    public class AlertTests
    {
        public AlertTests()
        {
            TestDatabase.Create();
        }

        [Fact]
        public void AlertCountsItsMatchingRecordsForTheUser()
        {
            DatabaseManager db = new DatabaseManager();
            db.Execute("INSERT INTO Base_Role (ID, RoleName, RoleNo) VALUES ('1', '销售', 'R1'), ('2', '采购', 'R2'), ('3', '财务', 'F1')");
            db.Execute("INSERT INTO Base_Alert (ID, Name, BizEntityID, Condition, UserID) VALUES ('a1', 'R角色', '000002', 'RoleNo LIKE ''R%''', ''), "
                + "('a2', 'X角色', '000002', 'RoleNo LIKE ''X%''', 'u1'), ('a3', '他人', '000002', '', 'u2')");
            db.Execute("INSERT INTO Base_Announce (ID, Title, PublishDate) VALUES ('n1', '放假', '2026-01-01')");
            AlertManager am = new AlertManager();
            am.SetContext(new CurrentContext { UserID = "u1" });

            AlertInfo alert = am.GetAlertInfo().Single();
            Assert.Equal("R角色", alert.Name);
            Assert.Equal(2, alert.Count);
            Assert.Equal(1, am.GetAlertCount());
            Assert.Empty(am.GetAlertInfo(0));
            int alerts, announces;
            Assert.Equal("您有 1 条提醒, 1 条公告.\nR角色: 2", am.GetLoginAlert(out alerts, out announces));
            Assert.Equal(1, alerts);
            Assert.Equal(1, announces);
            Assert.Equal(2, am.Get("R角色").Rows.Count);
            Assert.Equal(0, am.Get("他人").Rows.Count);
            Assert.Equal("RoleNo LIKE 'R%'", am.GetAlertCondition("a1"));
        }
    }
}

/*
 * Registers log entries through LogManager and reads them back in several ways: by date range and
 * user, as a filtered page, as module lists by count or recency, as active users and as online
 * checks. The constructor recreates the database for each test. A Base_BizEntity row named 订单 is
 * inserted first, and the module lists return entries by that name.
 */
using System;
using System.Data;
using System.Linq;
using Pelleren.Business;
using Xunit;

namespace Pelleren.Tests
{
    public class LogTests
    {
        public LogTests()
        {
            TestDatabase.Create();
        }

        [Fact]
        public void LogsAreReadByDateUserPageAndModule()
        {
            new DatabaseManager().Execute("INSERT INTO Base_BizEntity (ID, ParentID, Name, EntityClass) VALUES ('900001', '', '订单', 'BusinessEntity')");
            LogManager lm = new LogManager();
            lm.RegisterLog("amy", "2026-01-01 09:00:00", "角色", "打开", "", "10.0.0.1");
            lm.RegisterLog("amy", "2026-01-02 09:00:00", "订单", "打开", "", "10.0.0.1");
            lm.RegisterLog("amy", "2026-01-03 09:00:00", "订单", "保存", "", "10.0.0.1");
            lm.RegisterLog("amy", "2026-01-04 09:00:00", "角色", "打开", "", "10.0.0.1");
            lm.RegisterLog("bob", "2026-01-02 10:00:00", "订单", "打开", "", "10.0.0.2");

            // The range 2 Jan to 3 Jan 23:00 holds amy's entries of the 2nd and 3rd. With an empty
            // user, bob's entry of the 2nd is added, giving 3.
            Assert.Equal(2, lm.GetLog(new DateTime(2026, 1, 2), new DateTime(2026, 1, 3, 23, 0, 0), "amy").Rows.Count);
            Assert.Equal(3, lm.GetLog(new DateTime(2026, 1, 2), new DateTime(2026, 1, 3, 23, 0, 0), "").Rows.Count);
            int total, real;
            // With page size 3 and page 2 ordered by LogDate, total counts all five rows and real
            // counts amy's four. The second page therefore holds only her entry of the 4th.
            DataTable page = lm.GetLog("", "UserName='amy'", "LogDate", 3, 2, out total, out real).Tables[0];
            Assert.Equal(5, total);
            Assert.Equal(4, real);
            Assert.Equal(new DateTime(2026, 1, 4, 9, 0, 0), page.Rows.Cast<DataRow>().Single()["LogDate"]);

            // bob's list by count starts with 订单, and amy's recent list starts with 角色.
            Assert.Equal(new[] { "订单", "角色" }, lm.GetLogByCount("bob").Concat(lm.GetRecentlyLogByCount("amy").Take(1)).Select(e => e.Name));
            Assert.Equal("角色", lm.GetRecentlyLogByDate("amy").First().Name);
            // Active users are counted once each: amy and bob.
            Assert.Equal(2, lm.GetActiveUser().Tables[0].Rows.Count);

            lm.DeleteLog("UserName='bob'");
            Assert.Empty(lm.GetLogByCount("bob"));
        }

        [Fact]
        public void IsOnlineWhenTheUserLoggedTheModuleSinceTheDate()
        {
            LogManager lm = new LogManager();
            lm.RegisterLog("amy", "2026-01-02 09:00:00", "登录", "登录", "", "");
            // IsOnline is true only when the user logged that module on or after the date. The
            // login was on the 2nd, so the 2nd gives true and the 3rd false.
            Assert.True(lm.IsOnline("登录", "amy", "2026-01-02"));
            Assert.False(lm.IsOnline("登录", "amy", "2026-01-03"));
            Assert.Single(lm.GetLogForOnline("登录", "2026-01-01", "2026-01-03").Tables[0].Rows.Cast<DataRow>());
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;

namespace Pelleren.Tests
{
    public class UserTests
    {
        private readonly UserManager um;

        public UserTests()
        {
            TestDatabase.Create();
            um = new UserManager();
        }

        [Fact]
        public void UserIsAddedCheckedUpdatedAndDeleted()
        {
            User u = new User { Name = "zhang", Password = "pw", RealName = "张三", ORG = "001", Mobile = "139", RoleIDs = new List<string> { "000001" } };
            Assert.Equal("", um.CheckAdd(u));
            Assert.True(um.Insert(u));
            Assert.NotEqual("", um.CheckAdd(new User { Name = "zhang" }));
            Assert.Equal("", um.CheckUpdate(u));
            Assert.Equal(u.ID, um.GetByMobile("139").ID);
            Assert.Equal(u.ID, um.GetAllByRole("000001").Single().ID);

            um.Update(new User { ID = u.ID, Name = "zhang", RealName = "张三丰", ORG = "002" });
            User got = um.GetByName("zhang");
            Assert.Equal("张三丰", got.RealName);
            Assert.Equal("pw", got.Password);
            Assert.Equal(u.ID, um.GetAll("002").Single().ID);
            Assert.Equal(u.ID, um.GetAllByRole("000001").Single().ID);
            um.BindWxUser(u.ID, "wx1");
            Assert.Equal(u.ID, um.GetByWeixinUserID("wx1").ID);

            User admin = um.GetManager();
            Assert.Equal(TestDatabase.AdminName, admin.Name);
            Assert.NotEqual("", um.CheckDelete(admin.ID));
            Assert.Equal("", um.CheckDelete(u.ID));
            Assert.Equal(2, um.GetUserQty());
            um.Delete(u.ID);
            Assert.Null(um.Get(u.ID));
            Assert.Empty(um.GetAllByRole("000001"));
        }

        [Fact]
        public void FailedLoginsCountUntilALoginSucceeds()
        {
            User admin = um.GetByName(TestDatabase.AdminName);
            um.UpdatePwdCount(admin.ID);
            um.UpdatePwdCount(admin.ID);
            Assert.Equal(2, um.Get(admin.ID).PwdCount);
            Assert.Empty(um.GetAllOnline());
            um.LoginSuccess(admin.ID);
            Assert.Equal(0, um.Get(admin.ID).PwdCount);
            Assert.NotNull(um.Get(admin.ID).LastLoginDate);
            Assert.Equal(admin.ID, um.GetAllOnline().Single().ID);
            um.UpdatePwdCount(admin.ID);
            um.ResetPassword(admin.ID, "new");
            Assert.Equal(0, um.Get(admin.ID).PwdCount);
            Assert.Equal("new", um.Get(admin.ID).Password);
        }
    }
}

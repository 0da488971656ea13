/*
 * Checks how RoleRightManager stores rights per role and merges them per user, and how
 * Login.InitContext loads them into the static Context. It also checks how data rights are tied to
 * business columns and how accreditation lends one user's roles to another. The constructor
 * creates a fresh database with a second role r2, a business entity e1, and user li holding roles
 * 000001 and r2; li's ID is read after the insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;

namespace Pelleren.Tests
{
    public class RoleRightTests
    {
        private readonly RoleRightManager rrm;
        private readonly User user = new User { Name = "li", ORG = "001", RoleIDs = new List<string> { "000001", "r2" } };

        public RoleRightTests()
        {
            TestDatabase.Create();
            rrm = new RoleRightManager();
            BizInstance bi = new BizInstance();
            bi.Execute("INSERT INTO Base_Role (ID, RoleName, RoleNo) VALUES ('r2', '销售', '002')");
            bi.Execute("INSERT INTO Base_BizEntity (ID, ParentID, Name, EntityClass) VALUES ('e1', '', '客户', 'BusinessEntity')");
            new UserManager().Insert(user);
        }

        [Fact]
        public void RightsOfTwoRolesMergeForTheUserAndTheLoginContext()
        {
            rrm.Insert(new RoleRight { RoleID = "000001", BizEntityID = "000002", AllowRead = true, RoleSecurity = true, UserSecurity = true });
            // Update reports false while no right exists for r2 on 000002, and true once that row
            // has been inserted.
            Assert.False(rrm.Update(new RoleRight { RoleID = "r2", BizEntityID = "000002" }));
            rrm.Insert(new RoleRight { RoleID = "r2", BizEntityID = "000002" });
            Assert.True(rrm.Update(new RoleRight { RoleID = "r2", BizEntityID = "000002", AllowRead = true, AllowEdit = true }));
            rrm.Insert(new RoleRight { RoleID = "r2", BizEntityID = "e1", AllowRead = true });
            // For system function 001, role 000001 gets read and r2 gets write.
            rrm.UpdateSysRight(new RoleSysRight { RoleID = "000001", SysFunctionID = "001", AllowRead = true });
            rrm.InsertSysRight(new RoleSysRight { RoleID = "r2", SysFunctionID = "001", AllowWrite = true });
            // Three data-right saves on the same business column: one with no flags for 000001,
            // then write and read for r2.
            rrm.SaveDataRight(new RoleDataRight { RoleID = "000001", BizColumnID = "000002001001" });
            rrm.SaveDataRight(new RoleDataRight { RoleID = "r2", BizColumnID = "000002001001", AllowWrite = true });
            rrm.SaveDataRight(new RoleDataRight { RoleID = "r2", BizColumnID = "000002001001", AllowRead = true });

            // The merged right grants read and edit because some role grants them. UserSecurity is
            // off because r2 does not set it, even though 000001 does.
            RoleRight r = rrm.GetUserRight(user.ID).Single(x => x.BizEntityID == "000002");
            Assert.True(r.AllowRead && r.AllowEdit && !r.AllowDelete && !r.UserSecurity);
            Assert.True(rrm.GetUserRight(user.ID).Single(x => x.BizEntityID == "e1").AllowRead);
            // The user holds one system right for every system function, and each allows both
            // reading and writing.
            Assert.Equal(rrm.GetAllSysFunction().Count, rrm.GetUserSysRight(user.ID).Count);
            Assert.True(rrm.GetUserSysRight(user.ID).All(x => x.AllowRead && x.AllowWrite));
            // Two data rights come back for the column: the first readable but not writable, the
            // second writable.
            RoleDataRight[] drs = rrm.GetUserDataRight(user.ID).ToArray();
            Assert.True(drs[0].AllowRead && !drs[0].AllowWrite && drs[1].AllowWrite);

            // InitContext fills the static Context for the user set here: roles, system parameters
            // with their 否 defaults, the organization name, and the same merged rights.
            Context.UserID = user.ID;
            Context.UserName = user.Name;
            Login.InitContext();
            Assert.Equal(new[] { "系统管理员", "销售" }, Context.RoleList.Select(x => x.RoleName));
            Assert.Equal("否", Context.SysPara["UpdateMustEqualsCreator"]);
            Assert.Equal("总部", Context.ORGName);
            Assert.Equal(new[] { "000002", "e1" }, Context.Right.Select(x => x.BizEntityID).OrderBy(x => x));
            Assert.True(Context.Right[0].AllowEdit && !Context.Right[0].RoleSecurity);
            Assert.True(Context.RoleDataRight[0].AllowRead && !Context.RoleDataRight[0].AllowWrite);
            // After r2's rights are deleted, the e1 entry is still returned, but without read
            // access.
            rrm.DeleteRoleRight("r2");
            Assert.False(rrm.GetUserRight(user.ID).Single(x => x.BizEntityID == "e1").AllowRead);
        }

        [Fact]
        public void ColumnRightsAreKeyedByTheBusinessColumn()
        {
            // 数据实体 000002001 的数据列与角色业务实体(000002)的业务列同号
            string dept = new DataEntityManager().Insert(new DataEntity { Name = "部门", Code = "T_Dept", EntityClass = EntityClasses.BusinessEntity }, "000002");
            BizEntity be = new BizEntity { Name = "部门", EntityClass = EntityClasses.BusinessEntity };
            new BizEntityManager().Insert(be, "");
            BizData bd = new BizDataManager().Insert(new BizData { BizEntityID = be.ID, DataEntityID = dept, IsPrimary = true });
            BizColumnManager bcm = new BizColumnManager();
            foreach (DataColumn dc in new DataColumnManager().GetAll(dept))
                bcm.Insert(new BizColumn { BizEntityID = be.ID, BizDataID = bd.ID, DataColumnID = dc.ID });
            // r2 gets a data right with no flags on business column 000002001002.
            rrm.SaveDataRight(new RoleDataRight { RoleID = "r2", BizColumnID = "000002001002" });
            User clerk = new User { Name = "zhao", RoleIDs = new List<string> { "r2" } };
            new UserManager().Insert(clerk);
            Context.UserID = clerk.ID;
            Login.InitContext();
            // The column manager needs the clerk's context to apply r2's data rights.
            bcm.SetContext(Context.Current);
            // The columns under 000002001 come back as only 000002001001. All of 部门's columns come
            // back even though its data columns carry the same numbers, so the right applies to
            // the business column alone.
            Assert.Equal(new[] { "000002001001" }, bcm.GetAllForRight("000002001").Select(c => c.ID));
            Assert.Equal(bcm.GetAll(bd.ID).Count, bcm.GetAllForRight(bd.ID).Count);
        }

        [Fact]
        public void AccreditationGivesTheRolesUntilCancelled()
        {
            User other = new User { Name = "wang" };
            new UserManager().Insert(other);
            // A start a minute in the past makes the accreditation active at once. wang receives
            // li's roles, each side lists the other, and li gains no roles from it.
            rrm.Insert(new RoleAccredit { UserID = user.ID, AccreditUserID = other.ID, StartDate = DateTime.Now.AddMinutes(-1) });
            Assert.Equal(new[] { "000001", "r2" }, rrm.GetUserRoleFromAccredit(other.ID).Select(x => x.RoleID));
            Assert.Equal(user.ID, rrm.GetAllFromUserAccredit(other.ID).Single().ID);
            Assert.Equal(other.ID, rrm.GetAllUserAccredit(user.ID).Single().ID);
            Assert.Empty(rrm.GetUserRoleFromAccredit(user.ID));

            // Cancelling as of now ends it: wang loses the roles and li no longer lists wang.
            rrm.CancelAccredit(rrm.GetAllRoleAccredit(user.ID).Single().ID, DateTime.Now.ToString());
            Assert.Empty(rrm.GetUserRoleFromAccredit(other.ID));
            Assert.Empty(rrm.GetAllUserAccredit(user.ID));
        }

        [Fact]
        public void AllRolesAreReadFromTheRolesBusinessEntity()
        {
            IList<Role> roles = rrm.GetAllRole();
            // Both the seeded role 001 and r2, inserted by the constructor, are returned.
            Assert.Equal(new[] { "001 系统管理员", "002 销售" }, roles.Select(r => r.RoleNo + " " + r.RoleName).OrderBy(x => x));
        }
    }
}

/*
 * Stores user accounts in Base_User, with role links in Base_UserRole and per-user custom settings
 * in the tables named in customTables. Insert and Update write the user row first and replace role
 * links only after that write succeeded. The Check methods return an empty string when the action
 * is allowed and a reason otherwise. Single-column reads and writes go through GetByColumn and
 * SetColumn. The context set by SetContext is read only to stop deletion of the current user.
 */
using System;
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 用户账号: 资料、角色、密码、登录记录、记事本与微信绑定. 密码按调用者给出的值保存.
    /// </summary>
    public class UserManager : IUserManager
    {
        private const string selectSql = "SELECT * FROM Base_User ";
        /// <summary>
        /// 各用户的自定义布局与设置所在的表(每行有 UserID 列), 由 CopyCustom 复制
        /// </summary>
        private static readonly string[] customTables = { "Base_BizColumnCustom", "Base_PersonalFilter", "Base_UserMessageSet" };
        private CurrentContext context = new CurrentContext();

        public void SetContext(CurrentContext Context)
        {
            context = Context;
        }
        public bool Insert(User user)
        {
            // An empty ID is replaced before insert, so the user object carries the stored ID back
            // to the caller and to SaveRoles.
            if (string.IsNullOrEmpty(user.ID))
                user.ID = NewID();
            bool ok = SqlCommon.Insert("Base_User", user) > 0;
            if (ok)
                SaveRoles(user);
            return ok;
        }
        /// <summary>
        /// 更新资料(不含密码、登录记录与微信绑定), RoleIDs 不为 null 时替换角色.
        /// </summary>
        public bool Update(User user)
        {
            // A zero row count, as for an unknown ID, returns false and leaves roles alone.
            bool ok = SqlCommon.Execute("UPDATE Base_User SET Name=@p1, RealName=@p2, ORG=@p3, Mobile=@p4, Email=@p5, IsManager=@p6 WHERE ID=@p0",
                user.ID, user.Name, user.RealName, user.ORG, user.Mobile, user.Email, user.IsManager) > 0;
            if (ok)
                SaveRoles(user);
            return ok;
        }
        private static void SaveRoles(User user)
        {
            // Null RoleIDs leaves roles unchanged, while an empty list clears every role of the
            // user.
            if (user.RoleIDs == null)
                return;
            // The delete and one insert per role run in one transaction, each statement paired by
            // index with its parameter array. For example, two roles give three statements and
            // three arrays.
            List<string> sqls = new List<string> { "DELETE FROM Base_UserRole WHERE UserID=@p0" };
            List<object> paras = new List<object> { new object[] { user.ID } };
            foreach (string roleID in user.RoleIDs)
            {
                sqls.Add("INSERT INTO Base_UserRole (UserID, RoleID) VALUES (@p0, @p1)");
                paras.Add(new object[] { user.ID, roleID });
            }
            SqlCommon.ExecuteInTransaction(sqls, paras);
        }
        public bool Delete(string id)
        {
            object[] paras = { id };
            // Removes role links, then role accreditations where the user is on either side, then
            // the user row, all in one transaction. Returns true whatever the row counts.
            SqlCommon.ExecuteInTransaction(new[] { "DELETE FROM Base_UserRole WHERE UserID=@p0",
                "DELETE FROM Base_RoleAccredit WHERE UserID=@p0 OR AccreditUserID=@p0", "DELETE FROM Base_User WHERE ID=@p0" }, new[] { paras, paras, paras });
            return true;
        }
        public string GetLastPCIP(string userID)
        {
            return Convert.ToString(SqlCommon.ExecuteScalar("SELECT LastPCIP FROM Base_User WHERE ID=@p0", userID));
        }
        public void SaveLastPCIP(string userID, string ip)
        {
            SetColumn(userID, "LastPCIP", ip);
        }
        public IList<User> GetAll()
        {
            return SqlCommon.GetList<User>(selectSql + "ORDER BY ID");
        }
        public IList<User> GetAllByRole(string roleID)
        {
            return SqlCommon.GetList<User>(selectSql + "WHERE ID IN (SELECT UserID FROM Base_UserRole WHERE RoleID=@p0) ORDER BY Name", roleID);
        }
        public IList<User> GetAllOrderName()
        {
            return SqlCommon.GetList<User>(selectSql + "ORDER BY Name");
        }
        public IList<User> GetAll(string org)
        {
            return SqlCommon.GetList<User>(selectSql + "WHERE ORG=@p0 ORDER BY Name", org);
        }
        public IList<User> GetByCondition(string condition)
        {
            // A null or empty condition returns all users ordered by ID. Otherwise the text is
            // used as the WHERE clause as given, with no ordering.
            return string.IsNullOrEmpty(condition) ? GetAll() : SqlCommon.GetList<User>(selectSql + "WHERE " + condition);
        }
        public User Get(string id)
        {
            return GetByColumn("ID", id);
        }
        public User GetByName(string name)
        {
            return GetByColumn("Name", name);
        }
        public User GetByMobile(string mobile)
        {
            return GetByColumn("Mobile", mobile);
        }
        public User GetByEmail(string email)
        {
            return GetByColumn("Email", email);
        }
        public User GetByWeixinUserID(string weixinUserID)
        {
            return GetByColumn("WeixinUserID", weixinUserID);
        }
        private static User GetByColumn(string column, string value)
        {
            return SqlCommon.GetOne<User>(selectSql + "WHERE " + column + "=@p0", value);
        }
        /// <summary>
        /// 允许时返回 "", 否则返回原因.
        /// </summary>
        public string CheckAdd(User user)
        {
            return CheckName(user, "");
        }
        public string CheckUpdate(User user)
        {
            return CheckName(user, user.ID);
        }
        private static string CheckName(User user, string id)
        {
            if (string.IsNullOrEmpty(user.Name))
                return "用户名不能为空";
            // ID<>@p1 excludes the user being updated. On add the id is the empty string, so every
            // existing user with that name counts.
            return Exists("Name=@p0 AND ID<>@p1", user.Name, id) ? "用户名[" + user.Name + "]已存在" : "";
        }
        public string CheckDelete(string id)
        {
            if (IsManager(id))
                return "不能删除系统管理员";
            // The manager check runs first, so deleting a manager who is also the current user
            // reports the manager reason.
            return id == context.UserID ? "不能删除当前登录的用户" : "";
        }
        public string NewID()
        {
            return SqlCommon.NewID();
        }
        /// <summary>
        /// 今天登录过的用户.
        /// </summary>
        public IList<User> GetAllOnline()
        {
            // DateTime.Today is midnight at the start of the current day, so anyone whose
            // LastLoginDate falls since then is listed.
            return SqlCommon.GetList<User>(selectSql + "WHERE LastLoginDate>=@p0 ORDER BY Name", DateTime.Today);
        }
        public bool IsManager(string userID)
        {
            return Exists("ID=@p0 AND IsManager=1", userID);
        }
        private static bool Exists(string where, params object[] paras)
        {
            return SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_User WHERE " + where, paras) > 0;
        }
        public bool UpdatePassword(string id, string password)
        {
            // Leaves PwdCount as it is; ResetPassword also zeros it.
            return SetColumn(id, "Password", password);
        }
        /// <summary>
        /// 重设密码并清除登录失败次数.
        /// </summary>
        public bool ResetPassword(string id, string password)
        {
            return SqlCommon.Execute("UPDATE Base_User SET Password=@p1, PwdCount=0 WHERE ID=@p0", id, password) > 0;
        }
        public User GetManager()
        {
            return SqlCommon.GetOne<User>(selectSql + "WHERE IsManager=1 ORDER BY Name");
        }
        public string GetNoteBook(string userID)
        {
            return Convert.ToString(SqlCommon.ExecuteScalar("SELECT NoteBook FROM Base_User WHERE ID=@p0", userID));
        }
        public void UpdateNoteBook(string userID, string notebook)
        {
            SetColumn(userID, "NoteBook", notebook);
        }
        public int GetUserQty()
        {
            // Counts every row in Base_User, managers included.
            return SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_User");
        }
        /// <summary>
        /// 以 fromUserID 的自定义布局与设置替换 toUserID 的(有 ID 列的表每行取新ID).
        /// </summary>
        public void CopyCustom(string fromUserID, string toUserID)
        {
            foreach (string table in customTables)
            {
                // The INSERT pairs columns[i] with position i of ItemArray from SELECT *, so this
                // list must be in the table's column order.
                List<string> columns = SqlCommon.GetTableColumns(table);
                // Target rows are deleted before copying, so the target ends up with exactly the
                // source's rows. Copying a user onto itself deletes its rows first and then finds
                // none to copy.
                SqlCommon.Execute("DELETE FROM " + table + " WHERE UserID=@p0", toUserID);
                foreach (System.Data.DataRow dr in SqlCommon.GetTable("SELECT * FROM " + table + " WHERE UserID=@p0", fromUserID).Rows)
                {
                    object[] values = dr.ItemArray;
                    string[] parameterNames = new string[columns.Count];
                    for (int i = 0; i < columns.Count; i++)
                    {
                        parameterNames[i] = "@p" + i;
                        // UserID is rewritten to the target, and an ID column, where the table has
                        // one, gets a fresh value so copied rows get keys of their own.
                        if (columns[i] == "UserID")
                            values[i] = toUserID;
                        if (columns[i] == "ID")
                            values[i] = SqlCommon.NewID();
                    }
                    SqlCommon.Execute("INSERT INTO " + table + " (" + string.Join(",", columns.ToArray()) + ") VALUES (" +
                        string.Join(",", parameterNames) + ")", values);
                }
            }
        }
        public void UpdatePwdCount(string userID)
        {
            // The increment happens in the UPDATE itself rather than as a read followed by a
            // write.
            SqlCommon.Execute("UPDATE Base_User SET PwdCount=PwdCount+1 WHERE ID=@p0", userID);
        }
        public void LoginSuccess(string userID)
        {
            // A successful login clears the failure count and stamps the time that GetAllOnline
            // compares against.
            SqlCommon.Execute("UPDATE Base_User SET PwdCount=0, LastLoginDate=@p1 WHERE ID=@p0", userID, DateTime.Now);
        }
        public void BindWxUser(string userID, string weixinUserID)
        {
            SetColumn(userID, "WeixinUserID", weixinUserID);
        }
        public void UnBindWxUser(string userID)
        {
            // Writing NULL means GetByWeixinUserID and the WeCom sender no longer find this user
            // by that ID.
            SetColumn(userID, "WeixinUserID", null);
        }
        private static bool SetColumn(string id, string column, object value)
        {
            // Returns whether any row was updated, so an unknown id gives false.
            return SqlCommon.Execute("UPDATE Base_User SET " + column + "=@p1 WHERE ID=@p0", id, value) > 0;
        }
    }
}

/*
 * Reads and writes role permissions and user accreditations through SqlCommon, binding arguments
 * as the positional parameters @p0, @p1 and so on. The role, system and data permission lists LEFT
 * JOIN the full catalog table to the role's stored rows, so every catalog entry appears even when
 * the role has no stored row. SqlCommon.ToList then maps those rows to entities. The accreditation
 * queries add the shared validity clause and pass DateTime.Now as @p1. Rights are updated by a
 * private helper keyed on RoleID plus a per-table key column, and data rights are saved by trying
 * an update first and inserting when it fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 角色、业务实体权限、系统权限、数据权限与委托.
    /// 角色的权限列表按业务实体(系统功能、业务列)逐行列出, 各角色的列表长度与顺序相同.
    /// </summary>
    public class RoleRightManager : IRoleRightManager
    {
        /// <summary>
        /// Callers append a WHERE on ur.UserID. DISTINCT collapses a role that the joins reach
        /// through several rows, for example through several effective accreditations.
        /// </summary>
        private const string roleSql = "SELECT DISTINCT r.ID AS RoleID, r.RoleName, r.RoleNo FROM Base_Role r JOIN Base_UserRole ur ON ur.RoleID=r.ID ";
        private const string rightSql = "SELECT e.ID AS BizEntityID, e.Name AS BizEntityName, @p0 AS RoleID, AllowAdd, AllowEdit, AllowDelete, " +
            "AllowRead, AllowOutput, OutputToExcel, ImportFromExcel, UpdateFromExcel, AllowApprove, UiDesign, OrgSecurity, RoleSecurity, UserSecurity " +
            "FROM Base_BizEntity e LEFT JOIN Base_RoleRight r ON r.BizEntityID=e.ID AND r.RoleID=@p0 ";
        /// <summary>
        /// 委托生效: 已开始且未结束(@p1 为现在)
        /// </summary>
        private const string accreditSql = " AND a.StartDate<=@p1 AND (a.EndDate IS NULL OR a.EndDate>@p1)";

        /// <summary>
        /// Removes every entity right of the role; deleting zero rows is not treated as an error.
        /// </summary>
        public void DeleteRoleRight(string roleID)
        {
            SqlCommon.Execute("DELETE FROM Base_RoleRight WHERE RoleID=@p0", roleID);
        }
        public IList<RoleRight> GetAll(string roleID)
        {
            // Tables[0] always exists, because Query adds an empty table when no result set is
            // returned.
            return SqlCommon.ToList<RoleRight>(GetRoleRight(roleID).Tables[0]);
        }
        public Role GetRole(string roleID)
        {
            return SqlCommon.GetOne<Role>("SELECT ID AS RoleID, RoleName, RoleNo FROM Base_Role WHERE ID=@p0", roleID);
        }
        public DataSet GetRoleRight(string roleID)
        {
            return SqlCommon.Query(rightSql + "ORDER BY e.ID", roleID);
        }
        public DataSet GetRoleRight(string roleID, string bizEntityID)
        {
            // Gives the same row shape as the full list but only for one entity: roleID is bound
            // as @p0 and bizEntityID as @p1.
            return SqlCommon.Query(rightSql + "WHERE e.ID=@p1", roleID, bizEntityID);
        }
        public bool Insert(RoleRight roleRight)
        {
            // The inserted columns are the table's columns that have a matching RoleRight
            // property.
            return SqlCommon.Insert("Base_RoleRight", roleRight) > 0;
        }
        public bool Update(RoleRight roleRight)
        {
            // Returns false when no row matches this RoleID and BizEntityID, so a first save has
            // to go through Insert.
            return Update("Base_RoleRight", roleRight, "BizEntityID");
        }
        public bool InsertSysRight(RoleSysRight roleSysRight)
        {
            return SqlCommon.Insert("Base_RoleSysRight", roleSysRight) > 0;
        }
        public bool UpdateSysRight(RoleSysRight roleSysRight)
        {
            return Update("Base_RoleSysRight", roleSysRight, "SysFunctionID");
        }
        public IList<RoleSysRight> GetAllSysRight(string roleID)
        {
            return SqlCommon.ToList<RoleSysRight>(GetSysRight(roleID).Tables[0]);
        }
        public DataSet GetSysRight(string roleID)
        {
            return SqlCommon.Query("SELECT f.ID AS SysFunctionID, f.Name AS SysFunctionName, @p0 AS RoleID, AllowRead, AllowWrite " +
                "FROM Base_SysFunction f LEFT JOIN Base_RoleSysRight r ON r.SysFunctionID=f.ID AND r.RoleID=@p0 ORDER BY f.ID", roleID);
        }
        /// <summary>
        /// 每个业务列一行; 角色未设置的列可读可写.
        /// </summary>
        public DataSet GetDataRight(string roleID)
        {
            // A column with no stored row for the role yields AllowRead=1 and AllowWrite=1. Stored
            // rows with NULL flags are also read as 1.
            return SqlCommon.Query("SELECT c.ID AS BizColumnID, @p0 AS RoleID, COALESCE(r.AllowRead, 1) AS AllowRead, " +
                "COALESCE(r.AllowWrite, 1) AS AllowWrite FROM Base_BizColumn c " +
                "LEFT JOIN Base_RoleDataRight r ON r.BizColumnID=c.ID AND r.RoleID=@p0 ORDER BY c.ID", roleID);
        }
        /// <summary>
        /// 该用户委托给的用户(委托生效中).
        /// </summary>
        public List<User> GetAllUserAccredit(string userID)
        {
            // Matches UserID to the given user and returns the users referenced by AccreditUserID.
            return GetAccreditUsers("AccreditUserID", "UserID", userID);
        }
        /// <summary>
        /// 委托给该用户的用户(委托生效中).
        /// </summary>
        public List<User> GetAllFromUserAccredit(string userID)
        {
            // Swaps the columns of GetAllUserAccredit: matches AccreditUserID and returns the
            // users referenced by UserID.
            return GetAccreditUsers("UserID", "AccreditUserID", userID);
        }
        private static List<User> GetAccreditUsers(string userColumn, string byColumn, string userID)
        {
            // The column names are concatenated into the SQL and come only from the literals of
            // the two callers above. DISTINCT keeps each user once when the same pair has several
            // effective accreditations.
            return SqlCommon.GetList<User>("SELECT DISTINCT u.* FROM Base_User u JOIN Base_RoleAccredit a ON a." + userColumn + "=u.ID " +
                "WHERE a." + byColumn + "=@p0" + accreditSql, userID, DateTime.Now);
        }
        public IList<SysFunction> GetAllSysFunction()
        {
            return SqlCommon.GetList<SysFunction>("SELECT ID, Name FROM Base_SysFunction ORDER BY ID");
        }
        public List<Role> GetUserRole(string userID)
        {
            return SqlCommon.GetList<Role>(roleSql + "WHERE ur.UserID=@p0 ORDER BY r.RoleNo", userID);
        }
        public bool Insert(RoleAccredit roleAccredit)
        {
            // A caller-supplied ID is kept. An empty one is replaced by a GUID string on the
            // passed object, so the caller can read the new ID afterwards.
            if (string.IsNullOrEmpty(roleAccredit.ID))
                roleAccredit.ID = SqlCommon.NewID();
            return SqlCommon.Insert("Base_RoleAccredit", roleAccredit) > 0;
        }
        public bool CancelAccredit(string id, string endDate)
        {
            // Cancelling shortens the accreditation instead of deleting it: an EndDate at or
            // before the current time fails accreditSql. An unparsable endDate throws
            // FormatException, and the method returns false when no row has this id.
            return SqlCommon.Execute("UPDATE Base_RoleAccredit SET EndDate=@p1 WHERE ID=@p0", id, Convert.ToDateTime(endDate)) > 0;
        }
        /// <summary>
        /// 该用户所做的委托.
        /// </summary>
        public IList<RoleAccredit> GetAllRoleAccredit(string userID)
        {
            return SqlCommon.GetList<RoleAccredit>("SELECT * FROM Base_RoleAccredit WHERE UserID=@p0 ORDER BY StartDate DESC", userID);
        }
        /// <summary>
        /// 委托给该用户的角色(委托生效中).
        /// </summary>
        public List<Role> GetUserRoleFromAccredit(string userID)
        {
            // The joins go from a role to its holder in Base_UserRole, then to accreditations
            // where that holder is a.UserID. This yields the roles held by users who delegated to
            // userID and whose accreditation is effective now.
            return SqlCommon.GetList<Role>(roleSql + "JOIN Base_RoleAccredit a ON a.UserID=ur.UserID WHERE a.AccreditUserID=@p0" + accreditSql +
                " ORDER BY r.RoleNo", userID, DateTime.Now);
        }
        public IList<RoleDataRight> GetAllDataRight(string roleID)
        {
            return SqlCommon.ToList<RoleDataRight>(GetDataRight(roleID).Tables[0]);
        }
        public bool SaveDataRight(RoleDataRight roleDataRight)
        {
            // When no row matches RoleID and BizColumnID, the update returns false and the || runs
            // the insert. So the first save of a column inserts and later saves update.
            return Update("Base_RoleDataRight", roleDataRight, "BizColumnID") || SqlCommon.Insert("Base_RoleDataRight", roleDataRight) > 0;
        }
        public bool DeleteDataRight(string roleID)
        {
            // Returns true no matter how many rows were deleted.
            SqlCommon.Execute("DELETE FROM Base_RoleDataRight WHERE RoleID=@p0", roleID);
            return true;
        }

        /// <summary>
        /// 以 RoleID 与 key 两列为键更新一行, 其余列取实体的同名属性; 无此行时返回 false.
        /// </summary>
        private static bool Update(string table, object entity, string key)
        {
            // Every column of the table except RoleID and key must have a public property of
            // exactly the same name. The property is looked up case-sensitively, so an unmatched
            // column makes GetProperty return null and the call throws.
            List<string> sets = new List<string>();
            List<object> paras = new List<object>();
            foreach (string column in SqlCommon.GetTableColumns(table))
            {
                if (column == "RoleID" || column == key)
                    continue;
                // The parameter number is taken from paras.Count before the value is added, so the
                // names and values stay aligned.
                sets.Add(column + "=@p" + paras.Count);
                paras.Add(entity.GetType().GetProperty(column).GetValue(entity, null));
            }
            // RoleID and the key are added last, which makes their indices Count-2 and Count-1.
            // For example, columns RoleID, SysFunctionID, AllowRead, AllowWrite with key
            // SysFunctionID give "AllowRead=@p0,AllowWrite=@p1 WHERE RoleID=@p2 AND
            // SysFunctionID=@p3".
            paras.Add(entity.GetType().GetProperty("RoleID").GetValue(entity, null));
            paras.Add(entity.GetType().GetProperty(key).GetValue(entity, null));
            return SqlCommon.Execute("UPDATE " + table + " SET " + string.Join(",", sets.ToArray()) +
                " WHERE RoleID=@p" + (paras.Count - 2) + " AND " + key + "=@p" + (paras.Count - 1), paras.ToArray()) > 0;
        }
    }
}

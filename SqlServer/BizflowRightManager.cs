/*
 * Stores who may use a bizflow in Base_BizflowRight and answers owner and viewer checks for the
 * user in Context. IsOwner and IsViewer both ask Level, which takes the highest RightLevel granted
 * to that user directly or through any of the user's roles. For example, a viewer grant through a
 * role plus a direct owner grant yields 2.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 授予用户或角色, 级别 2 所有者, 1 查看者; 当前用户取自 Context (此类没有 SetContext)
    /// </summary>
    public class BizflowRightManager : IBizflowRightManager
    {
        public IList<BizflowRight> GetAll(string BizflowID)
        {
            return SqlCommon.GetList<BizflowRight>("SELECT * FROM Base_BizflowRight WHERE BizflowID=@p0", BizflowID);
        }
        public bool Insert(BizflowRight wr)
        {
            // An ID the caller already set is kept; only a null or empty ID is replaced by a new
            // one.
            if (string.IsNullOrEmpty(wr.ID)) wr.ID = SqlCommon.NewID();
            return SqlCommon.Insert("Base_BizflowRight", wr) > 0;
        }
        public bool IsOwner(string id)
        {
            return Level(id) == 2;
        }
        public bool IsViewer(string id)
        {
            // Owners pass this check too, because the test is at least 1 rather than equal to 1.
            return Level(id) >= 1;
        }
        /// <summary>
        /// 当前用户(本人或其角色)的最高权限级别, 没有时为 0
        /// </summary>
        private int Level(string id)
        {
            // COALESCE turns "no matching row" into 0 instead of NULL, so both checks fail for a
            // user with no grant.
            return SqlCommon.ExecuteInt("SELECT COALESCE(MAX(RightLevel), 0) FROM Base_BizflowRight WHERE BizflowID=@p0 AND (UserID=@p1 OR RoleID IN " +
                "(SELECT RoleID FROM Base_UserRole WHERE UserID=@p1))", id, Context.UserID);
        }
    }
}

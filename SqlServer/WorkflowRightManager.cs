/*
 * Reads and adds rights that give a user or a role a level on a workflow. Level takes the highest
 * level among rights that match the context user, directly or through any of the user's roles, and
 * returns 0 when none matches. IsOwner and IsViewer compare that level with 2 and 1.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 工作流的权限: 授予用户或角色, 级别 2 为所有者, 1 为查看者.
    /// </summary>
    public class WorkflowRightManager : IWorkflowRightManager
    {
        private CurrentContext context;
        public void SetContext(CurrentContext Context)
        {
            context = Context;
        }
        public IList<WorkflowRight> GetAll(string workflowID)
        {
            return SqlCommon.GetList<WorkflowRight>("SELECT * FROM Base_WorkflowRight WHERE WorkflowID=@p0", workflowID);
        }
        public bool Insert(WorkflowRight wr)
        {
            // A new ID is generated only when the caller left it blank.
            if (string.IsNullOrEmpty(wr.ID)) wr.ID = SqlCommon.NewID();
            return SqlCommon.Insert("Base_WorkflowRight", wr) > 0;
        }
        public bool IsOwner(string id)
        {
            return Level(id) == 2;
        }
        public bool IsViewer(string id)
        {
            return Level(id) >= 1;
        }
        internal int Level(string id)
        {
            // COALESCE turns the empty MAX into 0. Example: a direct right of 1 and a right of 2
            // through a role give 2.
            return SqlCommon.ExecuteInt("SELECT COALESCE(MAX(RightLevel), 0) FROM Base_WorkflowRight WHERE WorkflowID=@p0 AND (UserID=@p1 OR RoleID IN " +
                "(SELECT RoleID FROM Base_UserRole WHERE UserID=@p1))", id, context.UserID);
        }
    }
}

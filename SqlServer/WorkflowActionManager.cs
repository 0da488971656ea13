/*
 * Maintains workflow actions in Base_WorkflowAction, each belonging to a workflow and ordered by
 * OrderNo. CheckAdd keeps names unique within a workflow, which lets actions be found by workflow
 * and name as well as by ID. Next follows an explicit NextAction name, or else the next action by
 * order. The Check methods return an empty string when allowed and a reason otherwise.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    public class WorkflowActionManager : IWorkflowActionManager
    {
        public bool Insert(WorkflowAction workflowAction)
        {
            // An empty ID gets a new one, written back to the object.
            if (string.IsNullOrEmpty(workflowAction.ID)) workflowAction.ID = SqlCommon.NewID();
            return SqlCommon.Insert("Base_WorkflowAction", workflowAction) > 0;
        }
        public bool Update(WorkflowAction workflowAction)
        {
            return SqlCommon.Update("Base_WorkflowAction", workflowAction, "ID");
        }
        public bool Delete(string id)
        {
            return SqlCommon.Execute("DELETE FROM Base_WorkflowAction WHERE ID=@p0", id) > 0;
        }
        public IList<WorkflowAction> GetAll(string workflowID)
        {
            return SqlCommon.GetList<WorkflowAction>("SELECT * FROM Base_WorkflowAction WHERE WorkflowID=@p0 ORDER BY OrderNo", workflowID);
        }
        public WorkflowAction Get(string id)
        {
            return SqlCommon.GetOne<WorkflowAction>("SELECT * FROM Base_WorkflowAction WHERE ID=@p0", id);
        }
        public WorkflowAction Get(string workflowID, string actionName)
        {
            return SqlCommon.GetOne<WorkflowAction>("SELECT * FROM Base_WorkflowAction WHERE WorkflowID=@p0 AND Name=@p1", workflowID, actionName);
        }
        internal WorkflowAction Next(WorkflowAction action)
        {
            // A named NextAction takes precedence over OrderNo. For example, an action with
            // OrderNo 2 and no NextAction leads to the action with the smallest OrderNo above 2,
            // or to none past the last.
            if (!string.IsNullOrEmpty(action.NextAction)) return Get(action.WorkflowID, action.NextAction);
            return SqlCommon.GetOne<WorkflowAction>("SELECT * FROM Base_WorkflowAction WHERE WorkflowID=@p0 AND OrderNo>@p1 ORDER BY OrderNo",
                action.WorkflowID, action.OrderNo);
        }
        public string CheckAdd(WorkflowAction workflowAction)
        {
            if (string.IsNullOrEmpty(workflowAction.Name)) return "活动名称不能为空";
            return Get(workflowAction.WorkflowID, workflowAction.Name) != null ? "活动名称已存在" : "";
        }
        public string CheckUpdate(WorkflowAction workflowAction, string originalName)
        {
            // An unchanged name skips the duplicate check, which would otherwise find the action
            // itself.
            return workflowAction.Name == originalName ? "" : CheckAdd(workflowAction);
        }
        public string CheckDelete(string id)
        {
            // Detail rows with no ProcessDate are pending, and any pending row blocks deletion.
            return SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_WorkflowInstanceDetail WHERE ActionID=@p0 AND ProcessDate IS NULL", id) > 0
                ? "该活动有待处理的实例, 不能删除" : "";
        }
        public bool Delete(string workflowID, string actionName)
        {
            WorkflowAction a = Get(workflowID, actionName);
            // Returns false when no action has that name, without calling Delete.
            return a != null && Delete(a.ID);
        }
        public string CheckDelete(string workflowID, string actionName)
        {
            WorkflowAction a = Get(workflowID, actionName);
            return a == null ? "活动不存在" : CheckDelete(a.ID);
        }
    }
}

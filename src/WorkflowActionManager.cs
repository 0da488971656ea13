/*
 * Forwards workflow-action operations to an IWorkflowActionManager created by BusinessFactory:
 * insert, update, delete and lookup, each by ID or by workflow ID plus action name. It also
 * forwards the matching add, update and delete checks. This class has no SetContext, and nothing
 * here calls a check before its write.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;
using Pelleren.SqlServer;
using Pelleren.Common;

namespace Pelleren.Business
{
    /// <summary>
    /// 流程动作管理
    /// </summary>
    public class WorkflowActionManager
    {
        private IWorkflowActionManager wa = BusinessFactory.CreateWorkflowActionManager();


        public bool Insert(WorkflowAction workflowAction)
        {
            return wa.Insert(workflowAction);
        }

        public bool Update(WorkflowAction workflowAction)
        {
            return wa.Update(workflowAction);

        }

        public bool Delete(string id)
        {
            return wa.Delete(id);
        }

        public IList<WorkflowAction> GetAll(string workflowID)
        {
            return wa.GetAll(workflowID);

        }

        public WorkflowAction Get(string id)
        {
            return wa.Get(id);
        }

        public WorkflowAction Get(string workflowID, string actionName)
        {
            return wa.Get(workflowID, actionName);
        }

        public string CheckAdd(WorkflowAction workflowAction)
        {
            return wa.CheckAdd(workflowAction);
        }

        /// <summary>
        /// originalName is passed alongside the edited action, so the delegate sees both the old
        /// name and the new one.
        /// </summary>
        public string CheckUpdate(WorkflowAction workflowAction, string originalName)
        {
            return wa.CheckUpdate(workflowAction, originalName);
        }

        public string CheckDelete(string id)
        {
            return wa.CheckDelete(id);
        }

        public bool Delete(string workflowID, string actionName)
        {
            return wa.Delete(workflowID, actionName);
        }

        public string CheckDelete(string workflowID, string actionName)
        {
            return wa.CheckDelete(workflowID, actionName);
        }
    }
}

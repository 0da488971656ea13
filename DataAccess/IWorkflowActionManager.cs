/*
 * Declares storage for workflow actions, addressed by id or by workflowID and action name.
 * CheckUpdate takes originalName alongside the edited action, so the check can see both the old
 * and the new name.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface IWorkflowActionManager
    {
        bool Insert(WorkflowAction workflowAction);
        bool Update(WorkflowAction workflowAction);
        bool Delete(string id);
        IList<WorkflowAction> GetAll(string workflowID);
        WorkflowAction Get(string id);
        WorkflowAction Get(string workflowID, string actionName);
        string CheckAdd(WorkflowAction workflowAction);
        string CheckUpdate(WorkflowAction workflowAction, string originalName);
        string CheckDelete(string id);
        bool Delete(string workflowID, string actionName);
        string CheckDelete(string workflowID, string actionName);
    }
}

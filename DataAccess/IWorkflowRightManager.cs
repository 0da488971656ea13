/*
 * Contract for workflow rights: set a context, list a workflow's rights, insert one, and check
 * owner or viewer by ID.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface IWorkflowRightManager
    {
        void SetContext(CurrentContext Context);
        IList<WorkflowRight> GetAll(string workflowID);
        bool Insert(WorkflowRight wr);
        bool IsOwner(string id);
        bool IsViewer(string id);
    }
}

/*
 * Business-layer facade for per-workflow rights. It lists and inserts right entries and answers
 * IsOwner and IsViewer as bools, forwarding every call to a delegate from BusinessFactory.
 * SetContext hands that same delegate the caller's context.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
    public class WorkflowRightManager
    {
        /// <summary>
        /// One delegate per instance, created by the field initializer.
        /// </summary>
        private IWorkflowRightManager wf = BusinessFactory.CreateWorkflowRightManager();
        /// <summary>
        /// Passes the context to this instance's delegate only; nothing is stored here.
        /// </summary>
        public void SetContext(CurrentContext Context)
        {
            this.wf.SetContext(Context);
        }
        public IList<WorkflowRight> GetAll(string workflowID)
        {
            return wf.GetAll(workflowID);
        }

        public bool Insert(WorkflowRight wr)
        {
            return wf.Insert(wr);
        }
        /// <summary>
        /// 当前用户是否是指定工作流的所有者
        /// </summary>
        /// <param name="id">工作流ID</param>
        /// <returns></returns>
        public bool IsOwner(string id)
        {
            return wf.IsOwner(id);
        }

        /// <summary>
        /// 当前用户是否是指定工作流的查看者
        /// </summary>
        /// <param name="id">工作流ID</param>
        /// <returns></returns>
        public bool IsViewer(string id)
        {
            return wf.IsViewer(id);
        }
    }
}

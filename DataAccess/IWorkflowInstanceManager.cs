/*
 * Declares the running side of a workflow for business rows addressed by bizEntityID and keyValue.
 * It covers committing a row with a workflow file name, reading state as an int, reading instances
 * and details, processing and undoing actions, and suspending, aborting, pulling and returning
 * instances. It also handles hurry notices, messages and statistics. A CurrentContext is supplied
 * through SetContext. Unlike the bizflow contract, states here are plain ints and CommitRow
 * returns a string. The paged members take bizEntityID, condition, orderby, pageSize and
 * currentPage and return totalRecord and realRecord through out parameters.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IWorkflowInstanceManager
    {
        void SetContext(CurrentContext Context);
        bool BizIsUseWorkflow(string bizEntityID);
        int WorkflowRightLevel(string bizEntityID);
        bool WorkflowHasInstance(string workflowid);
        int GetWorkflowState(string bizEntityID, string keyValue);
        DataSet GetWorkflowStates(string bizEntityID, string keyValues);
        /// <summary>
        /// Same key pair as the overload above, and it also returns processBySelf through an out
        /// parameter.
        /// </summary>
        int GetWorkflowState(string bizEntityID, string keyValue, out bool processBySelf);
        WorkflowInstance GetWorkflowInstance(string bizEntityID, string keyValue);
        WorkflowInstance GetWorkflowInstance(string id);
        /// <summary>
        /// Returns a list for one bizEntityID/keyValue pair, whereas GetWorkflowInstance returns a
        /// single instance for the same pair.
        /// </summary>
        List<WorkflowInstance> GetWorkflowInstances(string bizEntityID, string keyValue);
        IList<ProcessingWorkflow> GetAllProcessingWorkflow(string condition);
        IList<ProcessingWorkflow> GetAllProcessingWorkflowByUser(string userid);
        IList<ProcessingWorkflow> GetAllProcessingWorkflow(int count);
        ProcessingWorkflow GetProcessingWorkflow(string id);
        void CheckProcessingWorkflow();
        bool RowHasCommitted(string bizEntityID, string keyValue);
        string CommitRow(string bizEntityID, string keyValue, string workflowFileName);
        /// <summary>
        /// Takes the processing entry, the action state and a result string and reports only a
        /// bool; unlike the bizflow contract, there is no returnToAction form.
        /// </summary>
        bool ProcessAction(ProcessingWorkflow processingWorkflow, WorkflowActionState workflowActionState, string result);
        bool SuspendWorkflow(string workflowInstanceID);
        bool UnSuspendWorkflow(string workflowInstanceID);
        IList<ProcessingWorkflow> GetAllProcessedWorkflow();
        WorkflowInstanceDetail GetWorkflowInstanceDetail(string id);
        bool UnProcessAction(ProcessingWorkflow processingWorkflow);
        void SendHurryInfo(WorkflowHurryInfo workflowHurryInfo);
        List<WorkflowHurryInfo> GetHurryInfo(string workFlowInstanceID);
        DataSet GetProccessing(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        DataSet GetProccessed(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        DataSet GetProcessingDoc(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        DataSet GetProcessedDoc(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        DataSet GetRefusedDoc(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        DataSet GetWorkflowStatistics(string condition);
        DataSet GetActionStatistics(string bizflowName);
        DataSet GetWorkflowInstance(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord);
        bool InsertWorkflowMessage(string workflowInstanceID, string content, string userid);
        bool DeleteWorkflowMessage(string id);
        DataSet GetWorkflowMessage(string workflowInstanceID);
        string GetWorkflowResult(string bizEntityID, string keyValue);
        void AbortInstance(string bizEntityID, string keyValue);
        void PullInstance(string bizEntityID, string keyValue);
        string GetMessage(string bizEntityID, string keyValue);
        void ProcessReturn(string bizEntityID, string keyValue, string reason);
        void SetProcessingStatus(string detailID, string status);
    }
}

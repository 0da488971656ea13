// AUTO-STUB
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataRow = Pelleren.DataAccess.DataRow;

namespace Pelleren.SqlServer
{
    public class WorkflowInstanceManager : IWorkflowInstanceManager
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public bool BizIsUseWorkflow(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public int WorkflowRightLevel(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public bool WorkflowHasInstance(string workflowid)
        {
            throw new NotImplementedException();
        }
        public int GetWorkflowState(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetWorkflowStates(string bizEntityID, string keyValues)
        {
            throw new NotImplementedException();
        }
        public int GetWorkflowState(string bizEntityID, string keyValue, out bool processBySelf)
        {
            processBySelf = default;
            throw new NotImplementedException();
        }
        public WorkflowInstance GetWorkflowInstance(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public WorkflowInstance GetWorkflowInstance(string id)
        {
            throw new NotImplementedException();
        }
        public List<WorkflowInstance> GetWorkflowInstances(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public IList<ProcessingWorkflow> GetAllProcessingWorkflow(string condition)
        {
            throw new NotImplementedException();
        }
        public IList<ProcessingWorkflow> GetAllProcessingWorkflowByUser(string userid)
        {
            throw new NotImplementedException();
        }
        public IList<ProcessingWorkflow> GetAllProcessingWorkflow(int count)
        {
            throw new NotImplementedException();
        }
        public ProcessingWorkflow GetProcessingWorkflow(string id)
        {
            throw new NotImplementedException();
        }
        public void CheckProcessingWorkflow()
        {
            throw new NotImplementedException();
        }
        public bool RowHasCommitted(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public string CommitRow(string bizEntityID, string keyValue, string workflowFileName)
        {
            throw new NotImplementedException();
        }
        public bool ProcessAction(ProcessingWorkflow processingWorkflow, WorkflowActionState workflowActionState, string result)
        {
            throw new NotImplementedException();
        }
        public bool SuspendWorkflow(string workflowInstanceID)
        {
            throw new NotImplementedException();
        }
        public bool UnSuspendWorkflow(string workflowInstanceID)
        {
            throw new NotImplementedException();
        }
        public IList<ProcessingWorkflow> GetAllProcessedWorkflow()
        {
            throw new NotImplementedException();
        }
        public WorkflowInstanceDetail GetWorkflowInstanceDetail(string id)
        {
            throw new NotImplementedException();
        }
        public bool UnProcessAction(ProcessingWorkflow processingWorkflow)
        {
            throw new NotImplementedException();
        }
        public void SendHurryInfo(WorkflowHurryInfo workflowHurryInfo)
        {
            throw new NotImplementedException();
        }
        public List<WorkflowHurryInfo> GetHurryInfo(string workFlowInstanceID)
        {
            throw new NotImplementedException();
        }
        public DataSet GetProccessing(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetProccessed(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetProcessingDoc(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetProcessedDoc(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetRefusedDoc(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetWorkflowStatistics(string condition)
        {
            throw new NotImplementedException();
        }
        public DataSet GetActionStatistics(string bizflowName)
        {
            throw new NotImplementedException();
        }
        public DataSet GetWorkflowInstance(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public bool InsertWorkflowMessage(string workflowInstanceID, string content, string userid)
        {
            throw new NotImplementedException();
        }
        public bool DeleteWorkflowMessage(string id)
        {
            throw new NotImplementedException();
        }
        public DataSet GetWorkflowMessage(string workflowInstanceID)
        {
            throw new NotImplementedException();
        }
        public string GetWorkflowResult(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public void AbortInstance(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public void PullInstance(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public string GetMessage(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public void ProcessReturn(string bizEntityID, string keyValue, string reason)
        {
            throw new NotImplementedException();
        }
        public void SetProcessingStatus(string detailID, string status)
        {
            throw new NotImplementedException();
        }
    }
}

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
    public class BizflowInstanceManager : IBizflowInstanceManager
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public bool BizIsUseBizflow(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public BizflowActionState GetBizflowState(string bizflowID, string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetBizflowStates(string bizflowID, string bizEntityID, string keyValues)
        {
            throw new NotImplementedException();
        }
        public BizflowActionState GetBizflowState(string bizflowID, string bizEntityID, string keyValue, out bool processBySelf)
        {
            processBySelf = default;
            throw new NotImplementedException();
        }
        public BizflowInstance GetBizflowInstance(string bizflowID, string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public BizflowInstance GetBizflowInstance(string bizflowInstanceID)
        {
            throw new NotImplementedException();
        }
        public BizflowState GetBizflowState(string bizflowInstanceID)
        {
            throw new NotImplementedException();
        }
        public IList<ProcessingBizflow> GetAllProcessingBizflow()
        {
            throw new NotImplementedException();
        }
        public IList<ProcessingBizflowAction> GetAllProcessingBizflowAction()
        {
            throw new NotImplementedException();
        }
        public IList<ProcessingBizflow> GetAllProcessingBizflow(int count)
        {
            throw new NotImplementedException();
        }
        public IList<ProcessingBizflow> GetAllProcessingBizflow(string condition)
        {
            throw new NotImplementedException();
        }
        public void CheckProcessingBizflow()
        {
            throw new NotImplementedException();
        }
        public ProcessingBizflow GetProcessingBizflow(string id)
        {
            throw new NotImplementedException();
        }
        public bool RowHasCommitted(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public bool CommitRow(string bizEntityID, string keyValue, Bizflow bizflow)
        {
            throw new NotImplementedException();
        }
        public bool CommitRow(string bizEntityID, string keyValue, Bizflow bizflow, string actionName)
        {
            throw new NotImplementedException();
        }
        public bool CommitRowToAction(string bizEntityID, string keyValue, Bizflow bizflow, string actionName)
        {
            throw new NotImplementedException();
        }
        public BizflowState ProcessAction(ProcessingBizflow processingBizflow, BizflowActionState BizflowActionState, string result, string bizEntityID, string rowID)
        {
            throw new NotImplementedException();
        }
        public BizflowState ProcessAction(ProcessingBizflow processingBizflow, BizflowActionState BizflowActionState, string result, string bizEntityID, string rowID, string returnToAction)
        {
            throw new NotImplementedException();
        }
        public void UpdateBizflowMessage(string bizflowID, string bizflowInstanceID, string bizEntityID, string rowID)
        {
            throw new NotImplementedException();
        }
        public bool SuspendBizflow(string BizflowInstanceID)
        {
            throw new NotImplementedException();
        }
        public bool UnSuspendBizflow(string BizflowInstanceID)
        {
            throw new NotImplementedException();
        }
        public IList<ProcessingBizflow> GetAllProcessedBizflow()
        {
            throw new NotImplementedException();
        }
        public DataSet GetProccessed(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public BizflowInstanceDetail GetBizflowInstanceDetail(string id)
        {
            throw new NotImplementedException();
        }
        public string UnProcessAction(ProcessingBizflow processingBizflow, string bizEntityID, string rowID)
        {
            throw new NotImplementedException();
        }
        public void SendHurryInfo(BizflowHurryInfo BizflowHurryInfo)
        {
            throw new NotImplementedException();
        }
        public void SendHurryInfo(BizflowHurryInfo BizflowHurryInfo, List<User> users)
        {
            throw new NotImplementedException();
        }
        public List<BizflowHurryInfo> GetHurryInfo(string BizflowInstanceID)
        {
            throw new NotImplementedException();
        }
        public BizflowState processBizflow(string bizEntityID, string rowID, out string instanceID)
        {
            instanceID = default;
            throw new NotImplementedException();
        }
        public DataSet GetData(string bizEntityID, string bizflowInstanceID, string bizFilter)
        {
            throw new NotImplementedException();
        }
        public string GetBizFilter(string bizEntityID, string bizflowInstanceID, string bizFilter)
        {
            throw new NotImplementedException();
        }
        public object GetBizflowActionInputValue(string bizflowInstanceId, string bizEntityID, string dataColumnID)
        {
            throw new NotImplementedException();
        }
        public bool BizflowHasInstance(string bizflowid)
        {
            throw new NotImplementedException();
        }
        public string CheckCompleteCondition(string completeCondition, ProcessingBizflow pb)
        {
            throw new NotImplementedException();
        }
        public DataSet GetActionStatistics(string bizflowName)
        {
            throw new NotImplementedException();
        }
        public DataSet GetBizflowInstance(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public bool InsertBizflowMessage(string bizflowInstanceID, string content, string userid)
        {
            throw new NotImplementedException();
        }
        public bool DeleteBizflowMessage(string id)
        {
            throw new NotImplementedException();
        }
        public DataSet GetBizflowMessage(string bizflowInstanceID)
        {
            throw new NotImplementedException();
        }
        public bool DeleteBizflowInstance(string id)
        {
            throw new NotImplementedException();
        }
        public void UpdateBizflowInstanceDetail(string id, string bizEntityID, string rowID)
        {
            throw new NotImplementedException();
        }
        public void UpdateBizflowOperator(string id, string operatorID)
        {
            throw new NotImplementedException();
        }
        public void SetBizflowComplete(string bizEntityID, string rowID)
        {
            throw new NotImplementedException();
        }
        public void SetBizflowComplete(string bizEntityID, string rowID, string bizflowid)
        {
            throw new NotImplementedException();
        }
        public string GetBizflowResult(string bizflowInstanceID)
        {
            throw new NotImplementedException();
        }
        public string GetMessage(string bizflowInstanceID)
        {
            throw new NotImplementedException();
        }
        public string GetBizflowInstanceID(string bizflowID, string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public void AbortBizflowIntance(string id)
        {
            throw new NotImplementedException();
        }
        public void SetProcessing(string detailID)
        {
            throw new NotImplementedException();
        }
        public void DeleteAction(string detailID)
        {
            throw new NotImplementedException();
        }
        public void SetProcessingStatus(string detailID, string status)
        {
            throw new NotImplementedException();
        }
    }
}

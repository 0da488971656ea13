/*
 * Declares the running side of a bizflow: committing a business row into a flow, reading its state
 * and instance, processing or undoing actions, and suspending, aborting and completing instances.
 * It also handles hurry notices and instance messages. A CurrentContext is supplied through
 * SetContext rather than per call. Most members address a row by the bizEntityID/keyValue pair,
 * while instance-level members take a bizflowInstanceID or a detail id, and GetBizflowInstanceID
 * maps from the pair to the instance id. Paged listings return a DataSet and report totalRecord
 * and realRecord through out parameters.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IBizflowInstanceManager
    {
        void SetContext(CurrentContext Context);
        bool BizIsUseBizflow(string bizEntityID);
        BizflowActionState GetBizflowState(string bizflowID, string bizEntityID, string keyValue);
        /// <summary>
        /// Takes keyValues as a single string rather than a list and returns a DataSet, so one call
        /// covers several rows; the signature does not fix how the keys are separated.
        /// </summary>
        DataSet GetBizflowStates(string bizflowID, string bizEntityID, string keyValues);
        /// <summary>
        /// Same key triple as the overload above, and it also reports processBySelf through an out
        /// parameter.
        /// </summary>
        BizflowActionState GetBizflowState(string bizflowID, string bizEntityID, string keyValue, out bool processBySelf);
        BizflowInstance GetBizflowInstance(string bizflowID, string bizEntityID, string keyValue);
        BizflowInstance GetBizflowInstance(string bizflowInstanceID);
        BizflowState GetBizflowState(string bizflowInstanceID);
        IList<ProcessingBizflow> GetAllProcessingBizflow();
        IList<ProcessingBizflowAction> GetAllProcessingBizflowAction();
        IList<ProcessingBizflow> GetAllProcessingBizflow(int count);
        IList<ProcessingBizflow> GetAllProcessingBizflow(string condition);
        void CheckProcessingBizflow();
        ProcessingBizflow GetProcessingBizflow(string id);
        bool RowHasCommitted(string bizEntityID, string keyValue);
        bool CommitRow(string bizEntityID, string keyValue, Bizflow bizflow);
        /// <summary>
        /// Commit comes in three forms: without an action, with an actionName, and
        /// CommitRowToAction with an actionName. All of them take the same bizEntityID, keyValue
        /// and Bizflow arguments.
        /// </summary>
        bool CommitRow(string bizEntityID, string keyValue, Bizflow bizflow, string actionName);
        bool CommitRowToAction(string bizEntityID, string keyValue, Bizflow bizflow, string actionName);
        BizflowState ProcessAction(ProcessingBizflow processingBizflow, BizflowActionState BizflowActionState, string result, string bizEntityID, string rowID);
        /// <summary>
        /// This overload adds returnToAction; both overloads return the resulting BizflowState.
        /// </summary>
        BizflowState ProcessAction(ProcessingBizflow processingBizflow, BizflowActionState BizflowActionState,
            string result, string bizEntityID, string rowID, string returnToAction);
        void UpdateBizflowMessage(string bizflowID, string bizflowInstanceID, string bizEntityID, string rowID);
        bool SuspendBizflow(string BizflowInstanceID);
        bool UnSuspendBizflow(string BizflowInstanceID);
        IList<ProcessingBizflow> GetAllProcessedBizflow();
        /// <summary>
        /// pageSize and currentPage select the page, and the caller must supply variables for both
        /// totalRecord and realRecord because they are out parameters.
        /// </summary>
        DataSet GetProccessed(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        BizflowInstanceDetail GetBizflowInstanceDetail(string id);
        string UnProcessAction(ProcessingBizflow processingBizflow, string bizEntityID, string rowID);
        void SendHurryInfo(BizflowHurryInfo BizflowHurryInfo);
        /// <summary>
        /// This overload also takes an explicit List of User alongside the hurry info.
        /// </summary>
        void SendHurryInfo(BizflowHurryInfo BizflowHurryInfo, List<User> users);
        List<BizflowHurryInfo> GetHurryInfo(string BizflowInstanceID);
        /// <summary>
        /// Returns a BizflowState and also hands back an instance id through the instanceID out
        /// parameter.
        /// </summary>
        BizflowState processBizflow(string bizEntityID, string rowID, out string instanceID);
        DataSet GetData(string bizEntityID, string bizflowInstanceID, string bizFilter);
        string GetBizFilter(string bizEntityID, string bizflowInstanceID, string bizFilter);
        object GetBizflowActionInputValue(string bizflowInstanceId, string bizEntityID, string dataColumnID);
        bool BizflowHasInstance(string bizflowid);
        string CheckCompleteCondition(string completeCondition, ProcessingBizflow pb);
        DataSet GetActionStatistics(string bizflowName);
        DataSet GetBizflowInstance(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord);
        bool InsertBizflowMessage(string bizflowInstanceID, string content, string userid);
        bool DeleteBizflowMessage(string id);
        DataSet GetBizflowMessage(string bizflowInstanceID);
        bool DeleteBizflowInstance(string id);
        void UpdateBizflowInstanceDetail(string id, string bizEntityID, string rowID);
        void UpdateBizflowOperator(string id, string operatorID);
        void SetBizflowComplete(string bizEntityID, string rowID);
        void SetBizflowComplete(string bizEntityID, string rowID, string bizflowid);
        string GetBizflowResult(string bizflowInstanceID);
        string GetMessage(string bizflowInstanceID);
        string GetBizflowInstanceID(string bizflowID, string bizEntityID, string keyValue);
        void AbortBizflowIntance(string id);
        void SetProcessing(string detailID);
        void DeleteAction(string detailID);
        void SetProcessingStatus(string detailID, string status);
    }
}

/*
 * Business-layer facade over workflow instances keyed by business entity and row. It has calls
 * named for committing a row, processing, undoing, suspending, aborting, pulling and returning
 * instances, and for reading states, reminders, messages, statistics and paged lists. Every method
 * except GetWorkflowActionState forwards its arguments unchanged to one delegate from
 * BusinessFactory and returns its result. GetWorkflowActionState works locally and maps instance
 * details to a display label, as the matching method in BizflowInstanceManager does, but with
 * fewer states.
 */
using System.Collections.Generic;

using Pelleren.DataAccess;
using System.Data;

namespace Pelleren.Business
{
    public class WorkflowInstanceManager
    {
        /// <summary>
        /// One delegate per manager instance, created by the field initializer and shared by
        /// SetContext and all forwarding methods.
        /// </summary>
        private IWorkflowInstanceManager wi = BusinessFactory.CreateWorkflowInstanceManager();
        /// <summary>
        /// Passes the context to this instance's delegate only; nothing is stored in this class.
        /// </summary>
        public void SetContext(CurrentContext Context)
        {
            this.wi.SetContext(Context);
        }


        public bool BizIsUseWorkflow(string bizEntityID)
        {
            return wi.BizIsUseWorkflow(bizEntityID);
        }

        /// <summary>
        /// 判断当前用户对当前实体的操作权限
        /// </summary>
        /// <param name="bizEntityID"></param>
        /// <returns>2:修改 1：查看 0：隐藏</returns>
        public int WorkflowRightLevel(string bizEntityID)
        {
            return wi.WorkflowRightLevel(bizEntityID);
        }

        /// <summary>
        /// 查看该工作流是否有实例
        /// </summary>
        /// <param name="workflowid"></param>
        /// <returns></returns>
        public bool WorkflowHasInstance(string workflowid)
        {
            return wi.WorkflowHasInstance(workflowid);
        }

        /// <summary>
        /// 获得指定业务实体指定行的工作流状态
        /// </summary>
        /// <param name="bizEntityID"></param>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public int GetWorkflowState(string bizEntityID, string keyValue)
        {
            // States here are plain ints, not an enum; this wrapper passes on whatever number the
            // delegate gives.
            return wi.GetWorkflowState(bizEntityID, keyValue);
        }

        /// <summary>
        /// 多条记录判断
        /// </summary>
        /// <param name="bizEntityID"></param>
        /// <param name="keyValues"></param>
        /// <returns></returns>
        public DataSet GetWorkflowStates(string bizEntityID, string keyValues)
        {
            return wi.GetWorkflowStates(bizEntityID, keyValues);
        }

        /// <summary>
        /// 获得指定业务实体指定行的工作流状态
        /// </summary>
        /// <param name="bizEntityID"></param>
        /// <param name="keyValue"></param>
        /// <param name="processBySelf"></param>
        /// <returns></returns>
        public int GetWorkflowState(string bizEntityID, string keyValue, out bool processBySelf)
        {
            // processBySelf is assigned by the delegate's call and returned as is.
            return wi.GetWorkflowState(bizEntityID, keyValue, out  processBySelf);
        }

        /// <summary>
        /// GetWorkflowInstance has two overloads: entity plus row key, or a single id.
        /// GetWorkflowInstances below takes the same entity and row but returns a list.
        /// </summary>
        public WorkflowInstance GetWorkflowInstance(string bizEntityID, string keyValue)
        {
            return wi.GetWorkflowInstance(bizEntityID, keyValue);
        }



        public WorkflowInstance GetWorkflowInstance(string id)
        {
            return wi.GetWorkflowInstance(id);
        }

        public List<WorkflowInstance> GetWorkflowInstances(string bizEntityID, string keyValue)
        {
            return wi.GetWorkflowInstances(bizEntityID, keyValue);
        }

        /// <summary>
        /// The string overload takes a condition and the int overload a count;
        /// GetAllProcessingWorkflowByUser also takes a string, so it gets its own name to avoid
        /// clashing with the condition overload.
        /// </summary>
        public IList<ProcessingWorkflow> GetAllProcessingWorkflow(string condition)
        {
            return wi.GetAllProcessingWorkflow(condition);
        }
        public IList<ProcessingWorkflow> GetAllProcessingWorkflowByUser(string userid)
        {
            return wi.GetAllProcessingWorkflowByUser(userid);
        }

        public IList<ProcessingWorkflow> GetAllProcessingWorkflow(int count)
        {
            return wi.GetAllProcessingWorkflow(count);
        }

        public ProcessingWorkflow GetProcessingWorkflow(string id)
        {
            return wi.GetProcessingWorkflow(id);
        }

        #region 检查所有正在处理的流程看流程是否结束
        public void CheckProcessingWorkflow()
        {
            wi.CheckProcessingWorkflow();
        }
        #endregion

       

        public string GetWorkflowActionState(List<WorkflowInstanceDetail> wiDetails, string actionID)
        {
            // Scans in list order. A null list throws NullReferenceException at the foreach, and
            // an empty list goes straight to the fallback label.
            foreach (WorkflowInstanceDetail wif in wiDetails)
            {
                // Only details with a non-null action whose ID equals actionID are considered;
                // details with a null action are skipped.
                if (wif.WorkflowAction != null && wif.WorkflowAction.ID == actionID)
                {
                    // The first matching detail in one of the four states below decides. A
                    // matching detail in any other state lets the loop go on. 不同意 yields the same
                    // label text as BizflowInstanceManager gives for 拒绝.
                    if (wif.WorkflowActionState == WorkflowActionState.不同意)
                        return "拒绝\" Enabled=\"False";
                    else if (wif.WorkflowActionState == WorkflowActionState.挂起)
                        return "挂起\" Enabled=\"False";
                    else if (wif.WorkflowActionState == WorkflowActionState.请求加处理人)
                        return "★请求加签★\" Enabled=\"False";
                    else if (wif.WorkflowActionState == WorkflowActionState.处理中)
                        return "处理中\" Enabled=\"False";
                }
            }
            // Fallback when no matching detail is in a listed state, including when nothing
            // matches. It carries the same trailing Enabled="False as every other label, so the
            // result is always disabled.
            return "同意\" Enabled=\"False";
        }


        public bool RowHasCommitted(string bizEntityID, string keyValue)
        {
            return wi.RowHasCommitted(bizEntityID, keyValue);
        }


        #region 提交一行开始工作流
        /// <summary>
        ///  提交行
        /// </summary>
        /// <param name="bizEntityID"></param>
        /// <param name="keyValue"></param>
        /// <param name="workflowFileName"></param>
        /// <returns></returns>
        public string CommitRow(string bizEntityID, string keyValue, string workflowFileName)
        {
           
            // Unlike BizflowInstanceManager.CommitRow, this takes a workflow file name and returns
            // a string from the delegate instead of a bool.
            return wi.CommitRow(bizEntityID, keyValue, workflowFileName);
        }

        

        #endregion      

       


        #region 处理工作流活动
        public bool ProcessAction(ProcessingWorkflow processingWorkflow, WorkflowActionState workflowActionState, string result)
        {
           

            // Returns only a bool; the BizflowInstanceManager version returns a BizflowState and
            // also takes an entity and row.
            return wi.ProcessAction(processingWorkflow, workflowActionState, result);
        }
        #endregion

        #region 挂起工作流
        public bool SuspendWorkflow(string workflowInstanceID)
        {
            return wi.SuspendWorkflow(workflowInstanceID);
        }
        #endregion

        #region 继续工作流
        public bool UnSuspendWorkflow(string workflowInstanceID)
        {
            return wi.UnSuspendWorkflow(workflowInstanceID);
        }

        #endregion


        public IList<ProcessingWorkflow> GetAllProcessedWorkflow()
        {
            return wi.GetAllProcessedWorkflow();
        }

        public WorkflowInstanceDetail GetWorkflowInstanceDetail(string id)
        {
            return wi.GetWorkflowInstanceDetail(id);
        }

        /// <summary>
        /// Takes only the processing workflow and returns a bool.
        /// </summary>
        public bool UnProcessAction(ProcessingWorkflow processingWorkflow)
        {
            return wi.UnProcessAction(processingWorkflow);
        }
        /// <summary>
        /// 发送催办信息
        /// </summary>
        /// <param name="workflowHurryInfo"></param>
        public void SendHurryInfo(WorkflowHurryInfo workflowHurryInfo)
        {
            wi.SendHurryInfo(workflowHurryInfo);
           
        }

        /// <summary>
        /// 获得催办信息
        /// </summary>
        /// <param name="workFlowInstanceID"></param>
        public List<WorkflowHurryInfo> GetHurryInfo(string workFlowInstanceID)
        {
            return wi.GetHurryInfo(workFlowInstanceID);
        }


        /// <summary>
        /// Each paged query below has the same shape: filter, order, page size and page number go
        /// in, and totalRecord and realRecord come back as set by the delegate.
        /// </summary>
        public DataSet GetProccessing(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            return wi.GetProccessing(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
        }

        public DataSet GetProccessed(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            return wi.GetProccessed( bizEntityID,  condition,  orderby,  pageSize,  currentPage, out  totalRecord, out realRecord);
        }

        public DataSet GetProcessingDoc(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            return wi.GetProcessingDoc( bizEntityID,  condition,  orderby,  pageSize,  currentPage, out  totalRecord, out realRecord);

        }

        public DataSet GetProcessedDoc(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            return wi.GetProcessedDoc(bizEntityID,  condition,  orderby,  pageSize,  currentPage, out  totalRecord, out realRecord);
        }

        public DataSet GetRefusedDoc(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            return wi.GetRefusedDoc(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
        }

        /// <summary>
        /// 获取工作流统计
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public DataSet GetWorkflowStatistics(string condition)
        {
            return wi.GetWorkflowStatistics(condition);
        }

        /// <summary>
        /// 获取工作流活动统计
        /// </summary>
        /// <param name="bizflowName"></param>
        /// <returns></returns>
        public DataSet GetActionStatistics(string bizflowName)
        {
            return wi.GetActionStatistics(bizflowName);
        }

        /// <summary>
        /// 获取实例化工作流
        /// </summary>
        /// <param name="bizEntityID"></param>
        /// <param name="condition"></param>
        /// <param name="orderby"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="totalRecord"></param>
        /// <param name="realRecord"></param>
        /// <returns></returns>
        public DataSet GetWorkflowInstance(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            return wi.GetWorkflowInstance(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);

        }
        /// <summary>
        /// 插入工作流的讨论信息
        /// </summary>
        /// <param name="workflowInstanceID"></param>
        /// <param name="content"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public bool InsertWorkflowMessage(string workflowInstanceID,string content,string userid)
        {
            return wi.InsertWorkflowMessage(workflowInstanceID, content,userid);
        }
        /// <summary>
        /// 删除工作流的讨论信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteWorkflowMessage(string id)
        {
            return wi.DeleteWorkflowMessage(id);
        }


        /// <summary>
        /// 根据工作流的实例化工作流ID得到工作流讨论信息
        /// </summary>
        /// <param name="workflowInstanceID"></param>
        /// <returns></returns>
        public DataSet GetWorkflowMessage(string workflowInstanceID)
        {
            return wi.GetWorkflowMessage(workflowInstanceID);
        }

        #region 获得工作流的结果
        /// <summary>
        /// 获得工作流的结果
        /// </summary>
        /// <param name="bizEntityID">业务实体ID</param>
        /// <param name="keyValue">行ID</param>
        public string GetWorkflowResult(string bizEntityID, string keyValue)
        {
            // Looks the result up by entity and row key, not by instance ID as GetBizflowResult
            // does.
            return wi.GetWorkflowResult(bizEntityID, keyValue);
        }

        #endregion

        /// <summary>
        /// AbortInstance, PullInstance and ProcessReturn are all keyed by entity and row;
        /// ProcessReturn also forwards a reason string.
        /// </summary>
        public void AbortInstance(string bizEntityID, string keyValue)
        {
            wi.AbortInstance(bizEntityID, keyValue);
        }

        public void PullInstance(string bizEntityID, string keyValue)
        {
            wi.PullInstance(bizEntityID, keyValue);
        }

        public string GetMessage(string bizEntityID, string keyValue)
        {
            return wi.GetMessage(bizEntityID, keyValue);
        }

        public void ProcessReturn(string bizEntityID, string keyValue, string reason)
        {
            wi.ProcessReturn(bizEntityID, keyValue,reason);
        }


        /// <summary>
        /// The status is a free string passed as given.
        /// </summary>
        public void SetProcessingStatus(string detailID, string status)
        {
            wi.SetProcessingStatus(detailID, status);
        }
       
   
    }
}

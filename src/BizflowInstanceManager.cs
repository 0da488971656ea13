/*
 * Business-layer facade over workflow instances, with calls named for committing rows into a
 * workflow, processing and undoing actions, suspending, resuming, aborting and completing
 * instances, and reading states, reminders, discussion messages and paged lists. Nearly every
 * method forwards its arguments unchanged to one delegate from BusinessFactory and returns its
 * result. GetBizflowActionState is the only method that computes locally: it turns a list of
 * instance details into a display label. Overloads differ only in the extra arguments they hand to
 * the delegate, such as an action name, a user list or an out parameter.
 */
using System.Collections.Generic;

using Pelleren.DataAccess;
using System.Data;

namespace Pelleren.Business
{
    public class BizflowInstanceManager
    {
        /// <summary>
        /// One delegate per manager instance, created by the field initializer; SetContext and
        /// every forwarding method use this same object.
        /// </summary>
        private IBizflowInstanceManager bi = BusinessFactory.CreateBizflowInstanceManager();
        /// <summary>
        /// Hands the context to this instance's delegate only; this class keeps no copy of it.
        /// </summary>
        public void SetContext(CurrentContext Context)
        {
            this.bi.SetContext(Context);
        }


        public bool BizIsUseBizflow(string bizEntityID)
        {
            return bi.BizIsUseBizflow(bizEntityID);
        }

        /// <summary>
        /// Three overloads share this name: this one and the processBySelf variant take workflow,
        /// entity and row key, while the single-argument form takes an instance ID and returns a
        /// BizflowState instead of a BizflowActionState.
        /// </summary>
        public BizflowActionState GetBizflowState(string bizflowID, string bizEntityID, string keyValue)
        {
            return bi.GetBizflowState(bizflowID, bizEntityID, keyValue);
        }

        /// <summary>
        /// 多条记录判断
        /// </summary>
        /// <param name="bizflowID"></param>
        /// <param name="bizEntityID"></param>
        /// <param name="keyValues"></param>
        /// <returns></returns>
        public DataSet GetBizflowStates(string bizflowID, string bizEntityID, string keyValues)
        {
            return bi.GetBizflowStates(bizflowID, bizEntityID, keyValues);
        }

        /// <summary>
        /// 获得指定业务实体指定行的工作流状态
        /// </summary>
        /// <param name="bizflowID"></param>
        /// <param name="bizEntityID"></param>
        /// <param name="keyValue"></param>
        /// <param name="processBySelf"></param>
        /// <returns></returns>
        public BizflowActionState GetBizflowState(string bizflowID, string bizEntityID, string keyValue, out bool processBySelf)
        {
            // processBySelf is assigned by the delegate's call; this wrapper neither reads nor
            // changes it.
            return bi.GetBizflowState(bizflowID, bizEntityID, keyValue, out processBySelf);
        }

        /// <summary>
        /// Looks an instance up by workflow, entity and row key; the overload below looks it up by
        /// instance ID alone, and neither adds a null check on the result.
        /// </summary>
        public BizflowInstance GetBizflowInstance(string bizflowID, string bizEntityID, string keyValue)
        {
            return bi.GetBizflowInstance(bizflowID, bizEntityID, keyValue);
        }



        public BizflowInstance GetBizflowInstance(string bizflowInstanceID)
        {
            return bi.GetBizflowInstance(bizflowInstanceID);
        }


        #region 获得工作流状态BizflowState
        public BizflowState GetBizflowState(string bizflowInstanceID)
        {
            return bi.GetBizflowState(bizflowInstanceID);
        }
        #endregion


        #region 获得所有正在处理的流程


        public IList<ProcessingBizflow> GetAllProcessingBizflow()
        {
            return bi.GetAllProcessingBizflow();
        }
        #endregion

        #region 获得所有正在处理的ProcessingBizflowAction
        public IList<ProcessingBizflowAction> GetAllProcessingBizflowAction()
        {
            return bi.GetAllProcessingBizflowAction();
        }

        #endregion

        /// <summary>
        /// Overloads are chosen by argument type: an int goes to the count form and a string to the
        /// condition form. Zero, negative or empty values are passed on unchecked.
        /// </summary>
        public IList<ProcessingBizflow> GetAllProcessingBizflow(int count)
        {
            return bi.GetAllProcessingBizflow(count);
        }

        public IList<ProcessingBizflow> GetAllProcessingBizflow(string condition)
        {
            return bi.GetAllProcessingBizflow(condition);
        }


        #region 检查所有正在处理的流程看流程是否结束
        public void CheckProcessingBizflow()
        {
            bi.CheckProcessingBizflow();
        }
        #endregion
        public ProcessingBizflow GetProcessingBizflow(string id)
        {
            return bi.GetProcessingBizflow(id);
        }


        /// <summary>
        /// 得到工作流过程中各节点是否可用
        /// </summary>
        /// <param name="wiDetails">工作流实例各节点对象</param>
        /// <param name="actionID">要检查的节点ID</param>
        /// <returns></returns>
        public string GetBizflowActionState(List<BizflowInstanceDetail> wiDetails, string actionID)
        {
            // Scans the details in list order. A null list throws NullReferenceException at the
            // foreach, and an empty list falls straight through to the completed label at the end.
            foreach (BizflowInstanceDetail wif in wiDetails)
            {
                // A detail counts only when it has an action whose ID equals actionID; details
                // with a null BizflowAction are skipped instead of throwing.
                if (wif.BizflowAction != null && wif.BizflowAction.ID == actionID)
                {
                    // The first matching detail whose state is one of the five below decides the
                    // result. A matching detail in any other state does not end the loop, so a
                    // later detail for the same action can still decide. For example, with details
                    // X in 处理中 and Y in 挂起 and actionID equal to Y's action, X is skipped and the
                    // 挂起 label is returned.
                    if (wif.BizflowActionState == BizflowActionState.拒绝)
                        return "拒绝\" Enabled=\"False";
                    else if (wif.BizflowActionState == BizflowActionState.挂起)
                        return "挂起\" Enabled=\"False";
                    else if (wif.BizflowActionState == BizflowActionState.请求加操作人)
                        return "★请求加签★\" Enabled=\"False";
                    else if (wif.BizflowActionState == BizflowActionState.处理中)
                        return "〖处理中〗\" Enabled=\"False";
                    else if (wif.BizflowActionState == BizflowActionState.中止)
                        return "【中止】\" Enabled=\"False";
                }
            }
            // Reached when no matching detail is in a listed state, including when actionID
            // matches nothing. Every label, this one too, ends with an escaped quote and
            // Enabled="False, so inside a quoted attribute value it closes that attribute and adds
            // a disabled setting.
            return "【完成】\" Enabled=\"False";
        }



        public bool RowHasCommitted(string bizEntityID, string keyValue)
        {
            return bi.RowHasCommitted(bizEntityID, keyValue);
        }


        #region 提交一行开始工作流
       


        /// <summary>
        /// CommitRow has a three-argument form and a form with actionName. CommitRowToAction takes
        /// the same four arguments as the latter but calls a different delegate method, so the
        /// choice is made by method name, not by argument list.
        /// </summary>
        public bool CommitRow(string bizEntityID, string keyValue, Bizflow bizflow)
        {
            return bi.CommitRow(bizEntityID, keyValue, bizflow);
        }
        public bool CommitRow(string bizEntityID, string keyValue, Bizflow bizflow,string actionName)
        {
            return bi.CommitRow(bizEntityID,  keyValue,  bizflow,  actionName);
        }


        public bool CommitRowToAction(string bizEntityID, string keyValue, Bizflow bizflow,string actionName)
        {
            return bi.CommitRowToAction(bizEntityID, keyValue, bizflow, actionName);
        }
        #endregion



        #region 处理工作流活动

        public BizflowState ProcessAction(ProcessingBizflow processingBizflow, BizflowActionState BizflowActionState, string result,string bizEntityID,string rowID)
        {
          
            return bi.ProcessAction(processingBizflow,  BizflowActionState,  result,  bizEntityID,  rowID);
        }
        /// <summary>
        /// Same as the overload above, but also passes returnToAction as the last argument.
        /// </summary>
        public BizflowState ProcessAction(ProcessingBizflow processingBizflow, BizflowActionState BizflowActionState, string result, string bizEntityID, string rowID,string returnToAction)
        {

            return bi.ProcessAction(processingBizflow, BizflowActionState, result, bizEntityID, rowID,returnToAction);
        }


        public void UpdateBizflowMessage(string bizflowID,string bizflowInstanceID,string bizEntityID, string rowID)
        {
            bi.UpdateBizflowMessage(bizflowID, bizflowInstanceID, bizEntityID, rowID);
        }


        #endregion

        #region 挂起业务流程
        public bool SuspendBizflow(string BizflowInstanceID)
        {
            return bi.SuspendBizflow(BizflowInstanceID);
        }
        #endregion

        #region 继续业务流程
        public bool UnSuspendBizflow(string BizflowInstanceID)
        {
            return bi.UnSuspendBizflow(BizflowInstanceID);
        }

        #endregion


        public IList<ProcessingBizflow> GetAllProcessedBizflow()
        {
            return bi.GetAllProcessedBizflow();
        }

        /// <summary>
        /// Paged query: pageSize and currentPage go through as given, and totalRecord and
        /// realRecord are filled in by the delegate's call, not by this method.
        /// </summary>
        public DataSet GetProccessed(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            return bi.GetProccessed(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
        }

        public BizflowInstanceDetail GetBizflowInstanceDetail(string id)
        {
            return bi.GetBizflowInstanceDetail(id);
        }


        /// <summary>
        /// Returns the delegate's string unchanged; unlike ProcessAction it takes no state or
        /// result text.
        /// </summary>
        public string UnProcessAction(ProcessingBizflow processingBizflow, string bizEntityID, string rowID)
        {
            return bi.UnProcessAction(processingBizflow, bizEntityID,rowID);
        }
        /// <summary>
        /// 发送催办信息
        /// </summary>
        /// <param name="BizflowHurryInfo"></param>
        public void SendHurryInfo(BizflowHurryInfo BizflowHurryInfo)
        {
            bi.SendHurryInfo(BizflowHurryInfo);
           
        }

        /// <summary>
        /// Also passes an explicit user list; neither SendHurryInfo overload checks its arguments
        /// for null.
        /// </summary>
        public void SendHurryInfo(BizflowHurryInfo BizflowHurryInfo, List<User> users)
        {
            bi.SendHurryInfo(BizflowHurryInfo,  users);

        }

        /// <summary>
        /// 获得催办信息
        /// </summary>
        /// <param name="BizflowInstanceID"></param>
        public List<BizflowHurryInfo> GetHurryInfo(string BizflowInstanceID)
        {
            return bi.GetHurryInfo(BizflowInstanceID);
        }

        /// <summary>
        ///  通过业务实体工作流自动转向
        /// </summary>
        /// <param name="bizEntityID"></param>
        /// <param name="rowID"></param>
        /// <param name="instanceID"></param>
        /// <returns></returns>
        public BizflowState processBizflow(string bizEntityID, string rowID, out string instanceID)
        {
            // instanceID is assigned by the delegate's call and reaches the caller unchanged.
            return bi.processBizflow(bizEntityID, rowID, out   instanceID);
        }
        /// <summary>
        ///  通过业务实体工作流自动转向
        /// </summary>
        /// <param name="bizEntityID"></param>
        /// <param name="rowID"></param>
        /// <returns></returns>
        public BizflowState processBizflow(string bizEntityID, string rowID)
        {
            // This local exists only to fill the delegate's out parameter; its value is dropped,
            // so callers that need the instance ID use the overload above.
            string instanceID;
            return bi.processBizflow(bizEntityID, rowID, out   instanceID);
        }

        /// <summary>
        /// 得到业务流转中数据
        /// </summary>
        /// <param name="bizEntityID"></param>
        /// <param name="bizflowInstanceID"></param>
        /// <param name="bizFilter"></param>
        /// <returns></returns>
        public DataSet GetData(string bizEntityID, string bizflowInstanceID, string bizFilter)
        {
            return bi.GetData(bizEntityID, bizflowInstanceID, bizFilter);
        }

        /// <summary>
        /// Takes the same three arguments as GetData but returns the filter string from the
        /// delegate instead of a DataSet.
        /// </summary>
        public string GetBizFilter(string bizEntityID, string bizflowInstanceID, string bizFilter)
        {
            return bi.GetBizFilter(bizEntityID, bizflowInstanceID, bizFilter);
        }



        public object GetBizflowActionInputValue(string bizflowInstanceId, string bizEntityID, string dataColumnID)
        {
            // Returns an untyped object straight from the delegate, so callers must cast it to the
            // column's type themselves.
            return bi.GetBizflowActionInputValue(bizflowInstanceId, bizEntityID, dataColumnID);
           }
       
     
        /// <summary>
        /// 查看该业务流程是否有实例
        /// </summary>
        /// <param name="bizflowid"></param>
        /// <returns></returns>
        public bool BizflowHasInstance(string bizflowid)
        {
            return bi.BizflowHasInstance( bizflowid);
        }

        /// <summary>
        /// 检查能否完成此工作流
        /// </summary>
        /// <param name="completeCondition"></param>
        /// <param name="pb"></param>
        /// <returns></returns>
        public string CheckCompleteCondition(string completeCondition, ProcessingBizflow pb)
        {
            return bi.CheckCompleteCondition( completeCondition,  pb);
        }


        /// <summary>
        /// 获取工作流活动统计
        /// </summary>
        /// <param name="bizflowName"></param>
        /// <returns></returns>
        public DataSet GetActionStatistics(string bizflowName)
        {
            return bi.GetActionStatistics(bizflowName);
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
        public DataSet GetBizflowInstance(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            // Same paging contract as GetProccessed: both counts come back through the out
            // arguments, set by the delegate.
            return bi.GetBizflowInstance( bizEntityID,  condition,  orderby,  pageSize,  currentPage, out  totalRecord, out  realRecord);
               
        }
        /// <summary>
        /// 插入工作流的讨论信息
        /// </summary>
        /// <param name="bizflowInstanceID"></param>
        /// <param name="content"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public bool InsertBizflowMessage(string bizflowInstanceID,string content,string userid)
        {
            return bi.InsertBizflowMessage(bizflowInstanceID, content,userid);
        }
        /// <summary>
        /// 删除工作流的讨论信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteBizflowMessage(string id)
        {
            return bi.DeleteBizflowMessage(id);
        }


        /// <summary>
        /// 根据工作流的实例化工作流ID得到工作流讨论信息
        /// </summary>
        /// <param name="bizflowInstanceID"></param>
        /// <returns></returns>
        public DataSet GetBizflowMessage(string bizflowInstanceID)
        {
            return bi.GetBizflowMessage(bizflowInstanceID);
        }


        /// <summary>
        /// 删除某个工作流实例
        /// </summary>
        /// <param name="id">工作流实例ID</param>
        public bool DeleteBizflowInstance(string id)
        {
            return bi.DeleteBizflowInstance(id);
        }


        /// <summary>
        /// Takes a detail id together with an entity and row ID; all three are forwarded as given.
        /// </summary>
        public void UpdateBizflowInstanceDetail(string id, string bizEntityID, string rowID)
        {
            bi.UpdateBizflowInstanceDetail(id, bizEntityID, rowID);
        }


        public void UpdateBizflowOperator(string id, string operatorID)
        {

            bi.UpdateBizflowOperator(id, operatorID);
        }

        public void SetBizflowComplete(string bizEntityID, string rowID)
        {
            bi.SetBizflowComplete(bizEntityID, rowID);
        }
        /// <summary>
        /// Adds bizflowid to the entity and row; the two-argument overload above passes only entity
        /// and row.
        /// </summary>
        public void SetBizflowComplete(string bizEntityID, string rowID,string bizflowid)
        {
            bi.SetBizflowComplete(bizEntityID, rowID,bizflowid);
        }

        #region 获得业务流程结果
        /// <summary>
        /// 获得业务流程结果
        /// </summary>
        /// <param name="bizflowInstanceID">业务流程实例ID</param>
        public string GetBizflowResult(string bizflowInstanceID)
        {
            return bi.GetBizflowResult(bizflowInstanceID);
        }

        #endregion

        public string GetMessage(string bizflowInstanceID)
        {
            return bi.GetMessage(bizflowInstanceID);
        }

        public string GetBizflowInstanceID(string bizflowID, string bizEntityID, string keyValue)
        {
            return bi.GetBizflowInstanceID(bizflowID, bizEntityID, keyValue);
        }


        /// <summary>
        /// Takes an instance ID and returns nothing, so a caller cannot tell from this call whether
        /// the abort succeeded.
        /// </summary>
        public void AbortBizflowIntance(string id)
        {
            bi.AbortBizflowIntance(id);
        }


        public void SetProcessing(string detailID)
        {
            bi.SetProcessing(detailID);
        }


        public void DeleteAction(string detailID)
        {
            bi.DeleteAction(detailID);
        }

        /// <summary>
        /// The status is passed as a free string; no values are checked here.
        /// </summary>
        public void SetProcessingStatus(string detailID, string status)
        {
            bi.SetProcessingStatus(detailID, status);
        }
    }
}

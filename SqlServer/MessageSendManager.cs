/*
 * Keeps a send queue of messages in Base_MessageSend, where State 0 marks a message waiting to be
 * sent, 1 a sent one and 2 a failed one. InsertMessage adds rows at State 0, the sender reads them
 * with the GetMessage methods, reports outcomes through SendComplete, and ReSendMessage moves
 * messages back to 0. The non-paged reads all go through GetMessages, which builds the SELECT
 * ordered by CreateDate. State changes on existing rows go through SetState, which also stamps or
 * clears SendDate and ErrorInfo. Date ranges arrive as strings and are parsed with DateTime.Parse,
 * so an unparsable date throws before any query runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 消息发送队列(Base_MessageSend): 发送程序取出待发送的消息, 发送后记下成功或失败.
    /// </summary>
    public class MessageSendManager : IMessageSendManager
    {
        /// <summary>
        /// Returns pending messages of one type whose CreateDate falls inside the BETWEEN range,
        /// which includes both ends.
        /// </summary>
        public List<MessageSend> GetMessage(MessageType messageType, string beginDate, string endDate)
        {
            return GetMessages("", "State=0 AND MessageType=@p0 AND CreateDate BETWEEN @p1 AND @p2",
                messageType, DateTime.Parse(beginDate), DateTime.Parse(endDate));
        }

        /// <summary>
        /// 发给该用户的待发送消息.
        /// </summary>
        public List<MessageSend> GetSystemMessage(string beginDate, string endDate, string userName)
        {
            // Uses the same pending filter, but for one recipient and any message type.
            return GetMessages("", "State=0 AND UserName=@p0 AND CreateDate BETWEEN @p1 AND @p2", userName, DateTime.Parse(beginDate), DateTime.Parse(endDate));
        }

        /// <summary>
        /// 最早的一条待发送消息, 没有时为 null.
        /// </summary>
        public MessageSend GetOneMessage(MessageType messageType, string beginDate, string endDate)
        {
            // TOP 1 together with ORDER BY CreateDate picks the oldest pending message, and
            // GetFirst turns an empty result into null.
            return GetFirst(GetMessages("TOP 1 ", "State=0 AND MessageType=@p0 AND CreateDate BETWEEN @p1 AND @p2",
                messageType, DateTime.Parse(beginDate), DateTime.Parse(endDate)));
        }

        /// <summary>
        /// 记下一批消息的发送结果, 失败的带 ErrorInfo.
        /// </summary>
        public bool SendComplete(List<MessageSend> successSendList, List<MessageSend> errorSendList)
        {
            // Rows are updated one at a time without a transaction, so a failure partway leaves
            // the earlier rows already marked.
            SetState(successSendList, 1);
            SetState(errorSendList, 2);
            // The result is true whenever no exception escapes; it does not say how many rows
            // matched an ID.
            return true;
        }

        public bool InsertMessage(List<MessageSend> list)
        {
            foreach (MessageSend ms in list)
                InsertMessage(ms);
            return true;
        }

        /// <summary>
        /// 把消息加入待发送队列, 返回其ID.
        /// </summary>
        public string InsertMessage(MessageSend ms)
        {
            // An ID and CreateDate given by the caller are kept and only missing ones are filled.
            // State is forced to 0, so every inserted row enters the pending queue.
            if (string.IsNullOrEmpty(ms.ID))
                ms.ID = SqlCommon.NewID();
            if (ms.CreateDate == default(DateTime))
                ms.CreateDate = DateTime.Now;
            ms.State = 0;
            SqlCommon.Insert("Base_MessageSend", ms);
            return ms.ID;
        }

        public List<MessageSend> GetSuccessSendMessage(string beginDate, string endDate)
        {
            // The sent and failed lists filter on SendDate, which SetState stamps, rather than on
            // CreateDate.
            return GetMessages("", "State=1 AND SendDate BETWEEN @p0 AND @p1", DateTime.Parse(beginDate), DateTime.Parse(endDate));
        }

        public List<MessageSend> GetErrorSendMessage(string beginDate, string endDate)
        {
            return GetMessages("", "State=2 AND SendDate BETWEEN @p0 AND @p1", DateTime.Parse(beginDate), DateTime.Parse(endDate));
        }

        public MessageSend GetErrorSendMessage(string id)
        {
            return GetFirst(GetMessages("", "State=2 AND ID=@p0", id));
        }

        public bool DeleteSuccessSendMessage(string beginDate, string endDate)
        {
            // Removes only sent rows (State 1) in the SendDate range. Pending rows have a null
            // SendDate and never match.
            SqlCommon.Execute("DELETE FROM Base_MessageSend WHERE State=1 AND SendDate BETWEEN @p0 AND @p1",
                DateTime.Parse(beginDate), DateTime.Parse(endDate));
            return true;
        }

        public bool DeleteErrorSendMessage(string beginDate, string endDate)
        {
            SqlCommon.Execute("DELETE FROM Base_MessageSend WHERE State=2 AND SendDate BETWEEN @p0 AND @p1",
                DateTime.Parse(beginDate), DateTime.Parse(endDate));
            return true;
        }

        /// <summary>
        /// 把发送失败的消息放回待发送队列.
        /// </summary>
        public bool ReSendMessage(List<MessageSend> list)
        {
            // State 0 makes SetState clear SendDate and ErrorInfo, so the message reappears in the
            // pending reads as if newly queued. The current state of each row is not checked.
            SetState(list, 0);
            return true;
        }

        public DataSet GetSuccessSendMessage(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            // The State filter sits in a derived table aliased m, so the caller's condition and
            // order apply only inside it. SendDate DESC is passed as the default order argument.
            return SqlCommon.GetPage("(SELECT * FROM Base_MessageSend WHERE State=1) m", condition, orderby, "SendDate DESC",
                pageSize, currentPage, out totalRecord, out realRecord);
        }

        public DataSet GetErrorSendMessage(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            return SqlCommon.GetPage("(SELECT * FROM Base_MessageSend WHERE State=2) m", condition, orderby, "SendDate DESC",
                pageSize, currentPage, out totalRecord, out realRecord);
        }

        private static List<MessageSend> GetMessages(string top, string where, params object[] paras)
        {
            // top is concatenated straight after SELECT, so it must be empty or end with a space,
            // as in "TOP 1 ". The paras values match @p0, @p1 and so on by position.
            return SqlCommon.GetList<MessageSend>("SELECT " + top + "* FROM Base_MessageSend WHERE " + where + " ORDER BY CreateDate", paras);
        }

        private static MessageSend GetFirst(List<MessageSend> list)
        {
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 设置消息的状态: 发送后记下发送时间(失败的记下原因), 放回队列时清除.
        /// </summary>
        private static void SetState(List<MessageSend> list, int state)
        {
            // For example, state 2 writes the current time and the message's ErrorInfo, state 1
            // writes the time and nulls ErrorInfo, and state 0 nulls both.
            foreach (MessageSend ms in list)
                SqlCommon.Execute("UPDATE Base_MessageSend SET State=@p0, SendDate=@p1, ErrorInfo=@p2 WHERE ID=@p3",
                    state, state == 0 ? (object)null : DateTime.Now, state == 2 ? ms.ErrorInfo : null, ms.ID);
        }
    }
}

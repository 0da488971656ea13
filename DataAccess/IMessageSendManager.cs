/*
 * Declares the outgoing message store. It reads messages by type and date range, records a send
 * pass through SendComplete, and inserts either one message (with a string result) or a list (with
 * a bool result). Sent and failed messages can be read, deleted or resent. Dates are passed as
 * strings throughout.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IMessageSendManager
    {
        List<MessageSend> GetMessage(MessageType messageType, string beginDate, string endDate);
        List<MessageSend> GetSystemMessage(string beginDate, string endDate, string userName);
        MessageSend GetOneMessage(MessageType messageType, string beginDate, string endDate);
        /// <summary>
        /// Takes the success list and the error list in one call, so both outcomes of a send pass
        /// are handed over together.
        /// </summary>
        bool SendComplete(List<MessageSend> successSendList, List<MessageSend> errorSendList);
        bool InsertMessage(List<MessageSend> list);
        string InsertMessage(MessageSend ms);
        List<MessageSend> GetSuccessSendMessage(string beginDate, string endDate);
        List<MessageSend> GetErrorSendMessage(string beginDate, string endDate);
        MessageSend GetErrorSendMessage(string id);
        bool DeleteSuccessSendMessage(string beginDate, string endDate);
        bool DeleteErrorSendMessage(string beginDate, string endDate);
        bool ReSendMessage(List<MessageSend> list);
        DataSet GetSuccessSendMessage(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord);
        DataSet GetErrorSendMessage(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord);
    }
}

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
    public class MessageSendManager : IMessageSendManager
    {
        public List<MessageSend> GetMessage(MessageType messageType, string beginDate, string endDate)
        {
            throw new NotImplementedException();
        }
        public List<MessageSend> GetSystemMessage(string beginDate, string endDate, string userName)
        {
            throw new NotImplementedException();
        }
        public MessageSend GetOneMessage(MessageType messageType, string beginDate, string endDate)
        {
            throw new NotImplementedException();
        }
        public bool SendComplete(List<MessageSend> successSendList, List<MessageSend> errorSendList)
        {
            throw new NotImplementedException();
        }
        public bool InsertMessage(List<MessageSend> list)
        {
            throw new NotImplementedException();
        }
        public string InsertMessage(MessageSend ms)
        {
            throw new NotImplementedException();
        }
        public List<MessageSend> GetSuccessSendMessage(string beginDate, string endDate)
        {
            throw new NotImplementedException();
        }
        public List<MessageSend> GetErrorSendMessage(string beginDate, string endDate)
        {
            throw new NotImplementedException();
        }
        public MessageSend GetErrorSendMessage(string id)
        {
            throw new NotImplementedException();
        }
        public bool DeleteSuccessSendMessage(string beginDate, string endDate)
        {
            throw new NotImplementedException();
        }
        public bool DeleteErrorSendMessage(string beginDate, string endDate)
        {
            throw new NotImplementedException();
        }
        public bool ReSendMessage(List<MessageSend> list)
        {
            throw new NotImplementedException();
        }
        public DataSet GetSuccessSendMessage(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetErrorSendMessage(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
    }
}

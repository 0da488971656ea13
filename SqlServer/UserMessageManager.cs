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
    public class UserMessageManager : IUserMessageManager
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public bool SaveUserMessageSet(UserMessageSet messageSet)
        {
            throw new NotImplementedException();
        }
        public IList<UserMessageInstance> GetMessageInstance(string userID)
        {
            throw new NotImplementedException();
        }
        public void SetMessageRead(string id)
        {
            throw new NotImplementedException();
        }
        public UserMessageInstance GetMessage(string id)
        {
            throw new NotImplementedException();
        }
        public UserMessageSet GetUserMessageSet(string userID, MessageCode messageCode)
        {
            throw new NotImplementedException();
        }
        public bool InsertUserMessage(UserMessageInstance userMessageInstance)
        {
            throw new NotImplementedException();
        }
        public bool DeleteUserMessage(string beginDate, string endDate)
        {
            throw new NotImplementedException();
        }
        public IList<UserMessageInstance> GetUserMessage(string beginDate, string endDate)
        {
            throw new NotImplementedException();
        }
        public IList<UserMessageInstance> GetUserMessage(int count)
        {
            throw new NotImplementedException();
        }
        public DataSet GetUserMessage(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public IList<UserMessageInstance> GetUnReadMessage(string userID)
        {
            throw new NotImplementedException();
        }
        public bool ClearUserMessage(string userID)
        {
            throw new NotImplementedException();
        }
        public bool SaveMessageServicePara(MessageServerPara para)
        {
            throw new NotImplementedException();
        }
        public MessageServerPara GetMessageServicePara()
        {
            throw new NotImplementedException();
        }
        public void SendWeixin(string userID, string result)
        {
            throw new NotImplementedException();
        }
        public void SendMail(string userID, string result)
        {
            throw new NotImplementedException();
        }
        public void SendMessage(string userid, string desc, string bizEntityID, string keyValue, CurrentContext Context)
        {
            throw new NotImplementedException();
        }
    }
}

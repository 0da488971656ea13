/*
 * Declares per-user message handling: message settings per user and MessageCode, and stored
 * message instances read by user, id, date range, count or paged DataSet. It also marks messages
 * read, clears them, and stores the message service parameters. SendWeixin, SendMail and
 * SendMessage each take a user id and text, and SendMessage takes its own CurrentContext argument
 * even though SetContext exists.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IUserMessageManager
    {
        void SetContext(CurrentContext Context);
        bool SaveUserMessageSet(UserMessageSet messageSet);
        IList<UserMessageInstance> GetMessageInstance(string userID);
        void SetMessageRead(string id);
        UserMessageInstance GetMessage(string id);
        UserMessageSet GetUserMessageSet(string userID, MessageCode messageCode);
        bool InsertUserMessage(UserMessageInstance userMessageInstance);
        bool DeleteUserMessage(string beginDate, string endDate);
        IList<UserMessageInstance> GetUserMessage(string beginDate, string endDate);
        IList<UserMessageInstance> GetUserMessage(int count);
        DataSet GetUserMessage(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        IList<UserMessageInstance> GetUnReadMessage(string userID);
        bool ClearUserMessage(string userID);
        bool SaveMessageServicePara(MessageServerPara para);
        MessageServerPara GetMessageServicePara();
        void SendWeixin(string userID, string result);
        void SendMail(string userID, string result);
        void SendMessage(string userid, string desc, string bizEntityID, string keyValue, CurrentContext Context);
    }
}

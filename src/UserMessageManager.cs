/*
 * Forwards user-message calls to an IUserMessageManager created by BusinessFactory. These cover
 * message settings, message instances, read state, date-range and paged queries, clearing, service
 * parameters, and sending by Weixin or mail. SetContext passes the context straight to the
 * delegate and keeps no copy. Every result comes from the delegate unchanged.
 */
using System.Data;
using System.Collections.Generic;
using Pelleren.Common;
using Pelleren.DataAccess;
using Pelleren.SqlServer;
using System.Data.SqlClient;

namespace Pelleren.Business
{
    public class UserMessageManager
    {
        private IUserMessageManager um = BusinessFactory.CreateUserMessageManager();

        public void SetContext(CurrentContext Context)
        {
            um.SetContext(Context);
        }

        public bool SaveUserMessageSet(UserMessageSet messageSet)
        {
            return um.SaveUserMessageSet(messageSet);
        }

        public IList<UserMessageInstance> GetMessageInstance(string userID)
        {
            return um.GetMessageInstance(userID);
        }

        public void SetMessageRead(string id)
        {
            um.SetMessageRead(id);
        }

        public UserMessageInstance GetMessage(string id)
        {
            return um.GetMessage(id);
        }

        public UserMessageSet GetUserMessageSet(string userID, MessageCode messageCode)
        {
            return um.GetUserMessageSet(userID, messageCode);
        }

        public bool InsertUserMessage(UserMessageInstance userMessageInstance)
        {
            return um.InsertUserMessage(userMessageInstance);
        }

        /// <summary>
        /// The begin and end dates are passed as strings without parsing, so their format is
        /// whatever the delegate expects.
        /// </summary>
        public bool DeleteUserMessage(string beginDate, string endDate)
        {
            return um.DeleteUserMessage(beginDate,endDate);
        }

        public IList<UserMessageInstance> GetUserMessage(string beginDate, string endDate)
        {
            return um.GetUserMessage(beginDate, endDate);
        }
        public IList<UserMessageInstance> GetUserMessage(int count)
        {
            return um.GetUserMessage(count);
        }
        /// <summary>
        /// totalRecord and realRecord are out values set by the delegate; pageSize and currentPage
        /// go through unchanged.
        /// </summary>
        public DataSet GetUserMessage(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            return um.GetUserMessage(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
        }

        public IList<UserMessageInstance> GetUnReadMessage(string userID)
        {
            return um.GetUnReadMessage(userID);
        }

        /// <summary>
        /// 1、清除该人所有消息，包括已读和未读
        /// 2、清除该人未读消息，并将已读消息全部置为未读
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public bool ClearUserMessage(string userID)
        {
            // The two behaviours listed in the summary are both inside the delegate; this method
            // only returns its flag.
            return um.ClearUserMessage(userID);
        }

        public bool SaveMessageServicePara(MessageServerPara para)
        {
            return um.SaveMessageServicePara(para);
        }

        public MessageServerPara GetMessageServicePara()
        {
            return um.GetMessageServicePara();
        }

        public void SendWeixin(string userID, string result)
        {
            um.SendWeixin(userID, result);
        }

        public void SendMail(string userID, string result)
        {
            um.SendMail(userID, result);
        }

        /// <summary>
        /// Takes its own Context argument and passes that one on, separate from any context given
        /// to SetContext.
        /// </summary>
        public void SendMessage(string userid, string desc, string bizEntityID, string keyValue, CurrentContext Context)
        {
            um.SendMessage(userid, desc, bizEntityID, keyValue, Context);
        }
    }
}

/*
 * Stores user messages and per-user delivery settings, and delivers messages by mail, WeCom or an
 * SMS queue. SendMessage is the main path: it inserts the message row, reads the user's setting
 * for MessageCode.Message, and fans out to SendMail, SendWeixin and MessageSendManager according
 * to its flags. Server settings come from the one Base_MessageServerPara row that
 * SaveMessageServicePara replaces. List reads built on GetMessages sort newest first.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Configuration;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 用户消息(Base_UserMessage), 用户的消息设置(Base_UserMessageSet), 消息服务设置(Base_MessageServerPara),
    /// 以及经邮件、企业微信与短信队列的发送.
    /// </summary>
    public class UserMessageManager : IUserMessageManager
    {
        /// <summary>
        /// Starts from Context.Current and is replaced by SetContext. Only GetUserMessage(int)
        /// reads it.
        /// </summary>
        private CurrentContext context = Context.Current;

        public void SetContext(CurrentContext Context)
        {
            context = Context;
        }

        public bool SaveUserMessageSet(UserMessageSet messageSet)
        {
            // Delete-then-insert keeps at most one setting per user and message code.
            SqlCommon.Execute("DELETE FROM Base_UserMessageSet WHERE UserID=@p0 AND MessageCode=@p1", messageSet.UserID, messageSet.MessageCode);
            return SqlCommon.Insert("Base_UserMessageSet", messageSet) > 0;
        }

        public UserMessageSet GetUserMessageSet(string userID, MessageCode messageCode)
        {
            return SqlCommon.GetOne<UserMessageSet>("SELECT * FROM Base_UserMessageSet WHERE UserID=@p0 AND MessageCode=@p1", userID, messageCode);
        }

        public IList<UserMessageInstance> GetMessageInstance(string userID)
        {
            return GetMessages("", "UserID=@p0", userID);
        }

        public void SetMessageRead(string id)
        {
            SqlCommon.Execute("UPDATE Base_UserMessage SET IsRead=1, ReadDate=@p0 WHERE ID=@p1", DateTime.Now, id);
        }

        public UserMessageInstance GetMessage(string id)
        {
            IList<UserMessageInstance> list = GetMessages("", "ID=@p0", id);
            return list.Count > 0 ? list[0] : null;
        }

        public bool InsertUserMessage(UserMessageInstance userMessageInstance)
        {
            if (string.IsNullOrEmpty(userMessageInstance.ID))
                userMessageInstance.ID = SqlCommon.NewID();
            // A default SendDate (DateTime.MinValue) is treated as unset and replaced by the
            // current time.
            if (userMessageInstance.SendDate == default(DateTime))
                userMessageInstance.SendDate = DateTime.Now;
            return SqlCommon.Insert("Base_UserMessage", userMessageInstance) > 0;
        }

        public bool DeleteUserMessage(string beginDate, string endDate)
        {
            // DateTime.Parse uses the current culture and throws on unparsable text. BETWEEN
            // includes both ends, so an end date given without a time stops at that day's
            // midnight.
            SqlCommon.Execute("DELETE FROM Base_UserMessage WHERE SendDate BETWEEN @p0 AND @p1", DateTime.Parse(beginDate), DateTime.Parse(endDate));
            return true;
        }

        /// <summary>
        /// 所有用户在时间范围内的消息.
        /// </summary>
        public IList<UserMessageInstance> GetUserMessage(string beginDate, string endDate)
        {
            return GetMessages("", "SendDate BETWEEN @p0 AND @p1", DateTime.Parse(beginDate), DateTime.Parse(endDate));
        }

        /// <summary>
        /// 当前用户最新的 count 条消息.
        /// </summary>
        public IList<UserMessageInstance> GetUserMessage(int count)
        {
            // count goes into the SQL as TOP n, and with the descending SendDate order this yields
            // the newest n messages.
            return GetMessages("TOP " + count + " ", "UserID=@p0", context.UserID);
        }

        public DataSet GetUserMessage(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            return SqlCommon.GetPage("Base_UserMessage", condition, orderby, "SendDate DESC", pageSize, currentPage, out totalRecord, out realRecord);
        }

        public IList<UserMessageInstance> GetUnReadMessage(string userID)
        {
            return GetMessages("", "UserID=@p0 AND IsRead=0", userID);
        }

        /// <summary>
        /// 清除该用户的所有消息, 包括已读和未读.
        /// </summary>
        public bool ClearUserMessage(string userID)
        {
            SqlCommon.Execute("DELETE FROM Base_UserMessage WHERE UserID=@p0", userID);
            return true;
        }

        public bool SaveMessageServicePara(MessageServerPara para)
        {
            // Deleting every row first keeps a single server-settings row for
            // GetMessageServicePara to read.
            SqlCommon.Execute("DELETE FROM Base_MessageServerPara");
            return SqlCommon.Insert("Base_MessageServerPara", para) > 0;
        }

        public MessageServerPara GetMessageServicePara()
        {
            return SqlCommon.GetOne<MessageServerPara>("SELECT * FROM Base_MessageServerPara");
        }

        /// <summary>
        /// 经企业微信应用发给用户绑定的微信号(未绑定时不发): 先取 access_token, 再发文本消息.
        /// </summary>
        public void SendWeixin(string userID, string result)
        {
            string weixinUser = GetUserColumn(userID, "WeixinUserID");
            if (string.IsNullOrEmpty(weixinUser))
                return;
            MessageServerPara para = GetMessageServicePara();
            // Trimming a trailing slash keeps exactly one slash before cgi-bin/ whether or not the
            // configured base ends in one.
            string url = para.WeixinUrl.TrimEnd('/') + "/cgi-bin/";
            using (WebClient webClient = new WebClient { Encoding = Encoding.UTF8 })
            {
                // The token is pulled from the reply by regex. GetWeixinReply has already thrown
                // if errcode was not 0. The corp ID and secret are URL-escaped.
                string token = Regex.Match(GetWeixinReply(webClient, url + "gettoken?corpid=" + Uri.EscapeDataString(para.WeixinCorpID) +
                    "&corpsecret=" + Uri.EscapeDataString(para.WeixinSecret), null), "\"access_token\"\\s*:\\s*\"([^\"]*)\"").Groups[1].Value;
                // JavaScriptStringEncode with true adds the surrounding quotes and escapes the
                // text, so IDs or content with quotes or newlines stay valid JSON. The agent ID is
                // written unquoted as a number.
                GetWeixinReply(webClient, url + "message/send?access_token=" + Uri.EscapeDataString(token),
                    "{\"touser\":" + HttpUtility.JavaScriptStringEncode(weixinUser, true) + ",\"msgtype\":\"text\",\"agentid\":" + para.WeixinAgentID +
                    ",\"text\":{\"content\":" + HttpUtility.JavaScriptStringEncode(result, true) + "}}");
            }
        }

        /// <summary>
        /// 企业微信接口的应答, errcode 不为0时抛出异常. body 为 null 时用 GET, 否则 POST.
        /// </summary>
        private static string GetWeixinReply(WebClient webClient, string url, string body)
        {
            string reply = body == null ? webClient.DownloadString(url) : webClient.UploadString(url, body);
            // A reply with no errcode field gives an empty group, which is not "0", so it also
            // throws.
            if (Regex.Match(reply, "\"errcode\"\\s*:\\s*(-?\\d+)").Groups[1].Value != "0")
                throw new Exception("企业微信: " + reply);
            return reply;
        }

        /// <summary>
        /// 按消息服务设置发邮件到用户的邮箱(没有邮箱时不发).
        /// </summary>
        public void SendMail(string userID, string result)
        {
            string email = GetUserColumn(userID, "Email");
            if (string.IsNullOrEmpty(email))
                return;
            MessageServerPara para = GetMessageServicePara();
            // Both the client and the message are disposed after sending; server, port and SSL
            // come from the stored settings.
            using (SmtpClient client = new SmtpClient(para.MailServer, para.MailPort) { EnableSsl = para.MailSSL })
            using (MailMessage mail = new MailMessage(para.MailFrom, email, "消息提醒", result))
            {
                // Credentials are set only when a mail user is configured; otherwise the client
                // sends without them.
                if (!string.IsNullOrEmpty(para.MailUser))
                    client.Credentials = new NetworkCredential(para.MailUser, para.MailPassword);
                // Mono 的 SmtpClient 不按 system.net/mailSettings 的投递方式, 故在此照配置设置取件目录(相对于程序目录).
                SmtpSection smtpSection = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                if (smtpSection != null && smtpSection.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
                {
                    client.DeliveryMethod = smtpSection.DeliveryMethod;
                    // Directory.CreateDirectory creates the folder if needed and returns it, so
                    // FullName is an absolute path under the application base directory.
                    client.PickupDirectoryLocation = Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                        smtpSection.SpecifiedPickupDirectory.PickupDirectoryLocation)).FullName;
                }
                client.Send(mail);
            }
        }

        /// <summary>
        /// 写入用户消息, 再按用户对该类消息的设置经邮件、企业微信或短信队列发送.
        /// </summary>
        public void SendMessage(string userid, string desc, string bizEntityID, string keyValue, CurrentContext Context)
        {
            // The message row is written before any delivery, so it stays stored even if a later
            // delivery throws.
            InsertUserMessage(new UserMessageInstance { UserID = userid, Content = desc, BizEntityID = bizEntityID, KeyValue = keyValue,
                Sender = Context == null ? null : Context.UserName });
            UserMessageSet messageSet = GetUserMessageSet(userid, MessageCode.Message);
            // With no setting for this user, only the stored message remains.
            if (messageSet == null)
                return;
            if (messageSet.ByMail)
                SendMail(userid, desc);
            if (messageSet.ByWeixin)
                SendWeixin(userid, desc);
            // SMS is not sent here; a queue entry carrying the user's name and mobile is handed to
            // MessageSendManager.
            if (messageSet.BySMS)
                new MessageSendManager().InsertMessage(new MessageSend { MessageType = MessageType.SMS, UserName = GetUserColumn(userid, "Name"),
                    Mobile = GetUserColumn(userid, "Mobile"), Content = desc });
        }

        private static string GetUserColumn(string userID, string column)
        {
            return (string)SqlCommon.ExecuteScalar("SELECT " + column + " FROM Base_User WHERE ID=@p0", userID);
        }

        private static IList<UserMessageInstance> GetMessages(string top, string where, params object[] paras)
        {
            // top is either empty or "TOP n " with its trailing space, and where carries its own
            // @p placeholders matched to paras.
            return SqlCommon.GetList<UserMessageInstance>("SELECT " + top + "* FROM Base_UserMessage WHERE " + where + " ORDER BY SendDate DESC", paras);
        }
    }
}

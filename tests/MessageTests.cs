/*
 * Covers the outgoing SMS queue in MessageSendManager and user messaging in UserMessageManager.
 * The SMS test follows messages from the queue to sent or failed, resends a failure and purges the
 * sent ones. The delivery test points the Weixin URL at a local WeChatServer that records
 * requests, reads the .eml written into the mail folder, then checks the in-app inbox. The last
 * test stores a received SMS.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Pelleren.Business;
using Pelleren.DataAccess;
using WeChatStandIn;
using Xunit;

namespace Pelleren.Tests
{
    public class MessageTests
    {
        public MessageTests()
        {
            TestDatabase.Create();
        }

        [Fact]
        public void QueuedSmsIsSentFailedResentAndListed()
        {
            MessageSendManager msm = new MessageSendManager();
            MessageSend a = new MessageSend { Mobile = "13800000001", Content = "甲", CreateDate = DateTime.Now.AddMinutes(-2) };
            MessageSend b = new MessageSend { Mobile = "13800000002", Content = "乙", CreateDate = DateTime.Now.AddMinutes(-1) };
            Assert.True(msm.InsertMessage(new List<MessageSend> { a, b }));
            // Dates are passed as sortable ISO strings spanning a day either side of now.
            string from = DateTime.Now.AddDays(-1).ToString("s"), to = DateTime.Now.AddDays(1).ToString("s");
            // GetOneMessage returns the earlier queued SMS: a was created a minute before b.
            Assert.Equal("甲", msm.GetOneMessage(MessageType.SMS, from, to).Content);

            b.ErrorInfo = "号码无效";
            // SendComplete takes the succeeded list and the failed list. Both leave the queue, and
            // b keeps its ErrorInfo.
            msm.SendComplete(new List<MessageSend> { a }, new List<MessageSend> { b });
            Assert.Empty(msm.GetMessage(MessageType.SMS, from, to));
            Assert.Equal("甲", msm.GetSuccessSendMessage(from, to).Single().Content);
            Assert.Equal("号码无效", msm.GetErrorSendMessage(b.ID).ErrorInfo);
            int total, real;
            // The paged error list takes a raw filter with page size 10 and page 1, and finds one
            // failed message in total.
            Assert.Single(msm.GetErrorSendMessage("", "Mobile LIKE '138%'", "", 10, 1, out total, out real).Tables[0].Rows.Cast<object>());
            Assert.Equal(1, total);

            // Resending moves b back into the queue and out of the error list.
            msm.ReSendMessage(new List<MessageSend> { b });
            Assert.Equal("乙", msm.GetMessage(MessageType.SMS, from, to).Single().Content);
            Assert.Empty(msm.GetErrorSendMessage(from, to));
            msm.DeleteSuccessSendMessage(from, to);
            Assert.Empty(msm.GetSuccessSendMessage(from, to));
        }

        [Fact]
        public void SendMessageGoesInAppByMailAndByWeixinAsTheUserChose()
        {
            string mail = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mail");
            // The mail folder is cleared, so the single .eml read below is the one this send
            // wrote.
            if (Directory.Exists(mail)) Directory.Delete(mail, true);
            new DatabaseManager().Execute("INSERT INTO Base_User (ID, Name, Email, WeixinUserID, Mobile) " +
                "VALUES ('u1', 'amy', 'amy@example.com', 'wx-amy', '139')");
            UserMessageManager um = new UserMessageManager();
            using (WeChatServer wx = new WeChatServer())
            {
                um.SaveMessageServicePara(new MessageServerPara { MailServer = "smtp.example.com", MailPort = 25, MailFrom = "gmis@example.com",
                    WeixinUrl = wx.Url, WeixinCorpID = "corp", WeixinSecret = "secret", WeixinAgentID = 7 });
                um.SaveUserMessageSet(new UserMessageSet { UserID = "u1", MessageCode = MessageCode.Message, ByMail = true, ByWeixin = true });
                // The message is stored in-app and, following the saved set, also sent by mail and
                // by Weixin, but not by SMS.
                um.SendMessage("u1", "请审批 \"合同\"", "000002", "1", new CurrentContext { UserName = "bob" });

                Assert.Equal(2, wx.Received.Count);
                // Weixin first receives a token request carrying the corp ID and secret. It then
                // receives a text message to the user's WeixinUserID with agent ID 7, with the
                // quotes in the content JSON-escaped.
                Assert.StartsWith("/cgi-bin/gettoken?corpid=corp&corpsecret=secret", wx.Received[0]);
                Assert.EndsWith("\n{\"touser\":\"wx-amy\",\"msgtype\":\"text\",\"agentid\":7,\"text\":{\"content\":\"请审批 \\\"合同\\\"\"}}", wx.Received[1]);
            }
            string eml = File.ReadAllText(Directory.GetFiles(mail, "*.eml").Single());
            Assert.Contains("To: amy@example.com", eml);
            // The mail body follows the blank line after the headers and is the base64 of the
            // UTF-8 content.
            Assert.Equal("请审批 \"合同\"", Encoding.UTF8.GetString(Convert.FromBase64String(eml.Substring(eml.IndexOf("\r\n\r\n")).Trim())));

            // The in-app copy records as Sender the UserName from the CurrentContext passed to
            // SendMessage.
            UserMessageInstance m = um.GetUnReadMessage("u1").Single();
            Assert.Equal("bob", m.Sender);
            um.SetMessageRead(m.ID);
            Assert.Empty(um.GetUnReadMessage("u1"));
            Assert.True(um.GetMessage(m.ID).IsRead);
            // BySMS stays false because the saved set never turned it on.
            Assert.False(um.GetUserMessageSet("u1", MessageCode.Message).BySMS);
        }

        [Fact]
        public void ReceivedSmsIsStoredInItsDataEntity()
        {
            new MessageSendManager().InsertSMSReceive("S9", "13900000009", "2026-12-01 08:30:00", "收到");
            System.Data.DataRow row = new BizInstance().Query("SELECT SMSNumber, Mobile, ReceiveDate, Content FROM Base_SMSReceive").Tables[0].Rows[0];
            Assert.Equal("S9 13900000009 收到", row["SMSNumber"] + " " + row["Mobile"] + " " + row["Content"]);
            // The ReceiveDate text is stored as a date.
            Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 0), Convert.ToDateTime(row["ReceiveDate"]));
        }
    }
}

/*
 * One outgoing message record: type, recipient user name and mobile, text, creation time, a
 * nullable send time, an integer State and ErrorInfo text.
 */
using System;

namespace Pelleren.DataAccess
{
    /// <summary>
    /// 待发送的消息(如短信). State: 0 待发送, 1 发送成功, 2 发送失败(ErrorInfo 为原因).
    /// </summary>
    public class MessageSend
    {
        public string ID { get; set; }
        public MessageType MessageType { get; set; }
        public string UserName { get; set; }
        public string Mobile { get; set; }
        public string Content { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime? SendDate { get; set; }
        public int State { get; set; }
        public string ErrorInfo { get; set; }
    }
}

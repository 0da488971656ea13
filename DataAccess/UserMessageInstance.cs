/*
 * One message to a user: text, sender, send time, read flag and nullable read time, with a link to
 * a business record through BizEntityID and KeyValue.
 */
using System;

namespace Pelleren.DataAccess
{
    /// <summary>
    /// 发给用户的消息, 可关联一条业务记录.
    /// </summary>
    public class UserMessageInstance
    {
        public string ID { get; set; }
        public string UserID { get; set; }
        public string Content { get; set; }
        public string BizEntityID { get; set; }
        public string KeyValue { get; set; }
        public string Sender { get; set; }
        public DateTime SendDate { get; set; }
        public bool IsRead { get; set; }
        public DateTime? ReadDate { get; set; }
    }
}

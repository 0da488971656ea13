/*
 * For each user and message code, three boolean channel flags (mail, SMS and Weixin), all false by
 * default.
 */
namespace Pelleren.DataAccess
{
    /// <summary>
    /// 用户对一类消息的设置: 除系统内消息外, 另以哪些方式发送.
    /// </summary>
    public class UserMessageSet
    {
        public string UserID { get; set; }
        public MessageCode MessageCode { get; set; }
        public bool ByMail { get; set; }
        public bool BySMS { get; set; }
        public bool ByWeixin { get; set; }
    }
}

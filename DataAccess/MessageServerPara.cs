/*
 * Settings for two channels: a mail server (host, port, account, password, sender address, SSL
 * flag) and a Weixin application (base URL, corp ID, secret, agent ID).
 */
namespace Pelleren.DataAccess
{
    /// <summary>
    /// 消息服务的设置: 邮件服务器与企业微信应用(WeixinUrl 为其接口的基地址).
    /// </summary>
    public class MessageServerPara
    {
        public string MailServer { get; set; }
        public int MailPort { get; set; }
        public string MailUser { get; set; }
        public string MailPassword { get; set; }
        public string MailFrom { get; set; }
        public bool MailSSL { get; set; }
        public string WeixinUrl { get; set; }
        public string WeixinCorpID { get; set; }
        public string WeixinSecret { get; set; }
        public int WeixinAgentID { get; set; }
    }
}

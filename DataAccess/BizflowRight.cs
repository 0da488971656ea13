/*
 * Gives a user or a role a RightLevel on one Bizflow; RightLevel is a bare int, so values other
 * than the two documented ones are not rejected here.
 */
namespace Pelleren.DataAccess
{
    public class BizflowRight
    {
        public string ID { get; set; }
        public string BizflowID { get; set; }
        public string UserID { get; set; }
        public string RoleID { get; set; }
        /// <summary>
        /// 2 所有者, 1 查看者
        /// </summary>
        public int RightLevel { get; set; }
    }
}

using System;

namespace Pelleren.DataAccess
{
    /// <summary>
    /// 委托: 在 StartDate 至 EndDate 之间, AccreditUserID 拥有 UserID 的角色.
    /// </summary>
    public class RoleAccredit
    {
        public string ID { get; set; }
        public string UserID { get; set; }
        public string AccreditUserID { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}

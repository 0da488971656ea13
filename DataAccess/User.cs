/*
 * A system user: login name, password, real name, ORG, mobile, email, Weixin user ID, a manager
 * flag, a login-failure count and a nullable last login time. RoleIDs is not initialized, so it
 * starts null.
 */
using System;
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public class User
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public string RealName { get; set; }
        public string ORG { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string WeixinUserID { get; set; }
        public bool IsManager { get; set; }
        /// <summary>连续登录失败次数</summary>
        public int PwdCount { get; set; }
        public DateTime? LastLoginDate { get; set; }
        /// <summary>Insert/Update 时不为 null 则替换用户的角色</summary>
        public List<string> RoleIDs { get; set; }
    }
}

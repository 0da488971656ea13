/*
 * Values of one logged-in session, read through Context's static properties; a new instance starts
 * with empty collections except RoleDataRight, with null strings, and with LoginDate at
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    /// <summary>
    /// 当前用户的上下文: 登录信息、系统参数、角色与权限, 由 SetContext 交给数据层.
    /// </summary>
    public class CurrentContext
    {
        public string UserID { get; set; }
        public string UserName { get; set; }
        public string LoginName { get; set; }
        public DateTime LoginDate { get; set; }
        public string ORGID { get; set; }
        public string ORGName { get; set; }
        public string OrgFullID { get; set; }
        public Dictionary<string, object> SysPara { get; set; } = new Dictionary<string, object>();
        public List<Role> RoleList { get; set; } = new List<Role>();
        public List<Role> AccreditRole { get; set; } = new List<Role>();
        public IList<RoleSysRight> SysRight { get; set; } = new List<RoleSysRight>();
        public List<RoleRight> Right { get; set; } = new List<RoleRight>();
        /// <summary>
        /// No initializer, so this is null until assigned; check for null before enumerating it.
        /// </summary>
        public IList<RoleDataRight> RoleDataRight { get; set; }
        public List<User> AccreditUser { get; set; } = new List<User>();
        public List<User> AccreditFromUser { get; set; } = new List<User>();
    }
}

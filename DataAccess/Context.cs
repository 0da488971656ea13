/*
 * Holds the logged-in session as process-wide static state. Every property forwards to the one
 * CurrentContext in Current, so assigning a new CurrentContext to Current switches all of them at
 * once, and that instance can be handed on whole. Cache is a separate dictionary shared by all
 * threads and emptied only through ClearCache. Nothing here is per-thread, so code running for two
 * sessions in one process sees the same values.
 */
using System;
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    /// <summary>
    /// 登录后的全局上下文(静态), 其值存于 Current, 可直接交给各管理类的 SetContext.
    /// </summary>
    public static class Context
    {
        /// <summary>
        /// A plain writable field: replacing it copies nothing, and each property reads whatever
        /// instance the field refers to at the moment of the call.
        /// </summary>
        public static CurrentContext Current = new CurrentContext();

        /// <summary>
        /// 数据层按键缓存的元数据(如表的列名), 登录、换库或定义改变后清除.
        /// </summary>
        public static readonly Dictionary<string, object> Cache = new Dictionary<string, object>();

        /// <summary>
        /// Locks the dictionary's own monitor; other code that reads or fills Cache is kept out
        /// during the clear only if it locks the same object.
        /// </summary>
        public static void ClearCache()
        {
            // Cache is readonly, so the lock target cannot change between callers.
            lock (Cache) Cache.Clear();
        }

        /// <summary>
        /// Setters write through to Current, so a value set here is lost if Current is replaced
        /// afterwards.
        /// </summary>
        public static string UserID
        {
            get { return Current.UserID; }
            set { Current.UserID = value; }
        }
        public static string UserName
        {
            get { return Current.UserName; }
            set { Current.UserName = value; }
        }
        public static string LoginName
        {
            get { return Current.LoginName; }
            set { Current.LoginName = value; }
        }
        public static DateTime LoginDate
        {
            get { return Current.LoginDate; }
            set { Current.LoginDate = value; }
        }
        public static string ORGID
        {
            get { return Current.ORGID; }
            set { Current.ORGID = value; }
        }
        public static string ORGName
        {
            get { return Current.ORGName; }
            set { Current.ORGName = value; }
        }
        public static string OrgFullID
        {
            get { return Current.OrgFullID; }
            set { Current.OrgFullID = value; }
        }
        /// <summary>
        /// Assigning replaces the dictionary on Current rather than merging entries into it.
        /// </summary>
        public static Dictionary<string, object> SysPara
        {
            get { return Current.SysPara; }
            set { Current.SysPara = value; }
        }
        public static List<Role> RoleList
        {
            get { return Current.RoleList; }
            set { Current.RoleList = value; }
        }
        public static List<Role> AccreditRole
        {
            get { return Current.AccreditRole; }
            set { Current.AccreditRole = value; }
        }
        public static IList<RoleSysRight> SysRight
        {
            get { return Current.SysRight; }
            set { Current.SysRight = value; }
        }
        public static List<RoleRight> Right
        {
            get { return Current.Right; }
            set { Current.Right = value; }
        }
        /// <summary>
        /// Reads null unless set, because CurrentContext gives RoleDataRight no initial list,
        /// unlike the other collections.
        /// </summary>
        public static IList<RoleDataRight> RoleDataRight
        {
            get { return Current.RoleDataRight; }
            set { Current.RoleDataRight = value; }
        }
        public static List<User> AccreditUser
        {
            get { return Current.AccreditUser; }
            set { Current.AccreditUser = value; }
        }
        public static List<User> AccreditFromUser
        {
            get { return Current.AccreditFromUser; }
            set { Current.AccreditFromUser = value; }
        }
    }
}

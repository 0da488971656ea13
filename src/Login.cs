/*
 * Fills the shared Context for the user who is logging in; Context.UserID and UserName must
 * already be set, since every lookup here reads them. System parameters and the user's roles are
 * loaded first, then the RoleRight entries of all roles are merged into one per business entity
 * and the RoleDataRight entries into one per business column. Delegation data and the user's
 * organization follow, and ClearCache runs last.
 */
using System;
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
    /// <summary>
    /// 该类主要处理登录时设置上下文的业务逻辑.
    /// </summary>
    public class Login
    {
        /// <summary>
        /// 登录时设置上下文
        /// </summary>
        public static void InitContext()
        {
            //取得系统参数
            SysParaManager paraManager = new SysParaManager();
            Context.SysPara = paraManager.GetAll() ;
            Context.LoginDate = DateTime.Now;
            Context.LoginName = Context.UserName;
            //取得当前用户的角色信息
            RoleRightManager roleRightManager = new RoleRightManager();
            Context.RoleList = roleRightManager.GetUserRole(Context.UserID);
            Context.SysRight = roleRightManager.GetUserSysRight(Context.UserID);
            Context.AccreditRole = roleRightManager.GetUserRoleFromAccredit(Context.UserID);//将当前用户委托的角色信息
            //当前角色的权限信息
            List<RoleRight> rrs = new List<RoleRight>();
            // Keyed by BizEntityID; the first RoleRight granting any of add, edit, delete or read
            // is stored as is, and later roles' flags are written into that same object.
            Dictionary<string,RoleRight> drrs = new Dictionary<string, RoleRight>() ;
            //取得当前用户的菜单信息
            foreach (Role role in Context.RoleList)
            {
  
                IList<RoleRight> lstRR = roleRightManager.GetAll(role.RoleID);
                foreach (RoleRight rr in lstRR)
                {
                    // A first entry for an entity that grants none of the four rights also lands
                    // in the else branch; its AllowRead is false there, so nothing happens and the
                    // missing key is never read.
                    if (!drrs.ContainsKey(rr.BizEntityID) && (rr.AllowAdd||rr.AllowEdit||rr.AllowDelete||rr.AllowRead))
                        drrs.Add(rr.BizEntityID, rr);
                    else
                    {
                        // A later role is merged only when it grants read. Example: role A grants
                        // read only and role B grants add and edit without read; the result keeps
                        // read only.
                        if (rr.AllowRead)
                        {
                            drrs[rr.BizEntityID].AllowRead = true;
                            if (rr.AllowAdd) drrs[rr.BizEntityID].AllowAdd = true;
                            if (rr.AllowDelete) drrs[rr.BizEntityID].AllowDelete = true;
                            if (rr.AllowEdit) drrs[rr.BizEntityID].AllowEdit = true;
                            if (rr.AllowOutput) drrs[rr.BizEntityID].AllowOutput = true;
                            if (rr.OutputToExcel) drrs[rr.BizEntityID].OutputToExcel = true;
                            if (rr.ImportFromExcel) drrs[rr.BizEntityID].ImportFromExcel = true;
                            if (rr.AllowApprove) drrs[rr.BizEntityID].AllowApprove = true;

                            // When the stored entry already has no scope flag set, no scope
                            // changes are made for it.
                            if (!drrs[rr.BizEntityID].OrgSecurity && !drrs[rr.BizEntityID].RoleSecurity && !drrs[rr.BizEntityID].UserSecurity) continue;
                            // Example: stored entry with only UserSecurity set, new entry with
                            // only OrgSecurity set; the steps below clear RoleSecurity and
                            // UserSecurity and set OrgSecurity, leaving Org only.
                            if (!rr.OrgSecurity && !rr.UserSecurity) drrs[rr.BizEntityID].OrgSecurity = false;
                            if (!rr.RoleSecurity)
                            {
                                drrs[rr.BizEntityID].RoleSecurity = false;
                                if (rr.OrgSecurity) drrs[rr.BizEntityID].OrgSecurity = true;
                            }
                            if (!rr.UserSecurity)
                            {
                                drrs[rr.BizEntityID].UserSecurity = false;
                                if (rr.RoleSecurity) drrs[rr.BizEntityID].RoleSecurity = true;
                                if (rr.OrgSecurity) drrs[rr.BizEntityID].OrgSecurity = true;
                            }
                        }
                    }
                }
            }
            // Dictionary enumeration order is not guaranteed, so code should not rely on the order
            // of Context.Right.
            foreach (KeyValuePair<string, RoleRight> pair in drrs)
                rrs.Add(pair.Value);
            Context.Right = rrs;
            //当前用户的被委托的信息
            Context.AccreditUser = roleRightManager.GetAllUserAccredit(Context.UserID);
            //当前用户委托的被委托的信息
            Context.AccreditFromUser = roleRightManager.GetAllFromUserAccredit(Context.UserID);
            //当前用户的数据权限
            Context.RoleDataRight = null;
            foreach (Role role in Context.RoleList )
            {
                // The first role returning a non-empty list becomes the base list itself; an empty
                // list lets the next role's list replace it.
                if(Context.RoleDataRight==null||Context.RoleDataRight.Count==0)
                {
                    Context.RoleDataRight = roleRightManager.GetAllDataRight(role.RoleID);
                }
                else
                {
                    IList<RoleDataRight> lstRDR = roleRightManager.GetAllDataRight(role.RoleID);
                    foreach (RoleDataRight rdr in lstRDR)
                    {
                        bool found = false;
                        // Every entry with the same BizColumnID is updated, and flags are only
                        // set, never cleared. Example: role A gives c1 read, role B gives c1 write
                        // and c2 read; the result is c1 read and write, plus c2 read.
                        for (int j = 0; j < Context.RoleDataRight.Count; j++)
                        {
                            if (rdr.BizColumnID == Context.RoleDataRight[j].BizColumnID)
                            {
                                found = true;
                                if (rdr.AllowRead) Context.RoleDataRight[j].AllowRead = true;
                                if (rdr.AllowWrite) Context.RoleDataRight[j].AllowWrite = true;
                            }
                        }
                        //前面的角色没有该列时, 加上本角色的数据权限
                        if (!found) Context.RoleDataRight.Add(rdr);
                    }
                }
            }

            UserManager userManager = new UserManager();
            User user = userManager.Get(Context.UserID);
            // With no user found, ORGID, ORGName and OrgFullID keep whatever values they had.
            if (user != null)
            {
                Context.ORGID = user.ORG;
                BizInstance inst = new BizInstance();
                // Single quotes in the organization id are doubled before it goes into the SQL
                // literal, and a null ORG becomes "".
                System.Data.DataSet ds = inst.Query("select id,orgname from base_org where orgid='" + (user.ORG ?? "").Replace("'", "''") + "'");
                // Only the first matching row is used; with no rows, ORGName and OrgFullID keep
                // their previous values.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    Context.ORGName = ds.Tables[0].Rows[0]["orgname"].ToString();
                    Context.OrgFullID = ds.Tables[0].Rows[0]["id"].ToString();
                }
            }
            
            // Runs after every Context field above has been set.
            Context.ClearCache();

        }
    }
}

/*
 * Role and permission service. Most calls are forwarded to an IRoleRightManager. GetAllRole reads
 * role rows straight from entity data, and the three GetUser* methods compute a user's effective
 * rights across all of that user's roles. Those merges take the first role's list as the base and
 * fold each later role into it by position. A right granted by any role is turned on, while
 * RoleRight's three security flags stay on only when every role has them on.
 */
using System.Collections.Generic;
using System.Text;
using Pelleren.Business;
using Pelleren.DataAccess;
using System.Data;
using DataRow = System.Data.DataRow;

namespace Pelleren.Business
{
	public class RoleRightManager
	{
		private IRoleRightManager rr = BusinessFactory.CreateRoleRightManager();

		public IList<Role> GetAllRole()
		{
			// Reads entity 000002 through BizInstance rather than rr and expects its first table
			// to hold the two named columns. Each value passes through Common.GetString, and the
			// first Role argument is always empty.
			BizInstance biz = new BizInstance();
			DataSet ds = biz.GetData("000002");
			List<Role> list = new List<Role>();
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				Role role = new Role("", Common.GetString(dr["角色名称"]), Common.GetString(dr["角色编号"]));
				list.Add(role);
			}
			return list;
		}

		public void DeleteRoleRight(string roleID)
		{
			this.rr.DeleteRoleRight(roleID);
		}

		public IList<RoleRight> GetAll(string roleID)
		{
			return this.rr.GetAll(roleID);
		}

		public Role GetRole(string roleID)
		{
			return this.rr.GetRole(roleID);
		}

		public DataSet GetRoleRight(string roleID)
		{
			return this.rr.GetRoleRight(roleID);
		}

		public DataSet GetRoleRight(string roleID, string bizEntityID)
		{
			return this.rr.GetRoleRight(roleID, bizEntityID);
		}

		public bool Insert(RoleRight roleRight)
		{
			return this.rr.Insert(roleRight);
		}

		public bool Update(RoleRight roleRight)
		{
			return this.rr.Update(roleRight);
		}

		public bool InsertSysRight(RoleSysRight roleSysRight)
		{
			return this.rr.InsertSysRight(roleSysRight);
		}

		public bool UpdateSysRight(RoleSysRight roleSysRight)
		{
			return this.rr.UpdateSysRight(roleSysRight);
		}

		public IList<RoleSysRight> GetAllSysRight(string roleID)
		{
			return this.rr.GetAllSysRight(roleID);
		}

		public DataSet GetSysRight(string roleID)
		{
			return this.rr.GetSysRight(roleID);
		}

		public DataSet GetDataRight(string roleID)
		{
			return this.rr.GetDataRight(roleID);
		}

		public List<User> GetAllUserAccredit(string userID)
		{
			return this.rr.GetAllUserAccredit(userID);
		}

		public List<User> GetAllFromUserAccredit(string userID)
		{
			return this.rr.GetAllFromUserAccredit(userID);
		}

		public IList<SysFunction> GetAllSysFunction()
		{
			return this.rr.GetAllSysFunction();
		}

		public List<Role> GetUserRole(string userID)
		{
			return this.rr.GetUserRole(userID);
		}

		public IList<RoleSysRight> GetUserSysRight(string userID)
		{
			// With no roles the loop never runs and this empty list is returned.
			IList<RoleSysRight> sysRightList = new List<RoleSysRight>();
			List<Role> roleList = this.rr.GetUserRole(userID);
			//求所有角色对该用户总权限的并集
			for (int i = 0; i < roleList.Count; i++)
			{
				// The first role's list becomes the result object, so later roles write their
				// grants into that list's entries rather than into copies made here.
				if (i == 0)
					sysRightList = this.GetAllSysRight(roleList[i].RoleID);
				else
				{
					IList<RoleSysRight> sysRightList2 =this.GetAllSysRight(roleList[i].RoleID);
					// Entries are paired by index, which relies on each role's list having the
					// same order and no more entries than the first. For example, role A read-only
					// and role B write-only on entry 0 give read and write.
					for (int j = 0; j < sysRightList2.Count; j++)
					{
						if (sysRightList2[j].AllowRead)
							sysRightList[j].AllowRead = true;
						if (sysRightList2[j].AllowWrite)
							sysRightList[j].AllowWrite = true;
					}
				}
			}
			return sysRightList;
		}

		public IList<RoleRight> GetUserRight(string userID)
		{
			// Same index-based union as GetUserSysRight, returning an empty list when the user has
			// no roles.
			IList<RoleRight> rightList = new List<RoleRight>();
			List<Role> roleList = this.rr.GetUserRole(userID);
			//求所有角色对该用户总权限的并集
			for (int i = 0; i < roleList.Count; i++)
			{
				if (i == 0)
					rightList = this.GetAll(roleList[i].RoleID);
				else
				{
					IList<RoleRight> rightList2 = this.GetAll(roleList[i].RoleID);
					for (int j = 0; j < rightList2.Count; j++)
					{
						if (rightList2[j].AllowRead)
							rightList[j].AllowRead = true;
						if (rightList2[j].AllowAdd)
							rightList[j].AllowAdd = true;
						if (rightList2[j].AllowEdit)
							rightList[j].AllowEdit = true;
						if (rightList2[j].AllowDelete)
							rightList[j].AllowDelete = true;
                        if (rightList2[j].AllowApprove)
                            rightList[j].AllowApprove = true;
						// Security flags merge the other way: one role with OrgSecurity off turns
						// it off for the user, so roles with true and false give false.
						if (!rightList2[j].OrgSecurity)
							rightList[j].OrgSecurity = false;
						if (!rightList2[j].RoleSecurity)
							rightList[j].RoleSecurity = false;
						if (!rightList2[j].UserSecurity)
							rightList[j].UserSecurity = false;
						// The design and Excel flags follow the grant rule again: any role with
						// the flag sets it.
						if (rightList2[j].UiDesign)
							rightList[j].UiDesign = true;
						if (rightList2[j].UpdateFromExcel)
							rightList[j].UpdateFromExcel = true;
						if (rightList2[j].ImportFromExcel)
							rightList[j].ImportFromExcel = true;
						if (rightList2[j].OutputToExcel)
							rightList[j].OutputToExcel = true;
					}
				}
			}
			return rightList;
		}

		public IList<RoleDataRight> GetUserDataRight(string userID)
		{
			IList<RoleDataRight> dataRightList = new List<RoleDataRight>();
			List<Role> roleList = this.rr.GetUserRole(userID);
			//求所有角色对该用户总权限的并集
			for (int i = 0; i < roleList.Count; i++)
			{
				// Data rights use GetAllDataRight per role and the same first-list-as-base merge,
				// on read and write only.
				if (i == 0)
					dataRightList = this.GetAllDataRight(roleList[i].RoleID);
				else
				{
					IList<RoleDataRight> dataRightList2 = this.GetAllDataRight(roleList[i].RoleID);
					for (int j = 0; j < dataRightList2.Count; j++)
					{
						if (dataRightList2[j].AllowRead)
							dataRightList[j].AllowRead = true;
						if (dataRightList2[j].AllowWrite)
							dataRightList[j].AllowWrite = true;
					}
				}
			}
			return dataRightList;
		}

		public bool Insert(RoleAccredit roleAccredit)
		{
			return this.rr.Insert(roleAccredit);
		}

		public bool CancelAccredit(string id, string endDate)
		{
			return this.rr.CancelAccredit(id, endDate);
		}

		public IList<RoleAccredit> GetAllRoleAccredit(string userID)
		{
			return this.rr.GetAllRoleAccredit(userID);
		}

		public List<Role> GetUserRoleFromAccredit(string userID)
		{
			return this.rr.GetUserRoleFromAccredit(userID);
		}

        /// <summary>
        /// 获取所有角色数据权限
        /// </summary>
        /// <param name="roleID"></param>
        /// <returns></returns>
        public IList<RoleDataRight> GetAllDataRight(string roleID)
        {
            return this.rr.GetAllDataRight(roleID);
        }

        public bool SaveDataRight(RoleDataRight roleDataRight)
        {
            return this.rr.SaveDataRight(roleDataRight);
        }

        public bool DeleteDataRight(string roleID)
        {
            return this.rr.DeleteDataRight(roleID);
        }
	}
}

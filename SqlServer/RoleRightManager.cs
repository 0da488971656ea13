// AUTO-STUB
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataRow = Pelleren.DataAccess.DataRow;

namespace Pelleren.SqlServer
{
    public class RoleRightManager : IRoleRightManager
    {
        public void DeleteRoleRight(string roleID)
        {
            throw new NotImplementedException();
        }
        public IList<RoleRight> GetAll(string roleID)
        {
            throw new NotImplementedException();
        }
        public Role GetRole(string roleID)
        {
            throw new NotImplementedException();
        }
        public DataSet GetRoleRight(string roleID)
        {
            throw new NotImplementedException();
        }
        public DataSet GetRoleRight(string roleID, string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public bool Insert(RoleRight roleRight)
        {
            throw new NotImplementedException();
        }
        public bool Update(RoleRight roleRight)
        {
            throw new NotImplementedException();
        }
        public bool InsertSysRight(RoleSysRight roleSysRight)
        {
            throw new NotImplementedException();
        }
        public bool UpdateSysRight(RoleSysRight roleSysRight)
        {
            throw new NotImplementedException();
        }
        public IList<RoleSysRight> GetAllSysRight(string roleID)
        {
            throw new NotImplementedException();
        }
        public DataSet GetSysRight(string roleID)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataRight(string roleID)
        {
            throw new NotImplementedException();
        }
        public List<User> GetAllUserAccredit(string userID)
        {
            throw new NotImplementedException();
        }
        public List<User> GetAllFromUserAccredit(string userID)
        {
            throw new NotImplementedException();
        }
        public IList<SysFunction> GetAllSysFunction()
        {
            throw new NotImplementedException();
        }
        public List<Role> GetUserRole(string userID)
        {
            throw new NotImplementedException();
        }
        public bool Insert(RoleAccredit roleAccredit)
        {
            throw new NotImplementedException();
        }
        public bool CancelAccredit(string id, string endDate)
        {
            throw new NotImplementedException();
        }
        public IList<RoleAccredit> GetAllRoleAccredit(string userID)
        {
            throw new NotImplementedException();
        }
        public List<Role> GetUserRoleFromAccredit(string userID)
        {
            throw new NotImplementedException();
        }
        public IList<RoleDataRight> GetAllDataRight(string roleID)
        {
            throw new NotImplementedException();
        }
        public bool SaveDataRight(RoleDataRight roleDataRight)
        {
            throw new NotImplementedException();
        }
        public bool DeleteDataRight(string roleID)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Declares role rights at three levels (business rights, system rights and data rights), each
 * readable as a typed list or as a DataSet and written by insert, update or save. It also covers
 * accreditation records: inserting a RoleAccredit, cancelling one by id with an endDate string,
 * and listing the users and roles reached through them. DeleteRoleRight and DeleteDataRight clear
 * rights by roleID.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IRoleRightManager
    {
        void DeleteRoleRight(string roleID);
        IList<RoleRight> GetAll(string roleID);
        Role GetRole(string roleID);
        DataSet GetRoleRight(string roleID);
        DataSet GetRoleRight(string roleID, string bizEntityID);
        bool Insert(RoleRight roleRight);
        bool Update(RoleRight roleRight);
        bool InsertSysRight(RoleSysRight roleSysRight);
        bool UpdateSysRight(RoleSysRight roleSysRight);
        IList<RoleSysRight> GetAllSysRight(string roleID);
        DataSet GetSysRight(string roleID);
        DataSet GetDataRight(string roleID);
        List<User> GetAllUserAccredit(string userID);
        List<User> GetAllFromUserAccredit(string userID);
        IList<SysFunction> GetAllSysFunction();
        List<Role> GetUserRole(string userID);
        bool Insert(RoleAccredit roleAccredit);
        bool CancelAccredit(string id, string endDate);
        IList<RoleAccredit> GetAllRoleAccredit(string userID);
        List<Role> GetUserRoleFromAccredit(string userID);
        IList<RoleDataRight> GetAllDataRight(string roleID);
        bool SaveDataRight(RoleDataRight roleDataRight);
        bool DeleteDataRight(string roleID);
    }
}

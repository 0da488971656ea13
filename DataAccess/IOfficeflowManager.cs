/*
 * Declares insert, update, delete and Xoml saving for officeflow definitions. AddSign takes the
 * current action, a list of users and a serial flag.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface IOfficeflowManager
    {
        string Insert(Officeflow officeflow);
        bool Update(Officeflow officeflow);
        bool Delete(string id);
        bool SaveXoml(string id, string xoml);
        bool AddSign(string currentAction, Officeflow officeflow, List<string> users, bool serial);
    }
}

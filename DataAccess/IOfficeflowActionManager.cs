/*
 * Declares storage for officeflow actions, addressed by id or by flow id and action name. Unlike
 * the bizflow and workflow action contracts, CheckUpdate here takes no original name.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface IOfficeflowActionManager
    {
        bool Insert(OfficeflowAction officeflowAction);
        bool Update(OfficeflowAction officeflowAction);
        bool Delete(string id);
        IList<OfficeflowAction> GetAll(string BizflowID);
        OfficeflowAction Get(string id);
        OfficeflowAction Get(string BizflowID, string actionName);
        string CheckAdd(OfficeflowAction officeflowAction);
        string CheckUpdate(OfficeflowAction officeflowAction);
        string CheckDelete(string id);
        bool Delete(string officeflowID, string actionName);
    }
}

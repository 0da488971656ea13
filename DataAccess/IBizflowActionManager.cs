/*
 * Declares storage for the actions of a bizflow, addressed either by their own id or by the pair
 * of bizflow id and action name. Get and GetSimple exist in both forms, the Check members return a
 * string rather than a bool, and CheckUpdate also receives originalName.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface IBizflowActionManager
    {
        bool Insert(BizflowAction BizflowAction);
        bool Update(BizflowAction BizflowAction);
        bool Delete(string id);
        IList<BizflowAction> GetAll(string BizflowID);
        BizflowAction Get(string id);
        BizflowAction GetSimple(string id);
        BizflowAction Get(string BizflowID, string actionName);
        BizflowAction GetSimple(string BizflowID, string actionName);
        string CheckAdd(BizflowAction BizflowAction);
        string CheckUpdate(BizflowAction BizflowAction, string originalName);
        string CheckDelete(string id);
        bool Delete(string BizflowID, string actionName);
        string CheckDelete(string BizflowID, string actionName);
    }
}

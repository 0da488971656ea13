/*
 * Stores the ordered steps (actions) of a document flow in Base_OfficeflowAction, grouped by
 * OfficeflowID and sorted by OrderNo. The Check methods keep action names unique within one flow,
 * and the name-based Get and Delete rely on that. Next finds the following step by OrderNo and is
 * what the instance manager uses to advance a document.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    public class OfficeflowActionManager : IOfficeflowActionManager
    {
        public bool Insert(OfficeflowAction officeflowAction)
        {
            // Only a missing ID is generated, so a caller may supply its own key.
            if (string.IsNullOrEmpty(officeflowAction.ID)) officeflowAction.ID = SqlCommon.NewID();
            return SqlCommon.Insert("Base_OfficeflowAction", officeflowAction) > 0;
        }
        public bool Update(OfficeflowAction officeflowAction)
        {
            return SqlCommon.Update("Base_OfficeflowAction", officeflowAction, "ID");
        }
        public bool Delete(string id)
        {
            return SqlCommon.Execute("DELETE FROM Base_OfficeflowAction WHERE ID=@p0", id) > 0;
        }
        public IList<OfficeflowAction> GetAll(string BizflowID)
        {
            return SqlCommon.GetList<OfficeflowAction>("SELECT * FROM Base_OfficeflowAction WHERE OfficeflowID=@p0 ORDER BY OrderNo", BizflowID);
        }
        public OfficeflowAction Get(string id)
        {
            return SqlCommon.GetOne<OfficeflowAction>("SELECT * FROM Base_OfficeflowAction WHERE ID=@p0", id);
        }
        public OfficeflowAction Get(string BizflowID, string actionName)
        {
            return SqlCommon.GetOne<OfficeflowAction>("SELECT * FROM Base_OfficeflowAction WHERE OfficeflowID=@p0 AND Name=@p1", BizflowID, actionName);
        }
        internal OfficeflowAction Next(OfficeflowAction action)
        {
            // Because OrderNo must be strictly greater, an action sharing the current OrderNo is
            // skipped. When there is no later action, callers treat the result as null and end the
            // flow.
            return SqlCommon.GetOne<OfficeflowAction>("SELECT * FROM Base_OfficeflowAction WHERE OfficeflowID=@p0 AND OrderNo>@p1 ORDER BY OrderNo",
                action.OfficeflowID, action.OrderNo);
        }
        public string CheckAdd(OfficeflowAction officeflowAction)
        {
            // Adding uses the same name check as updating. A new action whose ID is still empty
            // clashes with any existing action of that name.
            return CheckUpdate(officeflowAction);
        }
        public string CheckUpdate(OfficeflowAction officeflowAction)
        {
            if (string.IsNullOrEmpty(officeflowAction.Name)) return "活动名称不能为空";
            OfficeflowAction same = Get(officeflowAction.OfficeflowID, officeflowAction.Name);
            // An empty string means valid. A match on the action's own ID is not a clash, so
            // saving an action under its unchanged name passes.
            return same != null && same.ID != officeflowAction.ID ? "活动名称已存在" : "";
        }
        public string CheckDelete(string id)
        {
            // Deletion is blocked only while some detail of this action has no ProcessDate;
            // processed history does not prevent it.
            return SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_OfficeflowInstanceDetail WHERE ActionID=@p0 AND ProcessDate IS NULL", id) > 0
                ? "该活动有待处理的明细, 不能删除" : "";
        }
        public bool Delete(string officeflowID, string actionName)
        {
            OfficeflowAction a = Get(officeflowID, actionName);
            return a != null && Delete(a.ID);
        }
    }
}

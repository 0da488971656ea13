/*
 * Reads and writes the steps of a business flow in Base_BizflowAction through SqlCommon, by ID or
 * by flow and step name. CheckAdd and CheckUpdate keep step names unique within one flow.
 * CheckDelete blocks removing a step that already has instance details. The name-based overloads
 * look up the step first and then call the ID-based methods.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 步骤名称在一个业务流内唯一
    /// </summary>
    public class BizflowActionManager : IBizflowActionManager
    {
        /// <summary>
        /// Insert and Update use this constant, while the SQL strings below write the table name
        /// directly.
        /// </summary>
        private const string TableName = "Base_BizflowAction";

        public bool Insert(BizflowAction BizflowAction)
        {
            // An empty ID is replaced as well as a null one.
            if (string.IsNullOrEmpty(BizflowAction.ID)) BizflowAction.ID = SqlCommon.NewID();
            return SqlCommon.Insert(TableName, BizflowAction) > 0;
        }
        public bool Update(BizflowAction BizflowAction)
        {
            return SqlCommon.Update(TableName, BizflowAction, "ID");
        }
        public bool Delete(string id)
        {
            return SqlCommon.Execute("DELETE FROM Base_BizflowAction WHERE ID=@p0", id) > 0;
        }
        public IList<BizflowAction> GetAll(string BizflowID)
        {
            return SqlCommon.GetList<BizflowAction>("SELECT * FROM Base_BizflowAction WHERE BizflowID=@p0 ORDER BY OrderNo", BizflowID);
        }
        public BizflowAction Get(string id)
        {
            return SqlCommon.GetOne<BizflowAction>("SELECT * FROM Base_BizflowAction WHERE ID=@p0", id);
        }
        public BizflowAction GetSimple(string id)
        {
            return Get(id);
        }
        public BizflowAction Get(string BizflowID, string actionName)
        {
            return SqlCommon.GetOne<BizflowAction>("SELECT * FROM Base_BizflowAction WHERE BizflowID=@p0 AND Name=@p1", BizflowID, actionName);
        }
        public BizflowAction GetSimple(string BizflowID, string actionName)
        {
            return Get(BizflowID, actionName);
        }
        public string CheckAdd(BizflowAction BizflowAction)
        {
            return CheckUpdate(BizflowAction, null);
        }
        public string CheckUpdate(BizflowAction BizflowAction, string originalName)
        {
            if (string.IsNullOrEmpty(BizflowAction.Name)) return "步骤名称不能为空";
            // When the name equals originalName the lookup is skipped, so a step does not clash
            // with itself. CheckAdd passes null, so any existing step with the same name in the
            // flow is reported.
            return BizflowAction.Name != originalName && Get(BizflowAction.BizflowID, BizflowAction.Name) != null ? "步骤名称已存在" : "";
        }
        public string CheckDelete(string id)
        {
            // Refuses when Base_BizflowInstanceDetail has rows that refer to this step.
            return BizflowManager.Has("Base_BizflowInstanceDetail WHERE ActionID=@p0", id) ? "该步骤已有实例, 不能删除" : "";
        }
        public bool Delete(string BizflowID, string actionName)
        {
            BizflowAction a = Get(BizflowID, actionName);
            // Returns false when the flow has no step with that name.
            return a != null && Delete(a.ID);
        }
        public string CheckDelete(string BizflowID, string actionName)
        {
            BizflowAction a = Get(BizflowID, actionName);
            // A step that does not exist gives an empty string, so nothing blocks the delete.
            return a == null ? "" : CheckDelete(a.ID);
        }
    }
}

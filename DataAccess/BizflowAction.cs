/*
 * Holds one step of a business flow, linked to its Bizflow and to a business entity by ID;
 * BizflowInstanceDetail carries one of these beside its ActionID.
 */
namespace Pelleren.DataAccess
{
    /// <summary>
    /// 业务流的步骤: 操作人为逗号分隔的用户与角色ID, 完成条件为记录主表上的SQL条件
    /// </summary>
    public class BizflowAction
    {
        public string ID { get; set; }
        public string BizflowID { get; set; }
        public string Name { get; set; }
        public int OrderNo { get; set; }
        public string BizEntityID { get; set; }
        /// <summary>
        /// A plain string, so nothing here checks that it names an existing action.
        /// </summary>
        public string NextAction { get; set; }
        public string Users { get; set; }
        public string Roles { get; set; }
        public string CompleteCondition { get; set; }
        public bool AutoComplete { get; set; }
    }
}

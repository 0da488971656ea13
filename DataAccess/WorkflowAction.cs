/*
 * One workflow step with an integer OrderNo, user and role ID lists, and the step names to go to
 * after agreement or disagreement; a new instance leaves all of these null.
 */
namespace Pelleren.DataAccess
{
    public class WorkflowAction
    {
        public string ID { get; set; }
        public string WorkflowID { get; set; }
        public string Name { get; set; }
        public int OrderNo { get; set; }
        /// <summary>逗号分隔的用户ID</summary>
        public string Users { get; set; }
        /// <summary>逗号分隔的角色ID</summary>
        public string Roles { get; set; }
        /// <summary>同意后的活动名称, 空则按顺序</summary>
        public string NextAction { get; set; }
        /// <summary>不同意时退回的活动名称, 空则结束</summary>
        public string ReturnAction { get; set; }
    }
}

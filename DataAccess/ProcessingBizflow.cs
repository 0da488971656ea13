/*
 * Adds the flow ID, the flow name and the step name to each BizflowInstanceDetail row.
 */
namespace Pelleren.DataAccess
{
    /// <summary>
    /// 带业务流与步骤名称的明细
    /// </summary>
    public class ProcessingBizflow : BizflowInstanceDetail
    {
        public string BizflowID { get; set; }
        public string BizflowName { get; set; }
        public string ActionName { get; set; }
    }
}

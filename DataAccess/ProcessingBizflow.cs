namespace Pelleren.DataAccess
{
    // 带业务流与步骤名称的明细
    public class ProcessingBizflow : BizflowInstanceDetail
    {
        public string BizflowID { get; set; }
        public string BizflowName { get; set; }
        public string ActionName { get; set; }
    }
}

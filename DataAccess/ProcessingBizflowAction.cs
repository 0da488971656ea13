/*
 * One row of pending work, grouped by flow and step, each given by both ID and name.
 */
namespace Pelleren.DataAccess
{
    /// <summary>
    /// 当前用户在一个步骤上待处理的数量
    /// </summary>
    public class ProcessingBizflowAction
    {
        public string BizflowID { get; set; }
        public string BizflowName { get; set; }
        public string ActionID { get; set; }
        public string ActionName { get; set; }
        public int Count { get; set; }
    }
}

/*
 * One user's row within a flow instance step, listed in BizflowInstance.Details.
 */
using System;

namespace Pelleren.DataAccess
{
    /// <summary>
    /// 步骤给一个操作人的明细: 所处理的记录, 状态, 意见; Seq 为步骤的先后
    /// </summary>
    public class BizflowInstanceDetail
    {
        public string ID { get; set; }
        public string BizflowInstanceID { get; set; }
        public string ActionID { get; set; }
        /// <summary>
        /// ActionID and this object are stored separately; setting one leaves the other unchanged.
        /// </summary>
        public BizflowAction BizflowAction { get; set; }
        public string BizEntityID { get; set; }
        public string KeyValue { get; set; }
        public string UserID { get; set; }
        /// <summary>
        /// Reads 处理中 (0) when unset.
        /// </summary>
        public BizflowActionState BizflowActionState { get; set; }
        public string Result { get; set; }
        public string ProcessingStatus { get; set; }
        public int Seq { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Nullable, so it can stay empty, whereas CreateDate is not nullable and reads
        /// DateTime.MinValue when unset.
        /// </summary>
        public DateTime? ProcessDate { get; set; }
    }
}

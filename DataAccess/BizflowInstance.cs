/*
 * Holds one run of a Bizflow on one record, named by BizEntityID and KeyValue, with its overall
 * state, result, message and submitter.
 */
using System;
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    /// <summary>
    /// 业务流实例, Details 为各步骤的明细
    /// </summary>
    public class BizflowInstance
    {
        public string ID { get; set; }
        public string BizflowID { get; set; }
        public string BizEntityID { get; set; }
        public string KeyValue { get; set; }
        /// <summary>
        /// An unset State reads Processing (0), not None.
        /// </summary>
        public BizflowState State { get; set; }
        public string Result { get; set; }
        public string Message { get; set; }
        public string CommitUser { get; set; }
        public DateTime CommitDate { get; set; }
        /// <summary>
        /// No initializer, so this is null until assigned; adding a detail needs a new list first.
        /// </summary>
        public List<BizflowInstanceDetail> Details { get; set; }
    }
}

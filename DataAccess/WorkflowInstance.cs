/*
 * One run of a workflow on a business record (BizEntityID plus KeyValue), with a state, the
 * committer and commit time, message text and its detail rows; Details starts null.
 */
using System;
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public class WorkflowInstance
    {
        public string ID { get; set; }
        public string WorkflowID { get; set; }
        public string BizEntityID { get; set; }
        public string KeyValue { get; set; }
        public WorkflowActionState State { get; set; }
        public string CommitUser { get; set; }
        public DateTime CommitDate { get; set; }
        public string Message { get; set; }
        public List<WorkflowInstanceDetail> Details { get; set; }
    }
}

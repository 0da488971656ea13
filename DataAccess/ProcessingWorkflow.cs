/*
 * Adds the workflow ID and name, the linked business record, and who committed it and when to an
 * instance detail row.
 */
using System;

namespace Pelleren.DataAccess
{
    public class ProcessingWorkflow : WorkflowInstanceDetail
    {
        public string WorkflowID { get; set; }
        public string WorkflowName { get; set; }
        public string BizEntityID { get; set; }
        public string KeyValue { get; set; }
        public string CommitUser { get; set; }
        public DateTime CommitDate { get; set; }
    }
}

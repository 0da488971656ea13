/*
 * One handler's entry on a workflow instance step: step ID and name, user, state, result, creation
 * time and a nullable processing time, plus the WorkflowAction object itself.
 */
using System;

namespace Pelleren.DataAccess
{
    public class WorkflowInstanceDetail
    {
        public string ID { get; set; }
        public string WorkflowInstanceID { get; set; }
        public string ActionID { get; set; }
        public string ActionName { get; set; }
        public string UserID { get; set; }
        public WorkflowActionState WorkflowActionState { get; set; }
        public string Result { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime? ProcessDate { get; set; }
        public WorkflowAction WorkflowAction { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public class WorkflowInstanceDetail
    {
        public WorkflowAction WorkflowAction { get; set; }
        public WorkflowActionState WorkflowActionState { get; set; }
    }
}

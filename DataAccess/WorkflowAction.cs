using System;
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public class WorkflowAction
    {
        public string ID { get; set; }
    }
}

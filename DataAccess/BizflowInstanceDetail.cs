using System;
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public class BizflowInstanceDetail
    {
        public BizflowAction BizflowAction { get; set; }
        public BizflowActionState BizflowActionState { get; set; }
    }
}

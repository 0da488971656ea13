using System;
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public class BizColumn
    {
        public string ID { get; set; }
        public string DataColumnID { get; set; }
        public string PageGroup { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public class BizData
    {
        public string ID { get; set; }
        public string DataEntityID { get; set; }
        public bool IsPrimary { get; set; }
    }
}

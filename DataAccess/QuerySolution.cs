using System;
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public class QuerySolution
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
}

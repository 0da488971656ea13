using System;
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public class User
    {
        public string ID { get; set; }
        public string ORG { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public class OfficeflowInstanceDetail
    {

    }
}

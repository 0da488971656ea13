using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace Pelleren.DataAccess
{
    public interface ISysColumn
    {
        void SetContext(CurrentContext Context);
        string GetValue(DataColumn dc);
    }
}

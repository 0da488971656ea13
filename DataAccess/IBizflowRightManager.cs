using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace Pelleren.DataAccess
{
    public interface IBizflowRightManager
    {
        IList<BizflowRight> GetAll(string BizflowID);
        bool Insert(BizflowRight wr);
        bool IsOwner(string id);
        bool IsViewer(string id);
    }
}

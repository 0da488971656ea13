// AUTO-STUB
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataRow = Pelleren.DataAccess.DataRow;

namespace Pelleren.SqlServer
{
    public class BizflowRightManager : IBizflowRightManager
    {
        public IList<BizflowRight> GetAll(string BizflowID)
        {
            throw new NotImplementedException();
        }
        public bool Insert(BizflowRight wr)
        {
            throw new NotImplementedException();
        }
        public bool IsOwner(string id)
        {
            throw new NotImplementedException();
        }
        public bool IsViewer(string id)
        {
            throw new NotImplementedException();
        }
    }
}

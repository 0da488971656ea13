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
    public class BizEntityUIManager : IBizEntityUIManager
    {
        public bool Insert(BizEntityUI bizEntityUI)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string bizEntityID, string bizDataID)
        {
            throw new NotImplementedException();
        }
        public BizEntityUI GetByControlID(string bizEntityID, string controlID)
        {
            throw new NotImplementedException();
        }
        public BizEntityUI GetByControlID(string bizEntityID, string bizDataID, string controlID)
        {
            throw new NotImplementedException();
        }
        public BizEntityUI GetByID(string id)
        {
            throw new NotImplementedException();
        }
        public IList<BizEntityUI> GetAllControl(string bizEntityID, string bizDataID)
        {
            throw new NotImplementedException();
        }
        public IList<BizEntityUI> GetAllControlForDesign(string bizEntityID, string bizDataID)
        {
            throw new NotImplementedException();
        }
        public bool HasCustom(string bizEntityID, string bizDataID)
        {
            throw new NotImplementedException();
        }
    }
}

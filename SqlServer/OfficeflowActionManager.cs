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
    public class OfficeflowActionManager : IOfficeflowActionManager
    {
        public bool Insert(OfficeflowAction officeflowAction)
        {
            throw new NotImplementedException();
        }
        public bool Update(OfficeflowAction officeflowAction)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string id)
        {
            throw new NotImplementedException();
        }
        public IList<OfficeflowAction> GetAll(string BizflowID)
        {
            throw new NotImplementedException();
        }
        public OfficeflowAction Get(string id)
        {
            throw new NotImplementedException();
        }
        public OfficeflowAction Get(string BizflowID, string actionName)
        {
            throw new NotImplementedException();
        }
        public string CheckAdd(OfficeflowAction officeflowAction)
        {
            throw new NotImplementedException();
        }
        public string CheckUpdate(OfficeflowAction officeflowAction)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string id)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string officeflowID, string actionName)
        {
            throw new NotImplementedException();
        }
    }
}

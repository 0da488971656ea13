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
    public class BizflowActionManager : IBizflowActionManager
    {
        public bool Insert(BizflowAction BizflowAction)
        {
            throw new NotImplementedException();
        }
        public bool Update(BizflowAction BizflowAction)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string id)
        {
            throw new NotImplementedException();
        }
        public IList<BizflowAction> GetAll(string BizflowID)
        {
            throw new NotImplementedException();
        }
        public BizflowAction Get(string id)
        {
            throw new NotImplementedException();
        }
        public BizflowAction GetSimple(string id)
        {
            throw new NotImplementedException();
        }
        public BizflowAction Get(string BizflowID, string actionName)
        {
            throw new NotImplementedException();
        }
        public BizflowAction GetSimple(string BizflowID, string actionName)
        {
            throw new NotImplementedException();
        }
        public string CheckAdd(BizflowAction BizflowAction)
        {
            throw new NotImplementedException();
        }
        public string CheckUpdate(BizflowAction BizflowAction, string originalName)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string id)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string BizflowID, string actionName)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string BizflowID, string actionName)
        {
            throw new NotImplementedException();
        }
    }
}

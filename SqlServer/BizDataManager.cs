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
    public class BizDataManager : IBizDataManager
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public BizData Insert(BizData bizData)
        {
            throw new NotImplementedException();
        }
        public bool Update(BizData bizData)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string id)
        {
            throw new NotImplementedException();
        }
        public IList<BizData> GetAll(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public BizData Get(string id)
        {
            throw new NotImplementedException();
        }
        public BizData Get(string bizEntityID, string dataEntityID)
        {
            throw new NotImplementedException();
        }
        public BizData GetByName(string bizEntityID, string name)
        {
            throw new NotImplementedException();
        }
        public string CheckAdd(BizData bizData)
        {
            throw new NotImplementedException();
        }
        public string CheckUpdate(BizData bizData)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string bizDataID)
        {
            throw new NotImplementedException();
        }
        public DataSet ColumnInList(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public BizData GetPrimaryEntity(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public string GetOrderBy(BizData bizData)
        {
            throw new NotImplementedException();
        }
    }
}

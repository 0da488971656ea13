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
    public class BizColumnManager : IBizColumnManager
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public string Insert(BizColumn bizColumn)
        {
            throw new NotImplementedException();
        }
        public bool Update(BizColumn bizColumn)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string id)
        {
            throw new NotImplementedException();
        }
        public bool DeleteAll(string bizDataID)
        {
            throw new NotImplementedException();
        }
        public IList<BizColumn> GetAll(string bizDataID)
        {
            throw new NotImplementedException();
        }
        public BizColumn Get(string id)
        {
            throw new NotImplementedException();
        }
        public string CheckAdd(BizColumn bizColumn)
        {
            throw new NotImplementedException();
        }
        public string CheckUpdate(BizColumn bizColumn)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string id)
        {
            throw new NotImplementedException();
        }
        public IList<BizColumn> GetPrimaryEntityColumn(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public IList<BizColumn> GetAll(string bizDataID, string userID)
        {
            throw new NotImplementedException();
        }
        public bool SaveCustom(string bizDataID, List<BizColumn> bizColumns, string userID, string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public bool HasCustomColumn(string BizEntityID, string userID)
        {
            throw new NotImplementedException();
        }
        public bool DeleteCustom(string bizEntityID, string userID)
        {
            throw new NotImplementedException();
        }
        public IList<BizColumn> GetCustom(string bizEntityID, string userID)
        {
            throw new NotImplementedException();
        }
        public string GetBizDefaultValue(string beid, string dcid)
        {
            throw new NotImplementedException();
        }
        public List<NameValue> GetBizDefaultValues()
        {
            throw new NotImplementedException();
        }
        public bool ColumnHasRight(string bizColumnID, string dataColumnID)
        {
            throw new NotImplementedException();
        }
    }
}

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
    public class DataEntityManager : IDataEntityManager
    {
        public IList<DataEntity> GetChild(DataTable dt, string id)
        {
            throw new NotImplementedException();
        }
        public bool HasChild(string id)
        {
            throw new NotImplementedException();
        }
        public DataEntity GetParent(DataEntity t)
        {
            throw new NotImplementedException();
        }
        public string NewID(string id)
        {
            throw new NotImplementedException();
        }
        public void PasteNode(string fromID, string toID)
        {
            throw new NotImplementedException();
        }
        public string Insert(DataEntity dataEntity, string parentID)
        {
            throw new NotImplementedException();
        }
        public bool Update(DataEntity dataEntity, DataEntity originalData)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string id)
        {
            throw new NotImplementedException();
        }
        public IList<DataEntity> GetAll()
        {
            throw new NotImplementedException();
        }
        public DataTable GetAllView()
        {
            throw new NotImplementedException();
        }
        public DataEntity Get(string id)
        {
            throw new NotImplementedException();
        }
        public DataEntity GetByName(string name)
        {
            throw new NotImplementedException();
        }
        public string CheckAdd(DataEntity dataEntity)
        {
            throw new NotImplementedException();
        }
        public string CheckUpdate(DataEntity dataEntity, DataEntity originalData)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string id)
        {
            throw new NotImplementedException();
        }
        public IList<string> GetAllForImport()
        {
            throw new NotImplementedException();
        }
        public void UpdateViewColumn(DataEntity dataEntity)
        {
            throw new NotImplementedException();
        }
        public IList<DataEntity> GetUnUse()
        {
            throw new NotImplementedException();
        }
    }
}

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
    public class BizflowManager : IBizflowManager
    {
        public IList<Bizflow> GetChild(DataTable dt, string id)
        {
            throw new NotImplementedException();
        }
        public bool HasChild(string id)
        {
            throw new NotImplementedException();
        }
        public Bizflow GetParent(Bizflow t)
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
        public string Insert(Bizflow Bizflow, string parentID)
        {
            throw new NotImplementedException();
        }
        public bool Update(Bizflow Bizflow)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string id)
        {
            throw new NotImplementedException();
        }
        public bool Copy(string originalID, string distID)
        {
            throw new NotImplementedException();
        }
        public IList<Bizflow> GetAll()
        {
            throw new NotImplementedException();
        }
        public DataTable GetAllView()
        {
            throw new NotImplementedException();
        }
        public Bizflow Get(string id)
        {
            throw new NotImplementedException();
        }
        public Bizflow GetBizflowFromBizEntity(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public List<Bizflow> GetBizflowsFromBizEntity(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public string CheckAdd(Bizflow Bizflow)
        {
            throw new NotImplementedException();
        }
        public string CheckUpdate(Bizflow Bizflow)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string id)
        {
            throw new NotImplementedException();
        }
        public IList<BizEntity> GetAllBizEntity(string bizflowID)
        {
            throw new NotImplementedException();
        }
        public BizflowAction GetFirstAction(Bizflow bizflow)
        {
            throw new NotImplementedException();
        }
        public bool FirstActionAutoComplete(Bizflow bizflow, string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public BizflowAction GetLastAction(Bizflow bizflow)
        {
            throw new NotImplementedException();
        }
        public string GetFirstActionID(Bizflow bizflow)
        {
            throw new NotImplementedException();
        }
        public bool SaveXoml(string xoml, string id)
        {
            throw new NotImplementedException();
        }
    }
}

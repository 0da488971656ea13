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
    public class BizQueryManager : IBizQueryManager
    {
        public string InsertBizQueryColumn(BizQueryColumn bizQueryColumn)
        {
            throw new NotImplementedException();
        }
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public bool UpdateBizQueryColumn(BizQueryColumn bizQueryColumn)
        {
            throw new NotImplementedException();
        }
        public IList<BizQueryColumn> GetAllBizQueryColumn(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public BizQueryColumn GetBizQueryColumn(string id)
        {
            throw new NotImplementedException();
        }
        public bool DeleteBizQueryColumn(string id)
        {
            throw new NotImplementedException();
        }
        public bool DeleteAllBizQueryColumn(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public string GetParaClass(string bizEntityID, string dataColumnID)
        {
            throw new NotImplementedException();
        }
        public string GetColumnCodesByNames(string bizEntityID, string condition)
        {
            throw new NotImplementedException();
        }
        public bool hasDefineBizColumn(string bizColumnID)
        {
            throw new NotImplementedException();
        }
        public string InsertDataRelation(BizQueryDataRelation bizQueryDataRelation)
        {
            throw new NotImplementedException();
        }
        public string UpdateDataRelation(BizQueryDataRelation bizQueryDataRelation)
        {
            throw new NotImplementedException();
        }
        public string CheckDataRelation(BizQueryDataRelation bizQueryDataRelation)
        {
            throw new NotImplementedException();
        }
        public IList<BizQueryDataRelation> GetAllBizQueryDataRelation(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public BizQueryDataRelation GetBizQueryDataRelation(string id)
        {
            throw new NotImplementedException();
        }
        public bool DeleteAllBizDataRelation(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public bool DeleteBizDataRelation(string id)
        {
            throw new NotImplementedException();
        }
        public string InsertColumnRelation(BizQueryColumnRelation bizQueryColumnRelation)
        {
            throw new NotImplementedException();
        }
        public string CheckColumnRelation(BizQueryColumnRelation bizQueryColumnRelation)
        {
            throw new NotImplementedException();
        }
        public IList<BizQueryColumnRelation> GetAllBizQueryColumnRelation(string bizQueryDataRelationID)
        {
            throw new NotImplementedException();
        }
        public bool DeleteBizColumnRelation(string id)
        {
            throw new NotImplementedException();
        }
        public bool DeleteAllBizColumnRelation(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public string InsertPara(BizQueryPara bizQueryPara)
        {
            throw new NotImplementedException();
        }
        public string CheckPara(BizQueryPara bizQueryPara)
        {
            throw new NotImplementedException();
        }
        public IList<BizQueryPara> GetAllPara(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public BizQueryPara GetPara(string id)
        {
            throw new NotImplementedException();
        }
        public bool DeletePara(string id)
        {
            throw new NotImplementedException();
        }
        public bool DeleteAllPara(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public System.Data.DataSet GetQueryData(string bizEntityID, string condition, IList<DataColumn> dataColumns)
        {
            throw new NotImplementedException();
        }
        public string GetCondition(string bizEntityID, IList<DataColumn> dataColumns)
        {
            throw new NotImplementedException();
        }
        public string GetDrillCondition(string bizEntityID, string dataEntityName, string condition, IList<DataColumn> dataColumns)
        {
            throw new NotImplementedException();
        }
    }
}

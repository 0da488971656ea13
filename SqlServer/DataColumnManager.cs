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
    public class DataColumnManager : IDataColumnManager
    {
        public bool Insert(DataColumn dataColumn)
        {
            throw new NotImplementedException();
        }
        public bool Update(DataColumn dataColumn, DataColumn dcOriginal)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string id)
        {
            throw new NotImplementedException();
        }
        public IList<DataColumn> GetAll(string dataEntityID)
        {
            throw new NotImplementedException();
        }
        public DataSet GetAllColumn(string dataEntityID)
        {
            throw new NotImplementedException();
        }
        public DataColumn createDataColumn(System.Data.DataRow dr)
        {
            throw new NotImplementedException();
        }
        public DataColumn Get(string id)
        {
            throw new NotImplementedException();
        }
        public string CheckAdd(DataColumn dataColumn)
        {
            throw new NotImplementedException();
        }
        public string CheckUpdate(DataColumn dataColumn, DataColumn dcOriginal)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string id)
        {
            throw new NotImplementedException();
        }
        public string GetColumnCodeByName(string dataEntityName, string columnName)
        {
            throw new NotImplementedException();
        }
        public string GetColumnIDByName(string dataEntityName, string columnName)
        {
            throw new NotImplementedException();
        }
        public string GetColumnIDByCode(string dataEntityName, string columnCode)
        {
            throw new NotImplementedException();
        }
        public DataColumn GetByName(string dataEntityName, string columnName)
        {
            throw new NotImplementedException();
        }
        public DataColumn GetByCode(string dataEntityID, string code)
        {
            throw new NotImplementedException();
        }
        public IList<DataColumn> GetAllForImport(string code)
        {
            throw new NotImplementedException();
        }
        public IList<DataColumn> GetByFormula(string dataEntityName, DataColumn dataColumn)
        {
            throw new NotImplementedException();
        }
        public bool GetBySubFormula(string dataEntityName, DataColumn dataColumn)
        {
            throw new NotImplementedException();
        }
        public IList<DataColumn> GetByFormulaRef(string dataEntityName, string refDataEntityName)
        {
            throw new NotImplementedException();
        }
        public IList<DataColumn> GetByFilter(string dataEntityName, string columnName)
        {
            throw new NotImplementedException();
        }
        public IList<DataColumn> GetByCodeRule(string dataEntityName, string columnName)
        {
            throw new NotImplementedException();
        }
        public IList<DataColumnCodeRule> GetCodeRule(string id)
        {
            throw new NotImplementedException();
        }
        public DataSet GetAllCodeRule(string dataEntityID)
        {
            throw new NotImplementedException();
        }
        public bool InsertCodeRule(DataColumnCodeRule codeRule)
        {
            throw new NotImplementedException();
        }
        public bool DeleteCodeRule(string dataColumnID)
        {
            throw new NotImplementedException();
        }
        public string GetColumnInfo(string id)
        {
            throw new NotImplementedException();
        }
        public IList<DataColumn> GetUnUse(string dataEntityID)
        {
            throw new NotImplementedException();
        }
        public DataColumn GetForMainSubJoin(string MainDataEntityID, string SubDataEntityID)
        {
            throw new NotImplementedException();
        }
        public bool UsedByFormula(DataColumn dataColumn)
        {
            throw new NotImplementedException();
        }
        public IList<ColumnEvent> GetColumnEvent(string beid)
        {
            throw new NotImplementedException();
        }
    }
}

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
    public class QuerySolutionManager : IQuerySolutionManager
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public string Insert(QuerySolution query)
        {
            throw new NotImplementedException();
        }
        public bool Update(QuerySolution query)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string id)
        {
            throw new NotImplementedException();
        }
        public IList<QuerySolution> GetPubQuerySolution(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public IList<QuerySolution> GetPrivateQuerySolution(string bizEntityID, string userID)
        {
            throw new NotImplementedException();
        }
        public QuerySolution Get(string id)
        {
            throw new NotImplementedException();
        }
        public bool SetDefault(string bizEntityID, string id)
        {
            throw new NotImplementedException();
        }
        public bool CancelDefault(string bizEntityID, string id)
        {
            throw new NotImplementedException();
        }
        public QuerySolution GetDefaultSolution(string bizEntityID)
        {
            throw new NotImplementedException();
        }
    }
}

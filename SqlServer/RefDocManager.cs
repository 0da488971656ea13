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
    public class RefDocManager : IRefDocManager
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public IList<RefDoc> GetRefDocFrom(string tobeid)
        {
            throw new NotImplementedException();
        }
        public IList<RefDoc> GetRefDocTo(string frombeid)
        {
            throw new NotImplementedException();
        }
        public RefDocData ExecRefDocFrom(string frombeid, string id, string tobeid)
        {
            throw new NotImplementedException();
        }
        public RefDocQueryResult RefDocQuery(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public IList<RefDoc> GetRefDocTo(string frombeid, string id)
        {
            throw new NotImplementedException();
        }
    }
}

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
    public class OfficeflowManager : IOfficeflowManager
    {
        public string Insert(Officeflow officeflow)
        {
            throw new NotImplementedException();
        }
        public bool Update(Officeflow officeflow)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string id)
        {
            throw new NotImplementedException();
        }
        public bool SaveXoml(string id, string xoml)
        {
            throw new NotImplementedException();
        }
        public bool AddSign(string currentAction, Officeflow officeflow, List<string> users, bool serial)
        {
            throw new NotImplementedException();
        }
    }
}

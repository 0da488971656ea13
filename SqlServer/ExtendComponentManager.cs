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
    public class ExtendComponentManager : IExtendComponentManager
    {
        public ExtentComponent Get(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public bool Insert(ExtentComponent extendComponent)
        {
            throw new NotImplementedException();
        }
        public bool Update(ExtentComponent extendComponent)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string bizEntityID)
        {
            throw new NotImplementedException();
        }
    }
}

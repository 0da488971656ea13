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
    public class AnnounceManager : IAnnounceManager
    {
        public IList<Announce> GetAll()
        {
            throw new NotImplementedException();
        }
    }
}

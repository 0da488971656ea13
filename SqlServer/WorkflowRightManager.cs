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
    public class WorkflowRightManager : IWorkflowRightManager
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public IList<WorkflowRight> GetAll(string workflowID)
        {
            throw new NotImplementedException();
        }
        public bool Insert(WorkflowRight wr)
        {
            throw new NotImplementedException();
        }
        public bool IsOwner(string id)
        {
            throw new NotImplementedException();
        }
        public bool IsViewer(string id)
        {
            throw new NotImplementedException();
        }
    }
}

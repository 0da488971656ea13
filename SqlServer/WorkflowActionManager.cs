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
    public class WorkflowActionManager : IWorkflowActionManager
    {
        public bool Insert(WorkflowAction workflowAction)
        {
            throw new NotImplementedException();
        }
        public bool Update(WorkflowAction workflowAction)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string id)
        {
            throw new NotImplementedException();
        }
        public IList<WorkflowAction> GetAll(string workflowID)
        {
            throw new NotImplementedException();
        }
        public WorkflowAction Get(string id)
        {
            throw new NotImplementedException();
        }
        public WorkflowAction Get(string workflowID, string actionName)
        {
            throw new NotImplementedException();
        }
        public string CheckAdd(WorkflowAction workflowAction)
        {
            throw new NotImplementedException();
        }
        public string CheckUpdate(WorkflowAction workflowAction, string originalName)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string id)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string workflowID, string actionName)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string workflowID, string actionName)
        {
            throw new NotImplementedException();
        }
    }
}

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
    public class WorkflowManager : IWorkFlowManager
    {
        public IList<Workflow> GetChild(DataTable dt, string id)
        {
            throw new NotImplementedException();
        }
        public bool HasChild(string id)
        {
            throw new NotImplementedException();
        }
        public Workflow GetParent(Workflow t)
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
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public string Insert(Workflow workflow, string parentID)
        {
            throw new NotImplementedException();
        }
        public bool Update(Workflow workflow)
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
        public IList<Workflow> GetAll()
        {
            throw new NotImplementedException();
        }
        public DataTable GetAllView()
        {
            throw new NotImplementedException();
        }
        public Workflow Get(string id)
        {
            throw new NotImplementedException();
        }
        public Workflow GetWorkflowFromBizEntity(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public string CheckAdd(Workflow workflow)
        {
            throw new NotImplementedException();
        }
        public string CheckUpdate(Workflow workflow)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string id)
        {
            throw new NotImplementedException();
        }
        public bool SaveXoml(string xoml, string id)
        {
            throw new NotImplementedException();
        }
        public string CheckAdd(string phrase)
        {
            throw new NotImplementedException();
        }
        public bool AddPhrase(string phrase)
        {
            throw new NotImplementedException();
        }
        public bool DeletePhrase(string phrase)
        {
            throw new NotImplementedException();
        }
        public List<string> GetPhrse()
        {
            throw new NotImplementedException();
        }
    }
}

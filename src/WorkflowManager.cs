/*
 * Business-layer facade for workflow definitions, exposed as a tree through
 * ITreeManager<Workflow>, with a second group of calls for a list of stored phrases. Each
 * forwarding method passes its arguments unchanged to one delegate from BusinessFactory, and
 * SetContext hands that same delegate the caller's context.
 */
using System;
using System.Collections.Generic;
using Pelleren.DataAccess;
using System.Data;
namespace  Pelleren.Business
{
    public class WorkflowManager : ITreeManager<Workflow>
    {
        /// <summary>
        /// One delegate per instance, created by the field initializer.
        /// </summary>
        private IWorkFlowManager wf = BusinessFactory.CreateWorkflowManager();        


        /// <summary>
        /// Passes the context to this instance's delegate; this class keeps no copy.
        /// </summary>
        public void SetContext(CurrentContext Context)
        {
            this.wf.SetContext(Context);
        }

        /// <summary>
        /// Returns the delegate's string, and passes parentID with the new definition.
        /// </summary>
        public string Insert(Workflow workflow, string parentID)
        {
            return this.wf.Insert(workflow, parentID);
        }

        public bool Update(Workflow workflow)
        {
            return this.wf.Update(workflow);
        }

        public bool Delete(string id)
        {
            return this.wf.Delete(id);
        }

        public bool Copy(string originalID, string distID)
        {
            return this.wf.Copy(originalID, distID);
        }

        public IList<Workflow> GetAll()
        {
            return this.wf.GetAll();
        }

        public DataTable GetAllView()
        {
            return this.wf.GetAllView();
        }

        public Workflow Get(string id)
        {
            return this.wf.Get(id);
        }

        /// <summary>
        /// Returns a single Workflow; there is no list-returning form like the one in
        /// BizflowManager.
        /// </summary>
        public Workflow GetWorkflowFromBizEntity(string bizEntityID)
        {
            return this.wf.GetWorkflowFromBizEntity(bizEntityID);
        }

        public string CheckAdd(Workflow workflow)
        {
            return this.wf.CheckAdd(workflow);
        }

        public string CheckUpdate(Workflow workflow)
        {
            return this.wf.CheckUpdate(workflow);
        }

        public string CheckDelete(string id)
        {
            return this.wf.CheckDelete(id);
        }

        #region ITreeManager<Workflow> 成员

        public IList<Workflow> GetChild(DataTable dt, string id)
        {
            return this.wf.GetChild(dt, id);
        }

        public bool HasChild(string id)
        {
            return this.wf.HasChild(id);
        }

        public Workflow GetParent(Workflow t)
        {
            return this.wf.GetParent(t);
        }

        /// <summary>
        /// The xoml text and id are forwarded as given, without parsing.
        /// </summary>
        public bool SaveXoml(string xoml, string id)
        {
            return this.wf.SaveXoml(xoml, id);
        }

        public string NewID(string id)
        {
            return this.wf.NewID(id);
        }

        public void PasteNode(string fromID, string toID)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        
        #endregion
        #region 常用语

        /// <summary>
        /// Overloads CheckAdd(Workflow) by parameter type. A bare null literal matches both
        /// overloads, so the compiler rejects it as ambiguous unless it is cast to one type.
        /// </summary>
        public string CheckAdd(string phrase)
        {
            return this.wf.CheckAdd(phrase);
        }
        /// <summary>
        /// AddPhrase and DeletePhrase return the delegate's bool, and the phrase is the only key
        /// passed.
        /// </summary>
        public bool AddPhrase(string phrase)
        {
             return this.wf.AddPhrase(phrase);
        }

        public bool DeletePhrase(string phrase)
        {
            return this.wf.DeletePhrase(phrase);
        }

        public List<string> GetPhrse()
        {
            return this.wf.GetPhrse();
        }

        #endregion
    }
}

/*
 * Business-layer facade for workflow definitions, which it also exposes as a tree through
 * ITreeManager<Bizflow>. The forwarding methods pass their arguments unchanged to a delegate from
 * BusinessFactory and return its result. Insert returns a string while Update, Delete and Copy
 * return a bool. The Check methods return strings for a caller to inspect before the matching
 * change.
 */
using System;
using System.Collections.Generic;
using Pelleren.DataAccess;
using System.Data;
namespace  Pelleren.Business
{
    public class BizflowManager : ITreeManager<Bizflow>
    {
        /// <summary>
        /// One delegate per manager instance, set by the field initializer and used by every
        /// forwarding method below.
        /// </summary>
        private IBizflowManager bf = BusinessFactory.CreateBizflowManager();        


        /// <summary>
        /// Returns the delegate's string rather than a success flag, and passes parentID along with
        /// the definition.
        /// </summary>
        public string Insert(Bizflow Bizflow, string parentID)
        {
            return this.bf.Insert(Bizflow, parentID);
        }

        public bool Update(Bizflow Bizflow)
        {
            return this.bf.Update(Bizflow);
        }

        public bool Delete(string id)
        {
            return this.bf.Delete(id);
        }

        /// <summary>
        /// Forwards source and destination ids in that order; the bool result comes from the
        /// delegate.
        /// </summary>
        public bool Copy(string originalID, string distID)
        {
            return this.bf.Copy(originalID, distID);
        }

        public IList<Bizflow> GetAll()
        {
            return this.bf.GetAll();
        }

        public DataTable GetAllView()
        {
            return this.bf.GetAllView();
        }

        public Bizflow Get(string id)
        {
            return this.bf.Get(id);
        }

        /// <summary>
        /// Singular and plural lookups from one business entity: the first returns a single
        /// Bizflow, the second a List&lt;Bizflow&gt;. This class does not check that the two agree.
        /// </summary>
        public Bizflow GetBizflowFromBizEntity(string bizEntityID)
        {
            return this.bf.GetBizflowFromBizEntity(bizEntityID);
        }

        public List<Bizflow> GetBizflowsFromBizEntity(string bizEntityID)
        {
            return this.bf.GetBizflowsFromBizEntity(bizEntityID);
        }

        public string CheckAdd(Bizflow Bizflow)
        {
            return this.bf.CheckAdd(Bizflow);
        }

        public string CheckUpdate(Bizflow Bizflow)
        {
            return this.bf.CheckUpdate(Bizflow);
        }

        public string CheckDelete(string id)
        {
            return this.bf.CheckDelete(id);
        }

        public IList<BizEntity> GetAllBizEntity(string bizflowID)
        {
            return bf.GetAllBizEntity(bizflowID);
        }


        /// <summary>
        /// GetFirstAction, GetLastAction and GetFirstActionID take the whole Bizflow object, not an
        /// id; GetFirstActionID returns only a string.
        /// </summary>
        public BizflowAction GetFirstAction(Bizflow bizflow)
        {
            return bf.GetFirstAction(bizflow);
        }
        public bool FirstActionAutoComplete(Bizflow bizflow, string bizEntityID)
        {
            return this.bf.FirstActionAutoComplete( bizflow,  bizEntityID);
        }


        public BizflowAction GetLastAction(Bizflow bizflow)
        {
            return this.bf.GetLastAction(bizflow);
        }

        public string GetFirstActionID(Bizflow bizflow)
        {
            return this.bf.GetFirstActionID(bizflow);
        }
        #region ITreeManager<Bizflow> 成员


        /// <summary>
        /// The DataTable is supplied by the caller and passed on as is together with the id.
        /// </summary>
        public IList<Bizflow> GetChild(DataTable dt, string id)
        {
            return this.bf.GetChild(dt, id);
        }

        public bool HasChild(string id)
        {
            return this.bf.HasChild(id);
        }

        public Bizflow GetParent(Bizflow t)
        {
            return this.bf.GetParent(t);
        }

        /// <summary>
        /// The xoml text and the id are forwarded as given; this class neither parses nor checks
        /// the text.
        /// </summary>
        public bool SaveXoml(string xoml, string id)
        {
            return this.bf.SaveXoml(xoml, id);
        }

        public string NewID(string id)
        {
            return this.bf.NewID(id);
        }

        public void PasteNode(string fromID, string toID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}

/*
 * Business-layer access to biz entities kept as a tree, implementing ITreeManager<BizEntity> and
 * forwarding nearly every call to an IBizEntityManager from BusinessFactory. Besides tree reads
 * and edits, it passes through checks, filters, templates, print templates, per-entity custom
 * properties, personal filters and a recent-use table. GetAllEntity is the one method with its own
 * logic, dropping folder entries from the full list. SetContext stores the context locally and
 * forwards it to the wrapped manager.
 */
using Pelleren.DataAccess;
using System.Collections.Generic;
using System.Data;

namespace Pelleren.Business
{
    public class BizEntityManager : ITreeManager<BizEntity>
    {
        public void SetContext(CurrentContext Context)
        {
            this.Context = Context;
            be.SetContext(Context);
        }


        /// <summary>
        /// The new entity goes under parentID; the result is the wrapped manager's bool.
        /// </summary>
        public bool Insert(BizEntity bizEntity, string parentID)
        {
            return be.Insert(bizEntity, parentID);
        }


        /// <summary>
        /// Takes the edited entity together with its original; CheckUpdate takes the same pair, so
        /// a check followed by an update can pass identical arguments.
        /// </summary>
        public bool Update(BizEntity bizEntity, BizEntity originalData)
        {
            return be.Update(bizEntity, originalData);
        }

        public bool SaveGraphSet(BizEntity bizEntity)
        {
            return be.SaveGraphSet(bizEntity);
        }


        public bool Delete(string id)
        {
            return be.Delete(id);
        }

        public BizEntity GetByName(string name)
        {
            return be.GetByName(name);
        }


        public IList<BizEntity> GetAll()
        {
            return be.GetAll();

        }


        public IList<BizEntity> GetChild(string id)
        {
            return be.GetChild(id);

        }
        public DataTable GetAllView()
        {
            return be.GetAllView();
        }

        /// <summary>
        /// Same body as the explicit ITreeManager implementation below; this one serves callers
        /// holding a BizEntityManager.
        /// </summary>
        public IList<BizEntity> GetChild(DataTable dt, string id)
        {
            return be.GetChild(dt, id);

        }

        /// <summary>
        /// A separate data-access call from GetChild(string); this class does not build one from
        /// the other.
        /// </summary>
        public IList<BizEntity> GetAllChild(string id)
        {
            return be.GetAllChild(id);

        }
        public IList<BizEntity> GetAllEntity()
        {
            // Edits the list GetAll returned and returns that same object.
            IList<BizEntity> bizEntities = be.GetAll();
            // Walks backward so RemoveAt does not skip the next item; e.g., [folder, entity,
            // folder] is checked at 2, 1 and 0 and ends as [entity].
            for (int i = bizEntities.Count - 1; i >= 0; i--)
            {
                if (bizEntities[i].EntityClass == EntityClasses.Folder)
                {
                    bizEntities.RemoveAt(i);
                }
            }
            return bizEntities;
        }

        public BizEntity Get(string id)
        {
            return be.Get(id);

        }


        public string NewID(string id)
        {
            return be.NewID(id);
        }


        /// <summary>
        /// Reached only through an ITreeManager&lt;BizEntity&gt; reference; a call through a
        /// BizEntityManager reference binds to the public method instead.
        /// </summary>
        IList<BizEntity> ITreeManager<BizEntity>.GetChild(DataTable dt, string id)
        {
            return be.GetChild(dt, id);
        }


        public bool HasChild(string id)
        {
            return be.HasChild(id);
        }


        public BizEntity GetParent(BizEntity t)
        {
            return be.GetParent(t);
        }


        public bool HasNavigateColumn(string bizEntityID)
        {
            return be.HasNavigateColumn(bizEntityID);
        }


        public string CheckAdd(BizEntity bizEntity)
        {
            return be.CheckAdd(bizEntity);
        }


        public string CheckUpdate(BizEntity bizEntity, BizEntity originalData)
        {
            return be.CheckUpdate(bizEntity, originalData);
        }


        public string CheckDelete(string id)
        {
            return be.CheckDelete(id);
        }


        public string GetFilter(string bizEntityID)
        {
            return be.GetFilter(bizEntityID);
        }


        public bool SaveFilter(string bizEntityID, string filter)
        {
            return be.SaveFilter(bizEntityID, filter);
        }


        /// <summary>
        /// The parameter is fully qualified because both System.Data and Pelleren.DataAccess are
        /// imported here and each supplies a DataColumn type, so a bare name would be ambiguous.
        /// </summary>
        public BizEntity GetBizEntity(Pelleren.DataAccess.DataColumn dc)
        {
            return be.GetBizEntity(dc);

        }

        /// <summary>
        /// Resolves the entity from a data entity ID rather than from a column.
        /// </summary>
        public BizEntity GetBizEntity(string dataEntityID)
        {
            return be.GetBizEntity(dataEntityID);
        }

        /// <summary>
        /// Writes to a file path and returns nothing, while GetTemplete returns bytes.
        /// </summary>
        public void OutputTemplete(string id, string fileName)
        {
             be.OutputTemplete(id, fileName);
        }

        public byte[] GetTemplete(string id)
        {
            return be.GetTemplete(id);
        }

        /// <summary>
        /// File-name overload; the byte-array overload below forwards the same id with content
        /// already in memory.
        /// </summary>
        public bool SaveTemplete(string id,string fileName)
        {
            return be.SaveTemplete(id, fileName);
        }

        public bool SaveTemplete(string id, byte[] b)
        {
            return be.SaveTemplete(id, b);
        }

        public bool HasTemplete(string id)
        {
            return be.HasTemplete(id);
        }


        /// <summary>
        /// Returns nothing, whereas CopyBizEntity below reports a bool from the wrapped call.
        /// </summary>
        public void PasteNode(string fromID, string toID)
        {
            be.PasteNode(fromID, toID);
  
        }

		public bool CopyBizEntity(string fromID,string ToID)
		{
			return be.CopyBizEntity(fromID,ToID);
		}

        public List<BizEntityCustom> GetBizEntityCustom(string id)
        {
            return be.GetBizEntityCustom(id);
        }

        /// <summary>
        /// Narrows to one entry by property name; the one-argument overload returns the whole list
        /// for the entity.
        /// </summary>
        public BizEntityCustom GetBizEntityCustom(string id,string propertyName)
        {
            return be.GetBizEntityCustom(id,propertyName);
        }

        public bool SaveBizEntityCustom(BizEntityCustom bec)
        {
            return be.SaveBizEntityCustom(bec);
        }

        public List<PrintTemplate> GetAllPrintTemplate(string beid)
        {
            return be.GetAllPrintTemplate(beid);
        }

        public PrintTemplate GetPrintTemplate(string id)
        {
            return be.GetPrintTemplate(id);
        }

        public bool AddPrintTemplate(PrintTemplate pt)
        {
            return be.AddPrintTemplate(pt);
        }

        public bool UpdatePrintTemplate(PrintTemplate pt)
        {
            return be.UpdatePrintTemplate(pt);
        }

        public bool DeletePrintTemplate(string id)
        {
            return be.DeletePrintTemplate(id);
        }

        public bool SavePrintTemplate(string id, byte[] b)
        {
            return be.SavePrintTemplate(id, b);
        }

        /// <summary>
        /// Writes to a file path and returns nothing; SavePrintTemplate takes content as bytes
        /// instead.
        /// </summary>
        public void GetPrintTemplateFile(string id,string fileName)
        {
            be.GetPrintTemplateFile(id, fileName);
        }

        /// <summary>
        /// Returns a string from the wrapped add, while the update and delete methods for personal
        /// filters return nothing.
        /// </summary>
        public string AddPersonalFilter(PersonalFilter pf)
        {
            return be.AddPersonalFilter(pf);
        }

        public IList<PersonalFilter> GetPersonalFilter(string BizEntityID)
        {
            return be.GetPersonalFilter(BizEntityID);
        }

        /// <summary>
        /// Takes a biz entity ID, while DeleteOnePersonalFilter takes one filter's id.
        /// </summary>
        public void DeletePersonalFilter(string BizEntityID)
        {
            be.DeletePersonalFilter(BizEntityID);
        }

        public PersonalFilter GetOnePersonalFilter(string id)
        {
            return be.GetOnePersonalFilter(id);
        }


        public void DeleteOnePersonalFilter(string id)
        {
            be.DeleteOnePersonalFilter(id);
        }

        public IList<PersonalFilter> GetCurrentPersonalFilter(string BizEntityID)
        {
            return be.GetCurrentPersonalFilter(BizEntityID);
        }

        public void UpdatePersonalFilter(PersonalFilter pf)
        {
            be.UpdatePersonalFilter(pf);
        }

        /// <summary>
        /// count is passed through unchanged; any limit it sets is applied by the wrapped manager.
        /// </summary>
        public DataTable GetRecentlyUse(string userName, int count)
        {
            return be.GetRecentlyUse(userName, count);
        }

        private CurrentContext Context = new CurrentContext();
        /// <summary>
        /// Created per instance at construction; every forwarding method above uses it.
        /// </summary>
        private IBizEntityManager be = BusinessFactory.CreateBizEntityManager();
    }
}

/*
 * Wraps an IBizColumnManager from BusinessFactory and forwards column reads, writes, checks,
 * per-user custom column calls and default-value lookups to it. SetContext keeps a local copy of
 * the context and passes it to the wrapped manager. GetAllForRight is the one method with its own
 * logic: it fetches a data set's columns and removes those for which the wrapped manager reports
 * no right.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
    public class BizColumnManager
    {
        public void SetContext(CurrentContext Context)
        {
            this.Context = Context;
            bc.SetContext(Context);
        }


        public string Insert(BizColumn bizColumn)
        {
            return bc.Insert(bizColumn);
        }


        public bool Update(BizColumn bizColumn)
        {
            return bc.Update(bizColumn);
        }


        public bool Delete(string id)
        {
            return bc.Delete(id);
        }


        public bool DeleteAll(string bizDataID)
        {
            return bc.DeleteAll(bizDataID);
        }


        public IList<BizColumn> GetAll(string bizDataID)
        {
            return bc.GetAll(bizDataID);
        }

        public IList<BizColumn> GetAllForRight(string bizDataID)
        {
            // Works on the list object GetAll returned and hands that same object back with
            // entries removed.
            IList<BizColumn> bizColumns = bc.GetAll(bizDataID);
            // Runs from the last index down so RemoveAt never shifts an unchecked item; e.g., with
            // 3 columns where index 1 lacks a right, indexes 2, 1 and 0 are each tested once and 2
            // columns remain.
            for(int i=bizColumns.Count-1;i>=0;i--)
            { 
                // One rights query per column, passing both its ID and its DataColumnID.
                if( !(bc.ColumnHasRight(bizColumns[i].ID,bizColumns[i].DataColumnID)))
                {
                    bizColumns.RemoveAt(i);
                }
            }
            return bizColumns;
        }


        public BizColumn Get(string id)
        {
            return bc.Get(id);
        }

        public string CheckAdd(BizColumn bizColumn)
        {
            return bc.CheckAdd(bizColumn);
        }


        public string CheckUpdate(BizColumn bizColumn)
        {
            return bc.CheckUpdate(bizColumn);
        }


        public string CheckDelete(string id)
        {
            return bc.CheckDelete(id);
        }


        public IList<BizColumn> GetPrimaryEntityColumn(string bizEntityID)
        {
            return bc.GetPrimaryEntityColumn(bizEntityID);
        }


        /// <summary>
        /// A separate data-access call that takes the user, not a filter applied over the
        /// one-argument GetAll.
        /// </summary>
        public IList<BizColumn> GetAll(string bizDataID, string userID)
        {
            return bc.GetAll(bizDataID, userID);
        }


        public bool SaveCustom(string bizDataID, List<BizColumn> bizColumns, string userID, string bizEntityID)
        {
            return bc.SaveCustom(bizDataID, bizColumns, userID, bizEntityID);
        }


        public bool HasCustomColumn(string BizEntityID, string userID)
        {
            return bc.HasCustomColumn(BizEntityID, userID);
        }


        public bool DeleteCustom(string bizEntityID, string userID)
        {
            return bc.DeleteCustom(bizEntityID, userID);
        }


        public IList<BizColumn> GetCustom(string bizEntityID, string userID)
        {
            return bc.GetCustom(bizEntityID, userID);
        }


        public string GetBizDefaultValue(string beid, string dcid)
        {
            return bc.GetBizDefaultValue(beid, dcid);
        }


        public List<NameValue> GetBizDefaultValues()
        {
            return bc.GetBizDefaultValues();
        }

        /// <summary>
        /// Starts as a new CurrentContext so the field is not null before SetContext is called.
        /// </summary>
        private CurrentContext Context = new CurrentContext();

        private IBizColumnManager bc = BusinessFactory.CreateBizColumnManager();
    }
}

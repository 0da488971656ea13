/*
 * Wraps an IBizDataManager from BusinessFactory, forwarding biz data reads, writes, checks, column
 * listing and order-by lookup. SetContext stores the context locally and passes it on. GetAllSub
 * alone adds logic, removing primary entries from an entity's data list.
 */
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
    public class BizDataManager
    {
        public void SetContext(CurrentContext Context)
        {
            this.Context = Context;
            bd.SetContext(Context);
        }


        /// <summary>
        /// Returns the BizData object the wrapped Insert gives back, where Update and Delete return
        /// only a bool.
        /// </summary>
        public BizData Insert(BizData bizData)
        {
            return bd.Insert(bizData);
        }


        public bool Update(BizData bizData)
        {
            return bd.Update(bizData);
        }


        public bool Delete(string id)
        {
            return bd.Delete(id);
        }

        public IList<BizData> GetAll(string bizEntityID)
        {
            return bd.GetAll(bizEntityID);
        }

        public IList<BizData> GetAllSub(string bizEntityID)
        {
            // Filters the list GetAll returned in place and returns that same object.
            IList<BizData> bizDatas = bd.GetAll(bizEntityID);
            // Walks backward so each RemoveAt leaves earlier indexes intact; e.g., [primary, sub,
            // sub] is checked at 2, 1 and 0 and ends as [sub, sub].
            for(int i=bizDatas.Count-1;i>=0;i--)
            { 
                if(bizDatas[i].IsPrimary)
                {
                    bizDatas.RemoveAt(i);
                }
            }
            return bizDatas;
        }

        public BizData Get(string id)
        {
            return bd.Get(id);
        }

        /// <summary>
        /// Finds one entry by entity ID and data entity ID rather than by its own ID.
        /// </summary>
        public BizData Get(string bizEntityID, string dataEntityID)
        {
            return bd.Get(bizEntityID, dataEntityID);
        }


        public BizData GetByName(string bizEntityID, string name)
        {
            return bd.GetByName(bizEntityID, name);
        }


        public string CheckAdd(BizData bizData)
        {
            return bd.CheckAdd(bizData);
        }


        public string CheckUpdate(BizData bizData)
        {
            return bd.CheckUpdate(bizData);
        }


        public string CheckDelete(string bizDataID)
        {
            return bd.CheckDelete(bizDataID);
        }

        public DataSet ColumnInList(string bizEntityID)
        {
            return bd.ColumnInList(bizEntityID);
        }


        public BizData GetPrimaryEntity(string bizEntityID)
        {
            return bd.GetPrimaryEntity(bizEntityID);
        }


        public string GetOrderBy(BizData bizData)
        {
            return bd.GetOrderBy(bizData);
        }

  

        private CurrentContext Context = new CurrentContext();
        private IBizDataManager bd = BusinessFactory.CreateBizDataManager();
    }
}

/*
 * Contract for storing the BizData rows of a business entity and finding them by ID, by data
 * entity, by name, or as the primary one.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IBizDataManager
    {
        void SetContext(CurrentContext Context);
        /// <summary>
        /// Insert returns a BizData, while Update and Delete return bool.
        /// </summary>
        BizData Insert(BizData bizData);
        bool Update(BizData bizData);
        bool Delete(string id);
        IList<BizData> GetAll(string bizEntityID);
        BizData Get(string id);
        BizData Get(string bizEntityID, string dataEntityID);
        BizData GetByName(string bizEntityID, string name);
        string CheckAdd(BizData bizData);
        string CheckUpdate(BizData bizData);
        string CheckDelete(string bizDataID);
        /// <summary>
        /// ColumnInList returns a System.Data DataSet rather than typed objects.
        /// </summary>
        DataSet ColumnInList(string bizEntityID);
        BizData GetPrimaryEntity(string bizEntityID);
        string GetOrderBy(BizData bizData);
    }
}

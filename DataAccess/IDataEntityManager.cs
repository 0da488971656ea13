/*
 * Declares storage for data entities as tree nodes through ITreeManager<DataEntity>. It offers
 * insert under a parentID, lookup by name, and update and update check members that receive both
 * the new and the original entity.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IDataEntityManager : ITreeManager<DataEntity>
    {
        string Insert(DataEntity dataEntity, string parentID);
        bool Update(DataEntity dataEntity, DataEntity originalData);
        bool Delete(string id);
        IList<DataEntity> GetAll();
        DataTable GetAllView();
        DataEntity Get(string id);
        DataEntity GetByName(string name);
        string CheckAdd(DataEntity dataEntity);
        string CheckUpdate(DataEntity dataEntity, DataEntity originalData);
        string CheckDelete(string id);
        /// <summary>
        /// Returns plain strings rather than DataEntity objects, unlike GetAll.
        /// </summary>
        IList<string> GetAllForImport();
        void UpdateViewColumn(DataEntity dataEntity);
        IList<DataEntity> GetUnUse();
    }
}

/*
 * Contract for the business entity tree, extending ITreeManager<BizEntity>, with per-entity
 * filters, templates, print templates, custom properties, personal filters and a recent-use list.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IBizEntityManager : ITreeManager<BizEntity>
    {
        void SetContext(CurrentContext Context);
        bool Insert(BizEntity bizEntity, string parentID);
        /// <summary>
        /// Update and CheckUpdate receive both the edited and the original entity, so an
        /// implementation sees the old and new values together.
        /// </summary>
        bool Update(BizEntity bizEntity, BizEntity originalData);
        bool SaveGraphSet(BizEntity bizEntity);
        bool Delete(string id);
        BizEntity GetByName(string name);
        IList<BizEntity> GetAll();
        IList<BizEntity> GetChild(string id);
        DataTable GetAllView();
        IList<BizEntity> GetAllChild(string id);
        BizEntity Get(string id);
        bool HasNavigateColumn(string bizEntityID);
        string CheckAdd(BizEntity bizEntity);
        string CheckUpdate(BizEntity bizEntity, BizEntity originalData);
        string CheckDelete(string id);
        string GetFilter(string bizEntityID);
        bool SaveFilter(string bizEntityID, string filter);
        /// <summary>
        /// Written as Pelleren.DataAccess.DataColumn in full, although inside this namespace the
        /// short name already resolves to that class ahead of System.Data's.
        /// </summary>
        BizEntity GetBizEntity(Pelleren.DataAccess.DataColumn dc);
        BizEntity GetBizEntity(string dataEntityID);
        /// <summary>
        /// Templete calls come in pairs: SaveTemplete takes either a file name or a byte array,
        /// OutputTemplete takes a file name, and GetTemplete returns bytes.
        /// </summary>
        void OutputTemplete(string id, string fileName);
        byte[] GetTemplete(string id);
        bool SaveTemplete(string id, string fileName);
        bool SaveTemplete(string id, byte[] b);
        bool HasTemplete(string id);
        bool CopyBizEntity(string fromID, string ToID);
        List<BizEntityCustom> GetBizEntityCustom(string id);
        BizEntityCustom GetBizEntityCustom(string id, string propertyName);
        bool SaveBizEntityCustom(BizEntityCustom bec);
        List<PrintTemplate> GetAllPrintTemplate(string beid);
        PrintTemplate GetPrintTemplate(string id);
        bool AddPrintTemplate(PrintTemplate pt);
        bool UpdatePrintTemplate(PrintTemplate pt);
        bool DeletePrintTemplate(string id);
        bool SavePrintTemplate(string id, byte[] b);
        void GetPrintTemplateFile(string id, string fileName);
        /// <summary>
        /// AddPersonalFilter returns a string, while UpdatePersonalFilter and both delete calls
        /// return void, so those report nothing back.
        /// </summary>
        string AddPersonalFilter(PersonalFilter pf);
        IList<PersonalFilter> GetPersonalFilter(string BizEntityID);
        void DeletePersonalFilter(string BizEntityID);
        PersonalFilter GetOnePersonalFilter(string id);
        void DeleteOnePersonalFilter(string id);
        IList<PersonalFilter> GetCurrentPersonalFilter(string BizEntityID);
        void UpdatePersonalFilter(PersonalFilter pf);
        /// <summary>
        /// Takes a user name rather than an ID, plus an int count.
        /// </summary>
        DataTable GetRecentlyUse(string userName, int count);
    }
}

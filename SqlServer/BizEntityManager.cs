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
    public class BizEntityManager : IBizEntityManager
    {
        public IList<BizEntity> GetChild(DataTable dt, string id)
        {
            throw new NotImplementedException();
        }
        public bool HasChild(string id)
        {
            throw new NotImplementedException();
        }
        public BizEntity GetParent(BizEntity t)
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
        public bool Insert(BizEntity bizEntity, string parentID)
        {
            throw new NotImplementedException();
        }
        public bool Update(BizEntity bizEntity, BizEntity originalData)
        {
            throw new NotImplementedException();
        }
        public bool SaveGraphSet(BizEntity bizEntity)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string id)
        {
            throw new NotImplementedException();
        }
        public BizEntity GetByName(string name)
        {
            throw new NotImplementedException();
        }
        public IList<BizEntity> GetAll()
        {
            throw new NotImplementedException();
        }
        public IList<BizEntity> GetChild(string id)
        {
            throw new NotImplementedException();
        }
        public DataTable GetAllView()
        {
            throw new NotImplementedException();
        }
        public IList<BizEntity> GetAllChild(string id)
        {
            throw new NotImplementedException();
        }
        public BizEntity Get(string id)
        {
            throw new NotImplementedException();
        }
        public bool HasNavigateColumn(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public string CheckAdd(BizEntity bizEntity)
        {
            throw new NotImplementedException();
        }
        public string CheckUpdate(BizEntity bizEntity, BizEntity originalData)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string id)
        {
            throw new NotImplementedException();
        }
        public string GetFilter(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public bool SaveFilter(string bizEntityID, string filter)
        {
            throw new NotImplementedException();
        }
        public BizEntity GetBizEntity(Pelleren.DataAccess.DataColumn dc)
        {
            throw new NotImplementedException();
        }
        public BizEntity GetBizEntity(string dataEntityID)
        {
            throw new NotImplementedException();
        }
        public void OutputTemplete(string id, string fileName)
        {
            throw new NotImplementedException();
        }
        public byte[] GetTemplete(string id)
        {
            throw new NotImplementedException();
        }
        public bool SaveTemplete(string id, string fileName)
        {
            throw new NotImplementedException();
        }
        public bool SaveTemplete(string id, byte[] b)
        {
            throw new NotImplementedException();
        }
        public bool HasTemplete(string id)
        {
            throw new NotImplementedException();
        }
        public bool CopyBizEntity(string fromID, string ToID)
        {
            throw new NotImplementedException();
        }
        public List<BizEntityCustom> GetBizEntityCustom(string id)
        {
            throw new NotImplementedException();
        }
        public BizEntityCustom GetBizEntityCustom(string id, string propertyName)
        {
            throw new NotImplementedException();
        }
        public bool SaveBizEntityCustom(BizEntityCustom bec)
        {
            throw new NotImplementedException();
        }
        public List<PrintTemplate> GetAllPrintTemplate(string beid)
        {
            throw new NotImplementedException();
        }
        public PrintTemplate GetPrintTemplate(string id)
        {
            throw new NotImplementedException();
        }
        public bool AddPrintTemplate(PrintTemplate pt)
        {
            throw new NotImplementedException();
        }
        public bool UpdatePrintTemplate(PrintTemplate pt)
        {
            throw new NotImplementedException();
        }
        public bool DeletePrintTemplate(string id)
        {
            throw new NotImplementedException();
        }
        public bool SavePrintTemplate(string id, byte[] b)
        {
            throw new NotImplementedException();
        }
        public void GetPrintTemplateFile(string id, string fileName)
        {
            throw new NotImplementedException();
        }
        public string AddPersonalFilter(PersonalFilter pf)
        {
            throw new NotImplementedException();
        }
        public IList<PersonalFilter> GetPersonalFilter(string BizEntityID)
        {
            throw new NotImplementedException();
        }
        public void DeletePersonalFilter(string BizEntityID)
        {
            throw new NotImplementedException();
        }
        public PersonalFilter GetOnePersonalFilter(string id)
        {
            throw new NotImplementedException();
        }
        public void DeleteOnePersonalFilter(string id)
        {
            throw new NotImplementedException();
        }
        public IList<PersonalFilter> GetCurrentPersonalFilter(string BizEntityID)
        {
            throw new NotImplementedException();
        }
        public void UpdatePersonalFilter(PersonalFilter pf)
        {
            throw new NotImplementedException();
        }
        public DataTable GetRecentlyUse(string userName, int count)
        {
            throw new NotImplementedException();
        }
    }
}

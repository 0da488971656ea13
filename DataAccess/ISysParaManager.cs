/*
 * Declares system parameter storage, read as a string-keyed dictionary of objects or as a SysPara
 * list and saved one SysPara at a time. It also keeps a last-update date string and a Register
 * record.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface ISysParaManager
    {
        Dictionary<string, object> GetAll();
        void Save(SysPara sysPara);
        IList<SysPara> GetAllPara();
        string GetLastUpdateSqlDate();
        void SetLastUpdateSqlDate(string value);
        void Register(Register reg);
        Register GetRegister();
    }
}

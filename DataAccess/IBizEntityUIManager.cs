/*
 * Contract for form control records per business entity and BizData set, looked up by control, by
 * ID, or as a whole list.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface IBizEntityUIManager
    {
        bool Insert(BizEntityUI bizEntityUI);
        bool Delete(string bizEntityID, string bizDataID);
        BizEntityUI GetByControlID(string bizEntityID, string controlID);
        BizEntityUI GetByControlID(string bizEntityID, string bizDataID, string controlID);
        BizEntityUI GetByID(string id);
        IList<BizEntityUI> GetAllControl(string bizEntityID, string bizDataID);
        /// <summary>
        /// GetAllControl and GetAllControlForDesign share one signature, so only the method name
        /// selects which list is fetched.
        /// </summary>
        IList<BizEntityUI> GetAllControlForDesign(string bizEntityID, string bizDataID);
        bool HasCustom(string bizEntityID, string bizDataID);
    }
}

/*
 * Contract for storing BizColumn rows per BizData set, plus a per-user custom column set and
 * lookups of default values.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface IBizColumnManager
    {
        void SetContext(CurrentContext Context);
        string Insert(BizColumn bizColumn);
        bool Update(BizColumn bizColumn);
        bool Delete(string id);
        bool DeleteAll(string bizDataID);
        IList<BizColumn> GetAll(string bizDataID);
        BizColumn Get(string id);
        /// <summary>
        /// The Check calls return a string instead of a bool and are separate calls from Insert,
        /// Update and Delete.
        /// </summary>
        string CheckAdd(BizColumn bizColumn);
        string CheckUpdate(BizColumn bizColumn);
        string CheckDelete(string id);
        IList<BizColumn> GetPrimaryEntityColumn(string bizEntityID);
        /// <summary>
        /// This overload adds userID; the per-user set goes together with SaveCustom,
        /// HasCustomColumn, DeleteCustom and GetCustom.
        /// </summary>
        IList<BizColumn> GetAll(string bizDataID, string userID);
        bool SaveCustom(string bizDataID, List<BizColumn> bizColumns, string userID, string bizEntityID);
        bool HasCustomColumn(string BizEntityID, string userID);
        bool DeleteCustom(string bizEntityID, string userID);
        IList<BizColumn> GetCustom(string bizEntityID, string userID);
        string GetBizDefaultValue(string beid, string dcid);
        /// <summary>
        /// Returns NameValue pairs with no arguments, unlike GetBizDefaultValue, which takes one
        /// entity ID and one column ID.
        /// </summary>
        List<NameValue> GetBizDefaultValues();
        bool ColumnHasRight(string bizColumnID, string dataColumnID);
    }
}

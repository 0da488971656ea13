/*
 * Contract for working with business records at run time: reading data sets by entity, key or
 * condition, paging, generating codes and IDs, inserting, updating and deleting single or
 * multi-table records, approval, attachments, focus marks, and running raw SQL. Implementations
 * take the user's CurrentContext through SetContext. Inside this namespace, DataColumn and DataRow
 * resolve to this namespace's own classes rather than System.Data's, because the enclosing
 * namespace is searched before file-level using imports; DataSet and DataTable still come from
 * System.Data. Adding a member here forces every implementation to add it too.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IBizInstance
    {
        void SetContext(CurrentContext Context);
        /// <summary>
        /// GetData has four overloads: by entity; by entity and key; by entity, key and column
        /// code, which returns a single object; and paged, with an out total.
        /// </summary>
        DataSet GetData(string bizEntityID);
        DataSet GetDataForTree(string bizEntityID, string valueField, string displayField);
        DataSet GetDataForRoot(string bizEntityID, string condition);
        DataSet GetDataForChild(string bizEntityID, string parentValue);
        DataSet GetDataForRootWeb(string bizEntityID);
        DataSet GetDataForChildWeb(string bizEntityID, string parentValue);
        DataSet GetDataForGroup(string bizEntityID, string condition, List<DataColumn> columns);
        /// <summary>
        /// GetSubDataInfo returns one string, while GetSubDataInfos returns a string-to-string
        /// dictionary for the same arguments.
        /// </summary>
        string GetSubDataInfo(string bizEntityID, string keyValue);
        Dictionary<string, string> GetSubDataInfos(string bizEntityID, string keyValue);
        string GetColumnCodesByNames(string bizEntityID, string condition);
        DataSet GetDataByCondition(string bizEntityID, string condition, string orderby);
        DataSet GetDataByCondition(string bizEntityID, string condition, string orderby, List<string> columnNames);
        /// <summary>
        /// Unlike its siblings, this overload takes Select and From texts in place of a business
        /// entity ID.
        /// </summary>
        DataSet GetDataByCondition(string Select, string From, string condition, string orderby);
        string GetTableConnection(string bizEntityID, string condition);
        string MakeSelectSQL(BizData bd);
        DataSet GetData(string bizEntityID, string keyValue);
        DataSet GetDataAllColumn(BizData bizData, string keyValue);
        DataSet GetSubDataAllColumn(string bizEntityID, BizData bd, string keyValue);
        DataSet GetDataForPrint(string bizEntityID, string keyValue);
        DataSet GetDatasForPrint(string bizEntityID, string keyValue);
        DataSet GetDataForExport(string bizDataID, string keyValue);
        object GetData(string bizEntityID, string keyValue, string columnCode);
        IList<BizColumn> GetPrimaryDataColumnInCard(string bizEntityID);
        IList<BizColumn> GetPrimaryDataColumnInList(string bizEntityID);
        IList<BizColumn> GetDataColumnInCardForUIDesign(string bizDataID);
        IList<DataColumn> GetPrimaryNonSysColumn(string bizEntityID);
        IList<BizColumn> GetDataColumnInCard(string bizDataID);
        IList<BizColumn> GetDataColumnInList(string bizDataID);
        DataTable GetRowSourceForRoot(DataColumn dc, string parentValue);
        bool TreeHasChild(string entityCode, string parentValue);
        DataSet GetSubData(string bizEntityID, BizData bd, string keyValue);
        DataSet GetSubData(string bizEntityID, string bizDataID, string keyValue);
        DataSet GetSubDataForExport(string bizEntityID, string bizDataID, string keyValue);
        DataSet GetSubDataForExport(string bizEntityID, string bizDataID, string orderby, string condition, List<string> columnNames);
        DataSet GetSubDataForWeb(string bizEntityID, BizData bd, string keyValue, string condition);
        /// <summary>
        /// NewDocCode and GetDocCode share this signature and differ only by name; the other
        /// NewDocCode overload takes a table name, a prefix and an int serial length instead of an
        /// IncreaseRules value.
        /// </summary>
        string NewDocCode(string bizDataID, string columnCode, IncreaseRules increaseRule, IList<DataColumn> list);
        string GetDocCode(string bizDataID, string columnCode, IncreaseRules increaseRule, IList<DataColumn> list);
        string NewDocCode(string tableName, string columnCode, string preFix, int serialLength);
        /// <summary>
        /// NewID works from a data entity ID and NewIDByCode from its code; NextID takes an ID
        /// alone.
        /// </summary>
        string NewID(string dataEntityID);
        string NewIDByCode(string dataEntityCode);
        string NextID(string id);
        bool RecordHasExist(string bizDataID, string columnCode, string columnValue);
        object GetColumnValue(string dataentityID, string columnID, string keyColumnID, string keyValue);
        /// <summary>
        /// Same as the overload above plus a condition argument; the ByCode variant takes codes
        /// instead of IDs.
        /// </summary>
        object GetColumnValue(string dataEntityID, string columnID, string keyColumnID, string keyValue, string condition);
        object GetColumnValueByCode(string dataEntityCode, string columnCode, string keyColumnCode, string keyValue);
        DataColumn GetIDColumn(string dataEntityID);
        /// <summary>
        /// Insert and InsertForImport share one signature and return a string, while the Update
        /// variants return bool; the same pair of ArrayList arguments recurs in Update, Delete and
        /// Execute.
        /// </summary>
        string Insert(string dataEntityID, IList<DataColumn> list, string parentValue, ArrayList arrayList, ArrayList paraList);
        string InsertForImport(string dataEntityID, IList<DataColumn> list, string parentValue, ArrayList arrayList, ArrayList paraList);
        /// <summary>
        /// Update, UpdateForBatch and UpdateForAdding share one signature, so only the method name
        /// picks the behavior.
        /// </summary>
        bool Update(BizData bizData, IList<DataColumn> list, string keyValue, ArrayList arrayList, ArrayList paraList);
        bool UpdateForBatch(BizData bizData, IList<DataColumn> list, string keyValue, ArrayList arrayList, ArrayList paraList);
        bool UpdateForAdding(BizData bizData, IList<DataColumn> list, string keyValue, ArrayList arrayList, ArrayList paraList);
        bool Delete(string dataEntityID, string keyValue, ArrayList arrayList, ArrayList paraList);
        void PasteNode(string bizEntityID, string fromID, string toID);
        void CopyNode(string bizEntityID, string fromID, string toID);
        bool DeleteBatch(string dataEntityID, string keyValue, ArrayList arrayList, ArrayList paraList);
        DataTable GetRowSource(string dcid, string filter, string condition);
        DataTable GetRowSourceForMobi(DataColumn dc, string condition);
        /// <summary>
        /// updateVersion has the int type that GetRowUpdateVersion returns; the four-argument
        /// overload adds an InBizflow flag.
        /// </summary>
        string CheckUpdate(string bizEntityID, string keyValue, int updateVersion);
        string CheckUpdate(string bizEntityID, string keyValue, int updateVersion, bool InBizflow);
        string CheckDelete(string bizEntityID, string keyValue);
        /// <summary>
        /// One overload checks a single record with an EditModes value and a key; the other takes
        /// listGrid, a list of column lists, and no key.
        /// </summary>
        string CheckBizRule(string bizDataID, IList<DataColumn> list, EditModes editMode, string keyValue);
        string CheckBizRule(string bizDataID, IList<DataColumn> list, List<List<DataColumn>> listGrid);
        int GetRowUpdateVersion(string dataEntityID, string keyValue);
        /// <summary>
        /// listMultiTable nests three levels of lists around this namespace's DataColumn; the
        /// overload with out subKeys hands back DataRow lists, and each DataRow holds only a data
        /// entity ID and a row ID.
        /// </summary>
        string InsertMultiTable(string bizEntityID, IList<DataColumn> list, List<List<List<DataColumn>>> listMultiTable,
            string parentValue, ArrayList arrayList, ArrayList paraList, out List<List<DataRow>> subKeys);
        string InsertMultiTable(string bizEntityID, IList<DataColumn> list, List<List<List<DataColumn>>> listMultiTable,
            string parentValue, ArrayList arrayList, ArrayList paraList);
        /// <summary>
        /// listDeleted carries DataRow pairs of data entity ID and row ID; the out subKeys overload
        /// must assign subKeys on every return path, including a failed one.
        /// </summary>
        bool UpdateMultiTable(string bizEntityID, IList<DataColumn> list, string keyValue, List<List<List<DataColumn>>> listMultiTable,
            IList<DataRow> listDeleted, ArrayList arrayList, ArrayList paraList);
        bool UpdateMultiTable(string bizEntityID, IList<DataColumn> list, string keyValue, List<List<List<DataColumn>>> listMultiTable,
            IList<DataRow> listDeleted, ArrayList arrayList, ArrayList paraList, out List<List<DataRow>> subKeys);
        /// <summary>
        /// RecordHasApproved returns bool, ApproveRecord returns a string and CancelApproveRecord
        /// returns bool, so the three report their outcomes in different forms.
        /// </summary>
        bool RecordHasApproved(string bizEntityID, string keyValue);
        string ApproveRecord(string bizEntityID, string keyValue);
        bool CancelApproveRecord(string bizEntityID, string keyValue);
        string GetCreator(string bizEntityID, string keyValue);
        string GetApproveBy(string bizEntityID, string keyValue);
        string OutputAttachFile(string id, string path);
        /// <summary>
        /// There are two InsertAttach overloads: one with an attach name, a full name, an
        /// AttachType and a locked flag, and one keyed by DataColumnID with a creator and an access
        /// path.
        /// </summary>
        bool InsertAttach(string bizEntityID, string keyValue, string attachName, string fileName, string fullName,
            AttachType attachType, bool locked, string accessPath);
        bool UpdateAttach(string id, string attachName, bool locked, string fileName);
        /// <summary>
        /// This overload adds CreateBy and CreateON, both strings, so any date arrives as text.
        /// </summary>
        bool UpdateAttach(string id, string attachName, bool locked, string fileName, string CreateBy, string CreateON);
        bool DeleteAttach(string id);
        /// <summary>
        /// DeleteAttach(id) and the three-argument form keyed by data entity code and column ID are
        /// separate overloads; GetAttach splits the same way, returning a string for the
        /// three-argument form and a DataTable for the ID form.
        /// </summary>
        bool DeleteAttach(string dataEntityCode, string id, string dcid);
        string GetAttach(string dataEntityCode, string id, string dcid);
        DataTable GetAllAttach(string bizEntityID, string keyValue);
        DataTable GetAttachStatus(string bizEntityID, string keyValues);
        string GetAttachName(string id);
        DataTable GetAttach(string id);
        bool InsertAttach(string bizEntityID, string keyValue, string DataColumnID, string fileName, string CreateBy, string AccessPath);
        DataTable GetAllColAttach(string bizEntityID, string keyValue);
        DataSet GetSubDataForDisplay(string bizEntityID, BizData bd, string keyValue);
        BizData GetBizDataFromDataEntity(string dataEntityID);
        BizData GetBizDataFromDataEntity(DataColumn dc);
        bool XMLToSQL(string fileName, BizData bd);
        bool XMLRecordExist(string fileName, BizData bd);
        DataSet GetSubDataForDisplay(string bizEntityID, BizData bd, string keyValue, string condition);
        /// <summary>
        /// Query returns a DataSet for a SQL text; the Execute overloads report bool, while
        /// ExecuteWithException returns a string.
        /// </summary>
        DataSet Query(string sql);
        bool Execute(ArrayList array);
        bool Execute(ArrayList array, ArrayList para);
        /// <summary>
        /// This overload adds a connect string argument next to the statement and parameter lists.
        /// </summary>
        bool Execute(ArrayList array, ArrayList para, string connect);
        bool Execute(string sql);
        string ExecuteWithException(string sql);
        /// <summary>
        /// Paged reads: each implementation must assign totalRecord, and realRecord where present,
        /// on every return path, including when no row matches.
        /// </summary>
        DataSet GetData(string bizEntityID, int pageSize, int currentPage, out int totalRecord);
        DataSet GetDataByCondition(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord);
        DataSet GetDataByCondition(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord);
        DataSet GetDataForListDrill(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord);
        DataTable GetRowSource(DataColumn dc, string condition, int pageSize, int currentPage, out int totalRecord);
        string GetCondition(string bizEntityID, IList<DataColumn> dataColumns);
        /// <summary>
        /// ChangeCreateBy has one form for a list of keys and one without keys; both return a
        /// string.
        /// </summary>
        string ChangeCreateBy(string bizEntityID, IList<string> keys, string userName);
        string ChangeCreateBy(string bizEntityID, string userName);
        string GetWHERE(BizData bd, string find);
        DataSet GetFieldRecord(string dcID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        DataSet GetRecordCountByCondition(string bizEntityID, string condition);
        /// <summary>
        /// AddFocus and CancelFocus take a list of keys and return bool; GetFocusUserQty returns an
        /// int for one key.
        /// </summary>
        bool AddFocus(string bizEntityID, List<string> keyValues);
        bool CancelFocus(string bizEntityID, List<string> keyValues);
        int GetFocusUserQty(string bizEntityID, string keyValue);
        DataSet GetMyFocus(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        /// <summary>
        /// The second GetUpdateMark overload adds a keyWords text.
        /// </summary>
        DataSet GetUpdateMark(string bizEntityID, string keyValue);
        DataSet GetUpdateMark(string bizEntityID, string keyValue, string keyWords);
        bool BizEntityCopy(string fromBEID, string fromRowID, string toBEID, string toRowID, List<string> excludeCols);
        DataSet GetApprover(string bizEntityID, string keyValues);
        void UpdateFullName(string bizEntityID, string id);
        /// <summary>
        /// Takes no arguments and returns nothing, so callers get no result from it.
        /// </summary>
        void ClearDocRule();
        /// <summary>
        /// Takes the same arguments as the three-argument GetDataByCondition; only the name
        /// differs.
        /// </summary>
        DataSet GetDataByConditionIgnoreFilter(string bizEntityID, string condition, string orderby);
        bool ColumnHasRight(string bizColumnID, string dataColumnID);
        bool CheckExpression(string condition);
    }
}

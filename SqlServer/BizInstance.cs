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
    public class BizInstance : IBizInstance
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public DataSet GetData(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataForTree(string bizEntityID, string valueField, string displayField)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataForRoot(string bizEntityID, string condition)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataForChild(string bizEntityID, string parentValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataForRootWeb(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataForChildWeb(string bizEntityID, string parentValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataForGroup(string bizEntityID, string condition, List<DataColumn> columns)
        {
            throw new NotImplementedException();
        }
        public string GetSubDataInfo(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public Dictionary<string, string> GetSubDataInfos(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public string GetColumnCodesByNames(string bizEntityID, string condition)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataByCondition(string bizEntityID, string condition, string orderby)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataByCondition(string bizEntityID, string condition, string orderby, List<string> columnNames)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataByCondition(string Select, string From, string condition, string orderby)
        {
            throw new NotImplementedException();
        }
        public string GetTableConnection(string bizEntityID, string condition)
        {
            throw new NotImplementedException();
        }
        public string MakeSelectSQL(BizData bd)
        {
            throw new NotImplementedException();
        }
        public DataSet GetData(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataAllColumn(BizData bizData, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetSubDataAllColumn(string bizEntityID, BizData bd, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataForPrint(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDatasForPrint(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataForExport(string bizDataID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public object GetData(string bizEntityID, string keyValue, string columnCode)
        {
            throw new NotImplementedException();
        }
        public IList<BizColumn> GetPrimaryDataColumnInCard(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public IList<BizColumn> GetPrimaryDataColumnInList(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public IList<BizColumn> GetDataColumnInCardForUIDesign(string bizDataID)
        {
            throw new NotImplementedException();
        }
        public IList<DataColumn> GetPrimaryNonSysColumn(string bizEntityID)
        {
            throw new NotImplementedException();
        }
        public IList<BizColumn> GetDataColumnInCard(string bizDataID)
        {
            throw new NotImplementedException();
        }
        public IList<BizColumn> GetDataColumnInList(string bizDataID)
        {
            throw new NotImplementedException();
        }
        public DataTable GetRowSourceForRoot(DataColumn dc, string parentValue)
        {
            throw new NotImplementedException();
        }
        public bool TreeHasChild(string entityCode, string parentValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetSubData(string bizEntityID, BizData bd, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetSubData(string bizEntityID, string bizDataID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetSubDataForExport(string bizEntityID, string bizDataID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetSubDataForExport(string bizEntityID, string bizDataID, string orderby, string condition, List<string> columnNames)
        {
            throw new NotImplementedException();
        }
        public DataSet GetSubDataForWeb(string bizEntityID, BizData bd, string keyValue, string condition)
        {
            throw new NotImplementedException();
        }
        public string NewDocCode(string bizDataID, string columnCode, IncreaseRules increaseRule, IList<DataColumn> list)
        {
            throw new NotImplementedException();
        }
        public string GetDocCode(string bizDataID, string columnCode, IncreaseRules increaseRule, IList<DataColumn> list)
        {
            throw new NotImplementedException();
        }
        public string NewDocCode(string tableName, string columnCode, string preFix, int serialLength)
        {
            throw new NotImplementedException();
        }
        public string NewID(string dataEntityID)
        {
            throw new NotImplementedException();
        }
        public string NewIDByCode(string dataEntityCode)
        {
            throw new NotImplementedException();
        }
        public string NextID(string id)
        {
            throw new NotImplementedException();
        }
        public bool RecordHasExist(string bizDataID, string columnCode, string columnValue)
        {
            throw new NotImplementedException();
        }
        public object GetColumnValue(string dataentityID, string columnID, string keyColumnID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public object GetColumnValue(string dataEntityID, string columnID, string keyColumnID, string keyValue, string condition)
        {
            throw new NotImplementedException();
        }
        public object GetColumnValueByCode(string dataEntityCode, string columnCode, string keyColumnCode, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataColumn GetIDColumn(string dataEntityID)
        {
            throw new NotImplementedException();
        }
        public string Insert(string dataEntityID, IList<DataColumn> list, string parentValue, ArrayList arrayList, ArrayList paraList)
        {
            throw new NotImplementedException();
        }
        public string InsertForImport(string dataEntityID, IList<DataColumn> list, string parentValue, ArrayList arrayList, ArrayList paraList)
        {
            throw new NotImplementedException();
        }
        public bool Update(BizData bizData, IList<DataColumn> list, string keyValue, ArrayList arrayList, ArrayList paraList)
        {
            throw new NotImplementedException();
        }
        public bool UpdateForBatch(BizData bizData, IList<DataColumn> list, string keyValue, ArrayList arrayList, ArrayList paraList)
        {
            throw new NotImplementedException();
        }
        public bool UpdateForAdding(BizData bizData, IList<DataColumn> list, string keyValue, ArrayList arrayList, ArrayList paraList)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string dataEntityID, string keyValue, ArrayList arrayList, ArrayList paraList)
        {
            throw new NotImplementedException();
        }
        public void PasteNode(string bizEntityID, string fromID, string toID)
        {
            throw new NotImplementedException();
        }
        public void CopyNode(string bizEntityID, string fromID, string toID)
        {
            throw new NotImplementedException();
        }
        public bool DeleteBatch(string dataEntityID, string keyValue, ArrayList arrayList, ArrayList paraList)
        {
            throw new NotImplementedException();
        }
        public DataTable GetRowSource(string dcid, string filter, string condition)
        {
            throw new NotImplementedException();
        }
        public DataTable GetRowSourceForMobi(DataColumn dc, string condition)
        {
            throw new NotImplementedException();
        }
        public string CheckUpdate(string bizEntityID, string keyValue, int updateVersion)
        {
            throw new NotImplementedException();
        }
        public string CheckUpdate(string bizEntityID, string keyValue, int updateVersion, bool InBizflow)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public string CheckBizRule(string bizDataID, IList<DataColumn> list, EditModes editMode, string keyValue)
        {
            throw new NotImplementedException();
        }
        public string CheckBizRule(string bizDataID, IList<DataColumn> list, List<List<DataColumn>> listGrid)
        {
            throw new NotImplementedException();
        }
        public int GetRowUpdateVersion(string dataEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public string InsertMultiTable(string bizEntityID, IList<DataColumn> list, List<List<List<DataColumn>>> listMultiTable, string parentValue, ArrayList arrayList, ArrayList paraList, out List<List<DataRow>> subKeys)
        {
            subKeys = default;
            throw new NotImplementedException();
        }
        public string InsertMultiTable(string bizEntityID, IList<DataColumn> list, List<List<List<DataColumn>>> listMultiTable, string parentValue, ArrayList arrayList, ArrayList paraList)
        {
            throw new NotImplementedException();
        }
        public bool UpdateMultiTable(string bizEntityID, IList<DataColumn> list, string keyValue, List<List<List<DataColumn>>> listMultiTable, IList<DataRow> listDeleted, ArrayList arrayList, ArrayList paraList)
        {
            throw new NotImplementedException();
        }
        public bool UpdateMultiTable(string bizEntityID, IList<DataColumn> list, string keyValue, List<List<List<DataColumn>>> listMultiTable, IList<DataRow> listDeleted, ArrayList arrayList, ArrayList paraList, out List<List<DataRow>> subKeys)
        {
            subKeys = default;
            throw new NotImplementedException();
        }
        public bool RecordHasApproved(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public string ApproveRecord(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public bool CancelApproveRecord(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public string GetCreator(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public string GetApproveBy(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public string OutputAttachFile(string id, string path)
        {
            throw new NotImplementedException();
        }
        public bool InsertAttach(string bizEntityID, string keyValue, string attachName, string fileName, string fullName, AttachType attachType, bool locked, string accessPath)
        {
            throw new NotImplementedException();
        }
        public bool UpdateAttach(string id, string attachName, bool locked, string fileName)
        {
            throw new NotImplementedException();
        }
        public bool UpdateAttach(string id, string attachName, bool locked, string fileName, string CreateBy, string CreateON)
        {
            throw new NotImplementedException();
        }
        public bool DeleteAttach(string id)
        {
            throw new NotImplementedException();
        }
        public bool DeleteAttach(string dataEntityCode, string id, string dcid)
        {
            throw new NotImplementedException();
        }
        public string GetAttach(string dataEntityCode, string id, string dcid)
        {
            throw new NotImplementedException();
        }
        public DataTable GetAllAttach(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataTable GetAttachStatus(string bizEntityID, string keyValues)
        {
            throw new NotImplementedException();
        }
        public string GetAttachName(string id)
        {
            throw new NotImplementedException();
        }
        public DataTable GetAttach(string id)
        {
            throw new NotImplementedException();
        }
        public bool InsertAttach(string bizEntityID, string keyValue, string DataColumnID, string fileName, string CreateBy, string AccessPath)
        {
            throw new NotImplementedException();
        }
        public DataTable GetAllColAttach(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetSubDataForDisplay(string bizEntityID, BizData bd, string keyValue)
        {
            throw new NotImplementedException();
        }
        public BizData GetBizDataFromDataEntity(string dataEntityID)
        {
            throw new NotImplementedException();
        }
        public BizData GetBizDataFromDataEntity(DataColumn dc)
        {
            throw new NotImplementedException();
        }
        public bool XMLToSQL(string fileName, BizData bd)
        {
            throw new NotImplementedException();
        }
        public bool XMLRecordExist(string fileName, BizData bd)
        {
            throw new NotImplementedException();
        }
        public DataSet GetSubDataForDisplay(string bizEntityID, BizData bd, string keyValue, string condition)
        {
            throw new NotImplementedException();
        }
        public DataSet Query(string sql)
        {
            return SqlCommon.Query(sql);
        }
        public bool Execute(ArrayList array)
        {
            throw new NotImplementedException();
        }
        public bool Execute(ArrayList array, ArrayList para)
        {
            throw new NotImplementedException();
        }
        public bool Execute(ArrayList array, ArrayList para, string connect)
        {
            throw new NotImplementedException();
        }
        public bool Execute(string sql)
        {
            SqlCommon.Execute(sql);
            return true;
        }
        public string ExecuteWithException(string sql)
        {
            throw new NotImplementedException();
        }
        public DataSet GetData(string bizEntityID, int pageSize, int currentPage, out int totalRecord)
        {
            totalRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetDataByCondition(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord)
        {
            totalRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetDataByCondition(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetDataForListDrill(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataTable GetRowSource(DataColumn dc, string condition, int pageSize, int currentPage, out int totalRecord)
        {
            totalRecord = default;
            throw new NotImplementedException();
        }
        public string GetCondition(string bizEntityID, IList<DataColumn> dataColumns)
        {
            throw new NotImplementedException();
        }
        public string ChangeCreateBy(string bizEntityID, IList<string> keys, string userName)
        {
            throw new NotImplementedException();
        }
        public string ChangeCreateBy(string bizEntityID, string userName)
        {
            throw new NotImplementedException();
        }
        public string GetWHERE(BizData bd, string find)
        {
            throw new NotImplementedException();
        }
        public DataSet GetFieldRecord(string dcID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetRecordCountByCondition(string bizEntityID, string condition)
        {
            throw new NotImplementedException();
        }
        public bool AddFocus(string bizEntityID, List<string> keyValues)
        {
            throw new NotImplementedException();
        }
        public bool CancelFocus(string bizEntityID, List<string> keyValues)
        {
            throw new NotImplementedException();
        }
        public int GetFocusUserQty(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetMyFocus(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetUpdateMark(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public DataSet GetUpdateMark(string bizEntityID, string keyValue, string keyWords)
        {
            throw new NotImplementedException();
        }
        public bool BizEntityCopy(string fromBEID, string fromRowID, string toBEID, string toRowID, List<string> excludeCols)
        {
            throw new NotImplementedException();
        }
        public DataSet GetApprover(string bizEntityID, string keyValues)
        {
            throw new NotImplementedException();
        }
        public void UpdateFullName(string bizEntityID, string id)
        {
            throw new NotImplementedException();
        }
        public void ClearDocRule()
        {
            throw new NotImplementedException();
        }
        public DataSet GetDataByConditionIgnoreFilter(string bizEntityID, string condition, string orderby)
        {
            throw new NotImplementedException();
        }
        public bool ColumnHasRight(string bizColumnID, string dataColumnID)
        {
            throw new NotImplementedException();
        }
        public bool CheckExpression(string condition)
        {
            throw new NotImplementedException();
        }
    }
}

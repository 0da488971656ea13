/*
 * Wraps a business-instance implementation obtained from BusinessFactory and forwards almost every
 * query, insert, update, delete, attachment, approval and code-generation call to it unchanged, so
 * this class adds its own behaviour in only a few places. Those places are the page-group
 * collectors, which reduce a column list to its distinct layout groups in first-seen order; the
 * approval and update validators, which read switches from the context's system parameters and
 * compare a recorded user with Context.UserName; and the thumbnail path, which finds the first
 * non-empty image column of a record and fits it into a 160 by 120 canvas. The context is held
 * twice, in this class and inside the wrapped instance, and SetContext is the only member here
 * that updates both, so it should run before the validators, which read the local copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;
using System.Drawing;
using System.IO;
using ZXing;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataRow = Pelleren.DataAccess.DataRow;

namespace Pelleren.Business
{
    /// <summary>
    /// BizInstance 的摘要说明。
    /// </summary>
	public class BizInstance
	{
		/// <summary>
		/// Created once per BizInstance; every forwarding method below uses this same instance,
		/// which gets its context from this class only through SetContext.
		/// </summary>
		IBizInstance bi = BusinessFactory.CreateBizInstance();
		/// <summary>
		/// Local context read only by ApproveValid, CancelApproveValid and UpdateValid for SysPara
		/// and UserName; until SetContext runs it is a freshly constructed CurrentContext rather
		/// than the caller's.
		/// </summary>
		Pelleren.DataAccess.CurrentContext Context = new Pelleren.DataAccess.CurrentContext();
		public void SetContext(CurrentContext Context)
		{
			// The same context object goes to this class and to bi, so the validators here check
			// the parameters and user of the context the forwarded calls were given; updating only
			// one side would let them disagree.
			this.Context = Context;
			bi.SetContext(Context);
		}
		public DataSet GetData(string bizEntityID)
		{
			// Returns whatever DataSet bi builds for the entity; the tree, root, child, web and
			// group variants below only choose a different bi call and add no filtering or shaping
			// here.
			return bi.GetData(bizEntityID);
		}
		public DataSet GetDataForTree(string bizEntityID, string valueField, string displayField)
		{
			return bi.GetDataForTree(bizEntityID, valueField, displayField);
		}

		public DataSet GetDataForRoot(string bizEntityID, string condition)
		{
			return bi.GetDataForRoot(bizEntityID, condition);
		}
		public DataSet GetDataForChild(string bizEntityID, string parentValue)
		{
			return bi.GetDataForChild(bizEntityID, parentValue);
		}
		public DataSet GetDataForRootWeb(string bizEntityID)
		{
			return bi.GetDataForRootWeb(bizEntityID);
		}
		public DataSet GetDataForChildWeb(string bizEntityID, string parentValue)
		{
			return bi.GetDataForChildWeb(bizEntityID, parentValue);
		}
		public DataSet GetDataForGroup(string bizEntityID, string condition, List<DataColumn> columns)
		{
			// The columns list is passed as the same object, so any change bi makes to it is
			// visible to the caller.
			return bi.GetDataForGroup(bizEntityID, condition, columns);
		}
		/// <summary>
		/// 获得单条根节点的信息（用于通用树）
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="keyValue"></param> 
		public string GetSubDataInfo(string bizEntityID, string keyValue)
		{
			return bi.GetSubDataInfo(bizEntityID, keyValue);
		}
		public Dictionary<string, string> GetSubDataInfos(string bizEntityID, string keyValue)
		{
			// Dictionary counterpart of GetSubDataInfo for the same entity and key, taken straight
			// from bi.
			return bi.GetSubDataInfos(bizEntityID, keyValue);
		}
		/// <summary>
		/// 获得某个实体的字段名称对应的编码,形如 SQ.Name in ('SQ.Desc','SQ.Code')
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="condition"></param> 
		public string GetColumnCodesByNames(string bizEntityID, string condition)
		{
			return bi.GetColumnCodesByNames(bizEntityID, condition);
		}

		public DataSet GetDataByCondition(string bizEntityID, string condition, string orderby)
		{
			// condition and orderby reach bi exactly as the caller wrote them; this class neither
			// checks nor escapes them.
			return bi.GetDataByCondition(bizEntityID, condition, orderby);
		}
		public DataSet GetDataByCondition(string bizEntityID, string condition, string orderby, List<string> columnNames)
		{
			// Adds a list of column names to the same entity, condition and order arguments.
			return bi.GetDataByCondition(bizEntityID, condition, orderby, columnNames);
		}
		public DataSet GetDataByCondition(string Select, string From, string condition, string orderby)
		{
			// Takes the select list and from clause directly instead of a business entity ID, so
			// no entity metadata is involved at this level.
			return bi.GetDataByCondition(Select, From, condition, orderby);
		}
		/// <summary>
		/// 获得单条数据多表连接的情况下，从表的行
		/// </summary>
		/// <param name="bizEntityID"></param> 
		/// <param name="condition"></param> 
		/// <returns></returns> 
		public string GetTableConnection(string bizEntityID, string condition)
		{
			return bi.GetTableConnection(bizEntityID, condition);
		}
		public string MakeSelectSQL(BizData bd)
		{
			// Returns the select statement text bi builds for the given BizData.
			return bi.MakeSelectSQL(bd);
		}

		public DataSet GetData(string bizEntityID, string keyValue)
		{
			// Single-record read by business entity and key value.
			return bi.GetData(bizEntityID, keyValue);
		}
		public DataSet GetDataAllColumn(BizData bizData, string keyValue)
		{
			// Takes the BizData object itself rather than an ID.
			return bi.GetDataAllColumn(bizData, keyValue);
		}
		public DataSet GetSubDataAllColumn(string bizEntityID, BizData bd, string keyValue)
		{
			// Detail-table counterpart of GetDataAllColumn, scoped by the business entity, the
			// detail BizData and the key value.
			return bi.GetSubDataAllColumn(bizEntityID, bd, keyValue);
		}
		public DataSet GetDataForPrint(string bizEntityID, string keyValue)
		{
			// GetDataForPrint and GetDatasForPrint are separate bi calls for the same arguments.
			return bi.GetDataForPrint(bizEntityID, keyValue);
		}
		public DataSet GetDatasForPrint(string bizEntityID, string keyValue)
		{
			return bi.GetDatasForPrint(bizEntityID, keyValue);
		}
		public DataSet GetDataForExport(string bizDataID, string keyValue)
		{
			// Keyed by a BizData ID, unlike the print calls above, which take a business entity
			// ID.
			return bi.GetDataForExport(bizDataID, keyValue);
		}
		public object GetData(string bizEntityID, string keyValue, string columnCode)
		{
			// Returns a raw object, which may be DBNull.Value or a byte array; GetThumbnailImage
			// relies on this overload to read image columns.
			return bi.GetData(bizEntityID, keyValue, columnCode);
		}
		/// <summary>
		/// 获得卡片内所有分级字段
		/// </summary> 
		public IList<BizColumn> GetPrimaryDataColumnInCard(string bizEntityID)
		{
			return bi.GetPrimaryDataColumnInCard(bizEntityID);
		}
		/// <summary>
		/// 获得列表内所有分级字段
		/// </summary> 
		public IList<BizColumn> GetPrimaryDataColumnInList(string bizEntityID)
		{
			return bi.GetPrimaryDataColumnInList(bizEntityID);
		}

		/// <summary>
		/// 获得卡片内所有字段信息
		/// </summary> 
		public IList<BizColumn> GetDataColumnInCardForUIDesign(string bizDataID)
		{
			return bi.GetDataColumnInCardForUIDesign(bizDataID);
		}
		/// <summary>
		/// 获得卡片内布局信息
		/// </summary> 
		public List<string> GetPageGroupForUIDesign(string bizDataID)
		{
			// Collects the distinct PageGroup values in first-seen order and folds null and empty
			// groups into one "" entry; for columns grouped "A", null, "B", "A", "" the result is
			// "A", "", "B".
			List<string> pageGroups = new List<string>();
			// Reads the UI-design column list, whereas GetPageGroupSub reads GetDataColumnInCard.
			IList<BizColumn> bizColumns = bi.GetDataColumnInCardForUIDesign(bizDataID);
			foreach (BizColumn bizColumn in bizColumns)
			{
				if (!String.IsNullOrEmpty(bizColumn.PageGroup))
				{
					// List.Contains uses ordinal, case-sensitive equality, so "Main" and "main"
					// become two separate groups.
					if (!pageGroups.Contains(bizColumn.PageGroup))
						pageGroups.Add(bizColumn.PageGroup);
				}
				else
				{
					// Null and empty PageGroup share a single "" slot, placed where the first
					// ungrouped column appears.
					if (!pageGroups.Contains(""))
						pageGroups.Add("");
				}
			}
			return pageGroups;
		}
		/// <summary>
		/// 获得卡片内布局信息
		/// </summary> 
		public List<string> GetPageGroup(string bizEntityID, IList<BizColumn> bizColumns)
		{
			// Same grouping as GetPageGroupForUIDesign but over the columns the caller supplies,
			// so no lookup happens here; an empty list yields an empty result.
			List<string> pageGroups = new List<string>();
			foreach (BizColumn bizColumn in bizColumns)
			{
				if (!String.IsNullOrEmpty(bizColumn.PageGroup))
				{
					if (!pageGroups.Contains(bizColumn.PageGroup))
						pageGroups.Add(bizColumn.PageGroup);
				}
				else
				{
					if (!pageGroups.Contains(""))
						pageGroups.Add("");
				}
			}
			return pageGroups;
		}
		/// <summary>
		/// 获得明细表布局信息
		/// </summary> 
		public List<string> GetPageGroupSub(string bizDataID)
		{
			List<string> pageGroups = new List<string>();
			// Same grouping, applied to the card columns of the detail BizData ID.
			IList<BizColumn> bizColumns = GetDataColumnInCard(bizDataID);
			foreach (BizColumn bizColumn in bizColumns)
			{
				if (!String.IsNullOrEmpty(bizColumn.PageGroup))
				{
					if (!pageGroups.Contains(bizColumn.PageGroup))
						pageGroups.Add(bizColumn.PageGroup);
				}
				else
				{
					if (!pageGroups.Contains(""))
						pageGroups.Add("");
				}
			}
			return pageGroups;
		}
		/// <summary>
		/// 获得Root级（对应实体）的非系统列表
		/// </summary>
		public IList<DataColumn> GetPrimaryNonSysColumn(string bizEntityID)
		{
			// Root-level non-system columns for the business entity.
			return bi.GetPrimaryNonSysColumn(bizEntityID);
		}
		/// <summary>
		/// 获得与业务实体关联的数据实体上的列的集合（卡片上的显示列）
		/// </summary>
		/// <returns></returns>
		public IList<BizColumn> GetDataColumnInCard(string bizDataID)
		{
			// Card columns for a BizData ID; GetPageGroupSub groups its result.
			return bi.GetDataColumnInCard(bizDataID);
		}
		/// <summary>
		/// 获得与业务实体关联的数据实体上的列的集合（列表上的显示列）
		/// </summary>
		/// <returns></returns>
		public IList<BizColumn> GetDataColumnInList(string bizDataID)
		{
			// List columns for a BizData ID.
			return bi.GetDataColumnInList(bizDataID);
		}
		/// <summary>
		/// 获得参考的记录
		/// </summary> 
		public DataTable GetRowSourceForRoot(DataColumn dc, string parentValue)
		{
			// Reference rows for a column, under the given parent value.
			return bi.GetRowSourceForRoot(dc, parentValue);
		}
		/// <summary>
		/// 查找parentValue下是否有子节点（用于通用树）
		/// </summary>
		/// <param name="entityCode"></param>
		/// <param name="parentValue"></param>
		/// <returns></returns>
		public bool TreeHasChild(string entityCode, string parentValue)
		{
			// Used by the generic tree to know whether a node can expand under parentValue.
			return bi.TreeHasChild(entityCode, parentValue);
		}
		/// <param name="bizEntityID"></param>
		/// <param name="bd">明细表</param>
		/// <param name="keyValue"></param>
		public DataSet GetSubData(string bizEntityID, BizData bd, string keyValue)
		{
			// Detail rows for the key value, with the detail table passed as a BizData object.
			return bi.GetSubData(bizEntityID, bd, keyValue);
		}
		public DataSet GetSubData(string bizEntityID, string bizDataID, string keyValue)
		{
			// Same as the overload above, but the detail table is named by its ID.
			return bi.GetSubData(bizEntityID, bizDataID, keyValue);
		}
		public DataSet GetSubDataForExport(string bizEntityID, string bizDataID, string keyValue)
		{
			// Export form of the detail rows; the next overload adds ordering, a condition and a
			// column-name list.
			return bi.GetSubDataForExport(bizEntityID, bizDataID, keyValue);
		}
		public DataSet GetSubDataForExport(string bizEntityID, string bizDataID, string orderby, string condition, List<string> columnNames)
		{
			return bi.GetSubDataForExport(bizEntityID, bizDataID, orderby, condition, columnNames);
		}
		public DataSet GetSubDataForWeb(string bizEntityID, BizData bd, string keyValue, string condition)
		{
			// Web variant that adds a condition to the detail lookup.
			return bi.GetSubDataForWeb(bizEntityID, bd, keyValue, condition);
		}
		public string NewID(string bizDataID, string columnCode, IncreaseRules increaseRule, IList<DataColumn> list)
		{
			// Forwards to bi.NewDocCode with the same arguments as NewDocCode below, so calling
			// either name has the same effect.
			return bi.NewDocCode(bizDataID, columnCode, increaseRule, list);
		}
		public string NewDocCode(string bizDataID, string columnCode, IncreaseRules increaseRule, IList<DataColumn> list)
		{
			return bi.NewDocCode(bizDataID, columnCode, increaseRule, list);
		}
		public string GetDocCode(string bizDataID, string columnCode, IncreaseRules increaseRule, IList<DataColumn> list)
		{
			// GetDocCode is a separate bi call from NewDocCode and takes the same arguments.
			return bi.GetDocCode(bizDataID, columnCode, increaseRule, list);
		}
		public string NewDocCode(string tableName, string columnCode, string preFix, int serialLength)
		{
			// Takes the table name, prefix and serial length directly instead of a BizData ID and
			// increase rule.
			return bi.NewDocCode(tableName, columnCode, preFix, serialLength);
		}

		public string NewID(string dataEntityID)
		{
			// NewID takes a data entity ID, NewIDByCode its code, and NextID derives another ID
			// from an existing one inside bi.
			return bi.NewID(dataEntityID);
		}
		public string NewIDByCode(string dataEntityCode)
		{
			return bi.NewIDByCode(dataEntityCode);
		}
		public string NextID(string id)
		{
			return bi.NextID(id);
		}


		public BizData GetPrimaryDataEntity(string bizEntityID)
		{
			// Creates a fresh BizDataManager on every call and reads all BizData registered for
			// the business entity.
			BizDataManager bizDataManager = new BizDataManager();
			IList<BizData> listDataEntity = bizDataManager.GetAll(bizEntityID);
			// A lone BizData is returned as the primary one whatever its IsPrimary flag says.
			if (listDataEntity.Count == 1)
				return listDataEntity[0];
			else
			{
				// With several entries, the first one flagged IsPrimary in list order wins; zero
				// entries, or several with none flagged, fall through to null.
				for (int i = 0; i < listDataEntity.Count; i++)
				{
					if (listDataEntity[i].IsPrimary)
						return listDataEntity[i];
				}
				return null;
			}
		}
		/// <summary>
		/// 检查某个列的某个值是否已经在业务实体上存在。
		/// 菜办的编码是否重复
		/// </summary>
		/// <param name="bizDataID"></param>
		/// <param name="columnCode"></param>
		/// <param name="columnValue"></param>
		/// <returns></returns>
		public bool RecordHasExist(string bizDataID, string columnCode, string columnValue)
		{
			// Checks whether columnValue already exists in that column of the BizData, for example
			// a duplicate code.
			return bi.RecordHasExist(bizDataID, columnCode, columnValue);
		}

		public object GetColumnValue(string dataentityID, string columnID, string keyColumnID, string keyValue)
		{
			// Same lookup as the overload below without its extra condition.
			return bi.GetColumnValue(dataentityID, columnID, keyColumnID, keyValue);
		}
		/// <summary>
		/// 获得某个列的值。
		/// </summary>
		/// <param name="dataEntityID"></param>
		/// <param name="columnID"></param>
		/// <param name="keyColumnID">rowID或者CurrentActiveCode用于搜索的字段的ID</param>
		/// <param name="keyValue"></param>
		/// <returns></returns>
		public object GetColumnValue(string dataEntityID, string columnID, string keyColumnID, string keyValue, string condition)
		{
			// Adds a condition string to the column-value lookup.
			return bi.GetColumnValue(dataEntityID, columnID, keyColumnID, keyValue, condition);
		}
		/// <summary>
		/// 获得某个列的值。
		/// </summary>
		/// <param name="dataEntityCode"></param>
		/// <param name="columnCode"></param>
		/// <param name="keyColumnCode"></param>
		/// <param name="keyValue"></param>
		/// <returns></returns>
		public object GetColumnValueByCode(string dataEntityCode, string columnCode, string keyColumnCode, string keyValue)
		{
			// Code-based twin of GetColumnValue: entity, column and key column are named by code
			// instead of ID.
			return bi.GetColumnValueByCode(dataEntityCode, columnCode, keyColumnCode, keyValue);
		}
		/// <summary>
		/// 获得某个列的值。
		/// </summary>
		/// <param name="dataEntityID"></param>
		/// <param name="keyColumnID"></param>
		/// <param name="keyValue"></param>
		/// <returns></returns>
		public object GetIDValue(string dataEntityID, string keyColumnID, string keyValue)
		{
			// Two bi calls: the entity's ID column is resolved first, then its value is read from
			// the row that keyColumnID and keyValue select, so this turns another key into a row
			// ID; GetIDColumn has to find a column for its ID to be read.
			return bi.GetColumnValue(dataEntityID, bi.GetIDColumn(dataEntityID).ID, keyColumnID, keyValue);
		}

		/// <summary>
		/// 插入一条业务数据。
		/// </summary>
		/// <param name="dataEntityID"></param>
		/// <param name="list"></param>
		/// <param name="parentValue"></param>
		/// <param name="arrayList"></param>
		/// <param name="paraList"></param>
		/// <returns></returns>
		public string Insert(string dataEntityID, IList<DataColumn> list, string parentValue, ArrayList arrayList, ArrayList paraList)
		{
			// arrayList and paraList are handed to bi as the same ArrayList objects, so anything
			// bi adds to them is visible to the caller; the update, delete and multi-table calls
			// below pass them the same way.
			return bi.Insert(dataEntityID, list, parentValue, arrayList, paraList);
		}
		public string InsertForImport(string dataEntityID, IList<DataColumn> list, string parentValue, ArrayList arrayList, ArrayList paraList)
		{
			// Import counterpart of Insert, with the same arguments.
			return bi.InsertForImport(dataEntityID, list, parentValue, arrayList, paraList);
		}
		public bool Update(BizData bizData, IList<DataColumn> list, string keyValue, ArrayList arrayList, ArrayList paraList)
		{
			// Takes the BizData object and the key value of the row to change.
			return bi.Update(bizData, list, keyValue, arrayList, paraList);
		}

		public bool UpdateForBatch(BizData bizData, IList<DataColumn> list, string keyValue, ArrayList arrayList, ArrayList paraList)
		{
			// UpdateForBatch and UpdateForAdding are separate bi calls with the same arguments as
			// Update.
			return bi.UpdateForBatch(bizData, list, keyValue, arrayList, paraList);
		}
		public bool UpdateForAdding(BizData bizData, IList<DataColumn> list, string keyValue, ArrayList arrayList, ArrayList paraList)
		{
			return bi.UpdateForAdding(bizData, list, keyValue, arrayList, paraList);
		}
		public bool Delete(string dataEntityID, string keyValue, ArrayList arrayList, ArrayList paraList)
		{
			// Removes the row with this key value from the data entity.
			return bi.Delete(dataEntityID, keyValue, arrayList, paraList);
		}
		public void PasteNode(string bizEntityID, string fromID, string toID)
		{
			// PasteNode and CopyNode return nothing, so a failure can surface here only as an
			// exception from bi.
			bi.PasteNode(bizEntityID, fromID, toID);
		}
		public void CopyNode(string bizEntityID, string fromID, string toID)
		{
			bi.CopyNode(bizEntityID, fromID, toID);
		}
		public bool DeleteBatch(string dataEntityID, string keyValue, ArrayList arrayList, ArrayList paraList)
		{
			// Batch counterpart of Delete; keyValue is one string here too.
			return bi.DeleteBatch(dataEntityID, keyValue, arrayList, paraList);
		}
		/// <summary>
		/// 获得参考的记录
		/// </summary>
		/// <param name="dcid"></param>
		/// <param name="filter"></param>
		/// <param name="condition"></param>
		/// <returns></returns>
		public DataTable GetRowSource(string dcid, string filter, string condition)
		{
			// Reference rows for a column ID with a filter and a condition; later overloads take
			// the DataColumn itself.
			return bi.GetRowSource(dcid, filter, condition);
		}
		public DataTable GetRowSourceForMobi(DataColumn dc, string condition)
		{
			// Mobile variant taking the DataColumn object instead of its ID.
			return bi.GetRowSourceForMobi(dc, condition);
		}
		public string CheckUpdate(string bizEntityID, string keyValue, int updateVersion)
		{
			// Passes the caller's update version for the row to bi; the result is a string from
			// bi.
			return bi.CheckUpdate(bizEntityID, keyValue, updateVersion);
		}
		public string CheckUpdate(string bizEntityID, string keyValue, int updateVersion, bool InBizflow)
		{
			// Adds the InBizflow flag to the same check.
			return bi.CheckUpdate(bizEntityID, keyValue, updateVersion, InBizflow);
		}
		public string CheckDelete(string bizEntityID, string keyValue)
		{
			// Pre-delete check for the record; the result is a string from bi.
			return bi.CheckDelete(bizEntityID, keyValue);
		}
		public string CheckBizRule(string bizDataID, IList<DataColumn> list, EditModes editMode, string keyValue)
		{
			// Rule check for a single record in the given edit mode.
			return bi.CheckBizRule(bizDataID, list, editMode, keyValue);
		}
		/// <summary>
		///实体校验时，还要加车体改变时的触发动作（只在卡片上的车体增加时使用）
		/// </summary>
		/// <param name="bizDataID"></param>
		/// <param name="list"></param>
		/// <param name="listGrid"></param>
		/// <returns></returns>
		public string CheckBizRule(string bizDataID, IList<DataColumn> list, List<List<DataColumn>> listGrid)
		{
			// Overload that also passes the grid rows, as listGrid, to the rule check.
			return bi.CheckBizRule(bizDataID, list, listGrid);
		}
		public int GetRowUpdateVersion(string dataEntityID, string keyValue)
		{
			// Reads the row's current update version, an int.
			return bi.GetRowUpdateVersion(dataEntityID, keyValue);
		}
		public string InsertMultiTable(string bizEntityID, IList<DataColumn> list, List<List<List<DataColumn>>> listMultiTable, string parentValue, ArrayList arrayList, ArrayList paraList, out List<List<DataRow>> subKeys)
		{
			// The out overload also returns subKeys as bi fills them; the overload below forwards
			// the same inputs and has no way to hand them back.
			return bi.InsertMultiTable(bizEntityID, list, listMultiTable, parentValue, arrayList, paraList, out subKeys);
		}
		public string InsertMultiTable(string bizEntityID, IList<DataColumn> list, List<List<List<DataColumn>>> listMultiTable, string parentValue, ArrayList arrayList, ArrayList paraList)
		{
			return bi.InsertMultiTable(bizEntityID, list, listMultiTable, parentValue, arrayList, paraList);
		}
		public bool UpdateMultiTable(string bizEntityID, IList<DataColumn> list, string keyValue, List<List<List<DataColumn>>> listMultiTable, IList<DataRow> listDeleted, ArrayList arrayList, ArrayList paraList)
		{
			// listDeleted is forwarded together with the edited tables in one call; the next
			// overload additionally returns subKeys.
			return bi.UpdateMultiTable(bizEntityID, list, keyValue, listMultiTable, listDeleted, arrayList, paraList);
		}
		public bool UpdateMultiTable(string bizEntityID, IList<DataColumn> list, string keyValue, List<List<List<DataColumn>>> listMultiTable, IList<DataRow> listDeleted, ArrayList arrayList, ArrayList paraList, out List<List<DataRow>> subKeys)
		{
			return bi.UpdateMultiTable(bizEntityID, list, keyValue, listMultiTable, listDeleted, arrayList, paraList, out subKeys);
		}
		public bool RecordHasApproved(string bizEntityID, string keyValue)
		{
			// Approval state, approval and cancellation are all decided inside bi; ApproveValid
			// and CancelApproveValid are separate checks and these calls do not run them.
			return bi.RecordHasApproved(bizEntityID, keyValue);
		}
		public string ApproveRecord(string bizEntityID, string keyValue)
		{
			return bi.ApproveRecord(bizEntityID, keyValue);
		}
		public bool CancelApproveRecord(string bizEntityID, string keyValue)
		{
			return bi.CancelApproveRecord(bizEntityID, keyValue);
		}
		public string ApproveValid(string bizEntityID, string keyValue)
		{
			// Returns "" when the rule passes or is off and a fixed message otherwise; it is on
			// only when SysPara contains this key and its string form is exactly "是", so any other
			// value or a missing key disables it.
			string keyName = "ApproveMustNotEqualsCreator";
			if (Context.SysPara.ContainsKey(keyName))
			{
				if (Context.SysPara[keyName].ToString() == "是")
				{
					// The creator is fetched only when the rule is on; the == comparison is
					// ordinal and case-sensitive, so a creator "Admin" and user "admin" count as
					// different people and pass.
					string creator = bi.GetCreator(bizEntityID, keyValue);
					if (creator == Context.UserName)
						return "系统参数规则:审核人与制单人不能相同";
				}
			}
			else
				return "";
			return "";
		}
		public string CancelApproveValid(string bizEntityID, string keyValue)
		{
			// Mirror of ApproveValid, but the current user must be the approver: the message is
			// returned when the two differ.
			string keyName = "CancelMustEqualsApprover";
			if (Context.SysPara.ContainsKey(keyName))
			{
				if (Context.SysPara[keyName].ToString() == "是")
				{
					// A null approver compared with a non-null user name counts as different, so a
					// record with no recorded approver fails this check while the rule is on.
					string approver = bi.GetApproveBy(bizEntityID, keyValue);
					if (approver != Context.UserName)
						return "系统参数规则:审核人与弃审人必须相同";
				}
			}
			else
				return "";
			return "";
		}
		public string UpdateValid(string bizEntityID, string keyValue)
		{
			// Same switch pattern for edits: with the flag set to "是", only the creator may modify
			// the record.
			string keyName = "UpdateMustEqualsCreator";
			if (Context.SysPara.ContainsKey(keyName))
			{
				if (Context.SysPara[keyName].ToString() == "是")
				{
					// An unequal or differently cased creator name returns the message; a missing
					// key or any other flag value returns "".
					string creator = bi.GetCreator(bizEntityID, keyValue);
					if (creator != Context.UserName)
						return "系统参数规则:修改人与制单人必须相同";
				}
			}
			else
				return "";
			return "";
		}
		public string GetCreator(string bizEntityID, string keyValue)
		{
			// The same creator lookup UpdateValid and ApproveValid use, exposed directly.
			return bi.GetCreator(bizEntityID, keyValue);
		}
		public string OutputAttachFile(string id, string path)
		{
			// Hands the attachment ID and a path to bi; the string result comes from bi.
			return bi.OutputAttachFile(id, path);
		}
		public bool InsertAttach(string bizEntityID, string keyValue, string attachName, string fileName, string fullName, AttachType attachType, bool locked, string accessPath)
		{
			// Record-level attachment insert, carrying type, lock flag and access path.
			return bi.InsertAttach(bizEntityID, keyValue, attachName, fileName, fullName, attachType, locked, accessPath);
		}
		public bool UpdateAttach(string id, string attachName, bool locked, string fileName)
		{
			return bi.UpdateAttach(id, attachName, locked, fileName);
		}
		public bool UpdateAttach(string id, string attachName, bool locked, string fileName, string CreateBy, string CreateON)
		{
			// Overload that also overwrites the CreateBy and CreateON values, both passed as
			// strings.
			return bi.UpdateAttach(id, attachName, locked, fileName, CreateBy, CreateON);
		}
		public bool DeleteAttach(string id)
		{
			// Deletes by attachment ID only; the next overload names the entity code and column as
			// well.
			return bi.DeleteAttach(id);
		}

		public bool DeleteAttach(string dataEntityCode, string id, string dcid)
		{
			return bi.DeleteAttach(dataEntityCode, id, dcid);
		}
		public string GetAttach(string dataEntityCode, string id, string dcid)
		{
			// Column-level lookup keyed like the DeleteAttach overload above.
			return bi.GetAttach(dataEntityCode, id, dcid);
		}
		public DataTable GetAllAttach(string bizEntityID, string keyValue)
		{
			// GetAttachStatus takes keyValues as a single string, unlike the list-based focus
			// calls.
			return bi.GetAllAttach(bizEntityID, keyValue);
		}
		public DataTable GetAttachStatus(string bizEntityID, string keyValues)
		{
			return bi.GetAttachStatus(bizEntityID, keyValues);
		}
		public string GetAttachName(string id)
		{
			// Looks up an attachment's name by its ID.
			return bi.GetAttachName(id);
		}
		public DataTable GetAttach(string id)
		{
			// Attachment row by ID, returned as a DataTable.
			return bi.GetAttach(id);
		}
		/// <summary>
		/// 添加列附件
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="keyValue"></param>
		/// <param name="DataColumnID"></param>
		/// <param name="fileName"></param>
		/// <param name="CreateBy"></param>
		/// <param name="AccessPath"></param>
		/// <returns></returns>
		public bool InsertAttach(string bizEntityID, string keyValue, string DataColumnID, string fileName, string CreateBy, string AccessPath)
		{
			// Column-level attachment insert, distinct from the record-level InsertAttach above by
			// its DataColumnID argument.
			return bi.InsertAttach(bizEntityID, keyValue, DataColumnID, fileName, CreateBy, AccessPath);
		}
		/// <summary>
		///获得所有列附件
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="keyValue"></param>
		/// <returns></returns>
		public DataTable GetAllColAttach(string bizEntityID, string keyValue)
		{
			// Returns the column attachments for one record.
			return bi.GetAllColAttach(bizEntityID, keyValue);
		}

		/// <summary>
		/// 根据业务实体，BizData和值来获得展示用的数据对象
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="bd"></param>
		/// <param name="keyValue"></param>
		/// <returns></returns>
		public DataSet GetSubDataForDisplay(string bizEntityID, BizData bd, string keyValue)
		{
			// Display form of the detail rows; a later overload adds a condition.
			return bi.GetSubDataForDisplay(bizEntityID, bd, keyValue);
		}
		/// <summary>
		///用DataEntityID获得BizData
		/// </summary>
		/// <param name="dataEntityID"></param>
		/// <returns></returns>
		public BizData GetBizDataFromDataEntity(string dataEntityID)
		{
			// Resolves the BizData from a data entity ID; the overload below starts from a
			// DataColumn.
			return bi.GetBizDataFromDataEntity(dataEntityID);
		}
		public BizData GetBizDataFromDataEntity(DataColumn dc)
		{
			return bi.GetBizDataFromDataEntity(dc);
		}
		/// <summary>
		/// 获得数据实体的ID列
		/// </summary>
		public DataColumn GetIDColumn(string dataEntityID)
		{
			// GetIDValue relies on this lookup.
			return bi.GetIDColumn(dataEntityID);
		}

		/// <summary>
		/// 将XML文件插入数据库
		/// </summary>
		public bool XMLToSQL(string fileName, BizData bd)
		{
			// Reads the named XML file into the tables of the BizData.
			return bi.XMLToSQL(fileName, bd);
		}

		/// <summary>
		/// 判断Xml里的记录是否在数据库存在
		/// </summary>
		public bool XMLRecordExist(string fileName, BizData bd)
		{
			// Companion to XMLToSQL that only checks whether the file's records already exist.
			return bi.XMLRecordExist(fileName, bd);
		}
		public DataSet GetSubDataForDisplay(string bizEntityID, BizData bd, string keyValue, string condition)
		{
			return bi.GetSubDataForDisplay(bizEntityID, bd, keyValue, condition);
		}

		public DataSet Query(string sql)
		{
			// Runs the SQL text exactly as given.
			return bi.Query(sql);
		}
		public bool Execute(ArrayList array)
		{
			// Execute overloads pass statement and parameter lists, and optionally a connection,
			// through unchanged; the bool result is bi's.
			return bi.Execute(array);
		}
		public bool Execute(ArrayList array, ArrayList para)
		{
			return bi.Execute(array, para);
		}
		public bool Execute(ArrayList array, ArrayList para, string connect)
		{
			return bi.Execute(array, para, connect);
		}
		public bool Execute(string sql)
		{
			// Single-statement form; ExecuteWithException takes the same SQL but returns a string
			// instead of a bool.
			return bi.Execute(sql);
		}
		public string ExecuteWithException(string sql)
		{
			return bi.ExecuteWithException(sql);
		}
		//分页取数据
		public DataSet GetData(string bizEntityID, int pageSize, int currentPage, out int totalRecord)
		{
			// Paged read: pageSize and currentPage are not range-checked here, and totalRecord is
			// whatever bi sets.
			return bi.GetData(bizEntityID, pageSize, currentPage, out totalRecord);
		}
		public DataSet GetDataByCondition(string bizEntityID, string condition, string orderby, int pageSize,
			int currentPage, out int totalRecord)
		{
			// Paged form of GetDataByCondition; totalRecord is set by bi.
			return bi.GetDataByCondition(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord);
		}
		public DataSet GetDataByCondition(string bizEntityID, string condition, string orderby, int pageSize,
			int currentPage, out int totalRecord, out int realRecord)
		{
			// Also returns realRecord, set by bi alongside totalRecord.
			return bi.GetDataByCondition(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
		}
		//分页取数据
		public DataSet GetDataForListDrill(string bizEntityID, string condition, string orderby, int pageSize,
			int currentPage, out int totalRecord, out int realRecord)
		{
			// Drill-down list, paged the same way as GetDataByCondition.
			return bi.GetDataForListDrill(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
		}
		/// <summary>
		/// 获得参考的记录
		/// </summary>
		/// <param name="dc"></param>
		/// <param name="condition"></param>
		/// <returns></returns>
		public DataTable GetRowSource(DataColumn dc, string condition, int pageSize, int currentPage, out int totalRecord)
		{
			// Paged reference rows for a column; totalRecord is set by bi.
			return bi.GetRowSource(dc, condition, pageSize, currentPage, out totalRecord);
		}
		/// <summary>
		/// 生成查询条件
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="dataColumns"></param>
		/// <returns></returns>
		public string GetCondition(string bizEntityID, IList<DataColumn> dataColumns)
		{
			// Builds a condition string from the given columns.
			return bi.GetCondition(bizEntityID, dataColumns);
		}
		/// <summary>
		/// 修改记录的CreateBy字段
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="keys"></param>
		/// <param name="userName"></param>
		/// <returns></returns>
		public string ChangeCreateBy(string bizEntityID, IList<string> keys, string userName)
		{
			// Changes CreateBy to userName for the listed keys; the overload below passes only the
			// entity and user.
			return bi.ChangeCreateBy(bizEntityID, keys, userName);
		}
		/// <summary>
		/// 修改记录的CreateBy字段
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="userName"></param>
		/// <returns></returns>
		public string ChangeCreateBy(string bizEntityID, string userName)
		{
			return bi.ChangeCreateBy(bizEntityID, userName);
		}

		public string GetWHERE(BizData bd, string find)
		{
			// Builds a WHERE text from a BizData and a find string.
			return bi.GetWHERE(bd, find);
		}
		public DataSet GetFieldRecord(string dcID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
		{
			// Paged records for a single field ID, with both record counts set by bi.
			return bi.GetFieldRecord(dcID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
		}
		/// <summary>
		/// 获得某个业务实体记录条数。
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="condition"></param>
		/// <returns></returns>
		public DataSet GetRecordCountByCondition(string bizEntityID, string condition)
		{
			// The count comes back inside a DataSet, not as an int.
			return bi.GetRecordCountByCondition(bizEntityID, condition);
		}
		/// <summary>
		/// 加关注
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="keyValues"></param>
		/// <returns></returns>
		public bool AddFocus(string bizEntityID, List<string> keyValues)
		{
			// AddFocus and CancelFocus act on a list of keys in one call.
			return bi.AddFocus(bizEntityID, keyValues);
		}
		/// <summary>
		/// 取消关注
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="keyValues"></param>
		/// <returns></returns>
		public bool CancelFocus(string bizEntityID, List<string> keyValues)
		{
			return bi.CancelFocus(bizEntityID, keyValues);
		}
		/// <summary>
		/// 获得某行记录的关注数量
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="keyValue"></param>
		/// <returns></returns>
		public int GetFocusUserQty(string bizEntityID, string keyValue)
		{
			// Returns the focus count for one record as an int.
			return bi.GetFocusUserQty(bizEntityID, keyValue);
		}
		/// <summary>
		/// 获得我关注的记录（分页）
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="condition"></param>
		/// <param name="orderby"></param>
		/// <param name="pageSize"></param>
		/// <param name="currentPage"></param>
		/// <param name="totalRecord"></param>
		/// <param name="realRecord"></param>
		/// <returns></returns>
		public DataSet GetMyFocus(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
		{
			// Paged list of the records the current user focuses on.
			return bi.GetMyFocus(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
		}

		public DataSet GetUpdateMark(string bizEntityID, string keyValue)
		{
			// The second overload narrows the marks by keyWords.
			return bi.GetUpdateMark(bizEntityID, keyValue);
		}
		public DataSet GetUpdateMark(string bizEntityID, string keyValue, string keyWords)
		{
			return bi.GetUpdateMark(bizEntityID, keyValue, keyWords);
		}
		/// <summary>
		/// 拷贝业务实体数据
		/// </summary>
		/// <param name="fromBEID">源业务实体ID</param>
		/// <param name="fromRowID">源业务实体数据ID</param>
		/// <param name="toBEID">目标业务实体ID</param>
		/// <param name="toRowID">目标业务实体数据ID</param>
		/// <param name="excludeCols">执行时忽略的列名集合</param>
		/// <returns></returns>
		public bool BizEntityCopy(string fromBEID, string fromRowID, string toBEID, string toRowID, List<string> excludeCols)
		{
			// Column names in excludeCols are skipped during the copy from the source row to the
			// target row.
			return bi.BizEntityCopy(fromBEID, fromRowID, toBEID, toRowID, excludeCols);
		}
		/// <summary>
		/// 获得审批人
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="keyValues"></param>
		/// <returns></returns>
		public DataSet GetApprover(string bizEntityID, string keyValues)
		{
			// keyValues is one string holding the keys.
			return bi.GetApprover(bizEntityID, keyValues);
		}
		/// <summary>
		/// 更新 code.name 值，用于对小组和用户的处理，需要和树外层的 COMMON_PUBLIC.Code 同时处理
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="id"></param>
		public void UpdateFullName(string bizEntityID, string id)
		{
			// Forwards the entity and ID to bi and returns nothing.
			bi.UpdateFullName(bizEntityID, id);
		}
		/// <summary>
		/// 当document规则 Name 列有改变时，清理内存中的 docRule
		/// </summary>
		public void ClearDocRule()
		{
			// Clears the document-rule data held in memory, as its summary describes, so the next
			// code generation reads it again.
			bi.ClearDocRule();
		}
		/// <summary>
		/// 获得实体数据（忽略Filter）
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="condition"></param>
		/// <param name="orderby"></param>
		/// <returns></returns>
		public DataSet GetDataByConditionIgnoreFilter(string bizEntityID, string condition, string orderby)
		{
			// Same arguments as GetDataByCondition, but the entity's filter is not applied.
			return bi.GetDataByConditionIgnoreFilter(bizEntityID, condition, orderby);
		}
		/// <summary>
		/// 判断列是否有权限
		/// </summary>
		/// <param name="bizColumnID"></param>
		/// <param name="dataColumnID"></param>
		/// <returns></returns>
		public bool ColumnHasRight(string bizColumnID, string dataColumnID)
		{
			// Column right check by business column ID and data column ID.
			return bi.ColumnHasRight(bizColumnID, dataColumnID);
		}

		/// <summary>
		/// 取得缩略图
		/// </summary>
		/// <param name="bizEntityID"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		public Image GetThumbnailImage(string bizEntityID, string id)
		{
			// Requires GetPrimaryDataEntity to find a BizData for the entity, because its
			// DataEntityID is read straight away.
			BizData bd = GetPrimaryDataEntity(bizEntityID);
			DataColumnManager dataColumnManager = new DataColumnManager();
			// Scans every column of the primary data entity in the order DataColumnManager returns
			// them.
			IList<DataColumn> dataColumnList = dataColumnManager.GetAll(bd.DataEntityID);

			Image image = null;

			foreach (DataColumn dataColumn in dataColumnList)
			{
				// Only Image-typed columns are read, each with its own bi.GetData call, until one
				// yields bytes.
				if (dataColumn.DataType == DataTypes.Image)
				{
					object objValue = bi.GetData(bizEntityID, id, dataColumn.Code);

					// DBNull means the column is empty for this row; a value that is not a byte
					// array becomes null through the as cast and is skipped as well.
					if (!(objValue == System.DBNull.Value))
					{
						byte[] byteValue = objValue as byte[];
						if (byteValue != null && byteValue.Length > 0)
						{
							// GDI+ needs the stream for the life of an image made by FromStream;
							// the thumbnail is redrawn into a new bitmap, and the source image is
							// disposed inside GetImageWithSize.
							MemoryStream ms = new MemoryStream(byteValue);   //此行用于将图片字段的二进制内容读字进内存数据流中
							image = Image.FromStream(ms);
							// If scaling throws, GetImageWithSize returns null, and that null is
							// what this method then returns.
							image = GetImageWithSize(
								image, 160, 120);
							// Stops at the first usable image column, so any later image columns
							// are never read.
							break;
						}
					}
				}
			}

			// null when no image column holds data for this row.
			return image;
		}

		/// <summary>
		/// 缩放图片
		/// </summary>
		/// <param name="sourceImage"></param>
		/// <param name="targetWidth"></param>
		/// <param name="targetHeight"></param>
		/// <returns></returns>
		public static Image GetImageWithSize(Image sourceImage, int targetWidth, int targetHeight)
		{
			try
			{
				// The canvas is always targetWidth by targetHeight; Bitmap(int, int) is 32-bit
				// ARGB, so clearing to Transparent leaves see-through margins around the fitted
				// picture.
				Bitmap bitmap = new Bitmap(targetWidth, targetHeight);

				Graphics graphics = Graphics.FromImage(bitmap);
				graphics.Clear(Color.Transparent);

				//按比例缩放           
				int targetX, targetY, targetW, targetH;

				if ((sourceImage.Width > targetWidth) && (sourceImage.Height <= targetHeight))
				{
					// Only the width is too big: it is clamped and the height scaled by the same
					// ratio, e.g. 320x100 into 160x120 gives 160x50.
					targetW = targetWidth;
					targetH = targetW * sourceImage.Height / sourceImage.Width;
				}
				else if ((sourceImage.Width <= targetWidth) && (sourceImage.Height > targetHeight))
				{
					// Only the height is too big: e.g. 100x240 into 160x120 gives height 120 and
					// width 120*100/240 = 50.
					targetH = targetHeight;
					targetW = targetH * sourceImage.Width / sourceImage.Height;

				}
				else if ((sourceImage.Width <= targetWidth) && (sourceImage.Height <= targetHeight))
				{
					// Small images are never enlarged; 80x60 stays 80x60 and is only centred.
					targetW = sourceImage.Width;
					targetH = sourceImage.Height;
				}
				else
				{
					// Both sides too big: fit the width first, then the height if it still
					// overflows, e.g. 400x400 gives 160x160 then 120x120.
					targetW = targetWidth;
					targetH = targetW * sourceImage.Height / sourceImage.Width;

					if (targetH > targetHeight)
					{
						targetH = targetHeight;
						targetW = targetH * sourceImage.Width / sourceImage.Height;
					}
				}

				// Centres the picture with integer division, e.g. 160x50 on 160x120 gives x 0, y
				// 35 and 80x60 gives x 40, y 30.
				targetX = (targetWidth - targetW) / 2;
				targetY = (targetHeight - targetH) / 2;
				graphics.DrawImage(sourceImage, targetX, targetY, targetW, targetH);
				graphics.Dispose();
				// Disposes the caller's source image, so it must not be used after this call.
				sourceImage.Dispose();

				return bitmap;

			}
			catch
			{
				// Any exception, for example a non-positive target size that makes new Bitmap
				// throw, yields null instead of propagating.
				return null;
			}
		}
		/// <summary>
		///用条件方法检查条件，用于通用树的参照节点选择
		/// </summary>
		/// <param name="condition"></param>
		/// <returns></returns>
		public bool CheckExpression(string condition)
		{
			// Evaluates the condition for the generic tree's reference node selection and returns
			// bi's bool.
			return bi.CheckExpression(condition);
		}
	}
}

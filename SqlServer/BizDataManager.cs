/*
 * Maintains the business data bound to a business entity and enforces the rules for one primary
 * data entity and detail entities that can join to it. IDs come from SqlCommon.NewTreeID on the
 * entity ID. Deletion removes layout rows, then columns, then the business data. CheckAdd, which
 * CheckUpdate reuses, finds the primary through GetPrimaryEntity and asks DataColumnManager for a
 * join column between the primary and detail entities. The check methods return an empty string
 * when the change may go ahead.
 */
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 业务数据(Base_BizData): 业务实体绑定的数据实体, 一个主业务数据(IsPrimary)和若干明细;
    /// 明细数据实体以参照主数据实体的数据列(GetForMainSubJoin)关联主表记录. ID 为业务实体ID加3位序号.
    /// </summary>
    public class BizDataManager : IBizDataManager
    {
        private CurrentContext context;

        public void SetContext(CurrentContext Context)
        {
            context = Context;
        }

        public BizData Insert(BizData bizData)
        {
            // Overwrites bizData.ID and returns the same object.
            bizData.ID = SqlCommon.NewTreeID("Base_BizData", bizData.BizEntityID);
            SqlCommon.Insert("Base_BizData", bizData);
            return bizData;
        }

        public bool Update(BizData bizData)
        {
            return SqlCommon.Update("Base_BizData", bizData, "ID");
        }

        /// <summary>
        /// 删除业务数据及其业务列.
        /// </summary>
        public bool Delete(string id)
        {
            // Children go before parents, because layout rows refer to columns and columns refer
            // to this business data; the result reflects only the final delete.
            SqlCommon.Execute("DELETE FROM Base_BizColumnCustom WHERE BizColumnID IN (SELECT ID FROM Base_BizColumn WHERE BizDataID=@p0)", id);
            SqlCommon.Execute("DELETE FROM Base_BizColumn WHERE BizDataID=@p0", id);
            return SqlCommon.Execute("DELETE FROM Base_BizData WHERE ID=@p0", id) > 0;
        }

        public IList<BizData> GetAll(string bizEntityID)
        {
            return SqlCommon.GetList<BizData>("SELECT * FROM Base_BizData WHERE BizEntityID=@p0 ORDER BY OrderNo, ID", bizEntityID);
        }

        public BizData Get(string id)
        {
            return SqlCommon.GetOne<BizData>("SELECT * FROM Base_BizData WHERE ID=@p0", id);
        }

        public BizData Get(string bizEntityID, string dataEntityID)
        {
            return SqlCommon.GetOne<BizData>("SELECT * FROM Base_BizData WHERE BizEntityID=@p0 AND DataEntityID=@p1", bizEntityID, dataEntityID);
        }

        public BizData GetByName(string bizEntityID, string name)
        {
            return SqlCommon.GetOne<BizData>("SELECT * FROM Base_BizData WHERE BizEntityID=@p0 AND Name=@p1", bizEntityID, name);
        }

        /// <summary>
        /// 同一数据实体只能绑定一次, 只能有一个主业务数据, 明细数据实体须有参照主数据实体的列.
        /// </summary>
        public string CheckAdd(BizData bizData)
        {
            // A new record has no ID, and the empty string lets the duplicate check compare it
            // with every existing binding.
            string id = bizData.ID ?? "";
            if (SqlCommon.ExecuteScalar("SELECT ID FROM Base_BizData WHERE BizEntityID=@p0 AND DataEntityID=@p1 AND ID<>@p2",
                bizData.BizEntityID, bizData.DataEntityID, id) != null)
            {
                return "数据实体已在业务实体中";
            }
            BizData primary = GetPrimaryEntity(bizData.BizEntityID);
            // Fails only when a different record is already primary, so the primary itself can be
            // saved again.
            if (primary != null && primary.ID != id && bizData.IsPrimary) return "业务实体已有主业务数据";
            // The join check runs only when a primary exists, so a detail added before any primary
            // passes it.
            if (primary != null && !bizData.IsPrimary && new DataColumnManager().GetForMainSubJoin(primary.DataEntityID, bizData.DataEntityID) == null)
                return "明细数据实体没有参照主数据实体的列";
            return "";
        }

        public string CheckUpdate(BizData bizData)
        {
            return CheckAdd(bizData);
        }

        public string CheckDelete(string bizDataID)
        {
            BizData bd = Get(bizDataID);
            // A primary that still has other business data beside it is blocked; a detail or an
            // unknown ID passes.
            if (bd != null && bd.IsPrimary && GetAll(bd.BizEntityID).Count > 1) return "请先删除明细业务数据";
            return "";
        }

        /// <summary>
        /// 业务实体在列表中显示的列: 业务列及其数据列的名称、编码、类型, 数据实体的名称与编码.
        /// </summary>
        public DataSet ColumnInList(string bizEntityID)
        {
            // Uses only the base InList flag, not any user layout, and orders by business data
            // order, then column order.
            return SqlCommon.Query("SELECT b.*, c.Name, c.Code, c.DataType, e.Name AS DataEntityName, e.Code AS DataEntityCode FROM Base_BizColumn b " +
                "JOIN Base_DataColumn c ON c.ID=b.DataColumnID JOIN Base_BizData d ON d.ID=b.BizDataID JOIN Base_DataEntity e ON e.ID=d.DataEntityID " +
                "WHERE b.BizEntityID=@p0 AND b.InList=1 ORDER BY d.OrderNo, d.ID, b.OrderNo, b.ID", bizEntityID);
        }

        public BizData GetPrimaryEntity(string bizEntityID)
        {
            // Returns null when the entity has no primary yet.
            return SqlCommon.GetOne<BizData>("SELECT * FROM Base_BizData WHERE BizEntityID=@p0 AND IsPrimary=1", bizEntityID);
        }

        /// <summary>
        /// 业务数据的排序(OrderBy), 未设定时为 "".
        /// </summary>
        public string GetOrderBy(BizData bizData)
        {
            // Reads OrderBy from the stored row by ID, not from the passed object's values; null
            // becomes "".
            return (string)SqlCommon.ExecuteScalar("SELECT OrderBy FROM Base_BizData WHERE ID=@p0", bizData.ID) ?? "";
        }
    }
}

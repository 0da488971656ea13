/*
 * Generates a target document from a source document under a rule in Base_RefDoc that links two
 * business entities, and records each generation in Base_RefDocLog. ExecRefDocFrom loads the
 * source master row and copies its values into target columns by matching column Name. It does the
 * same for detail tables paired by position, inserts the result through BizInstance, then logs the
 * link. The lookup methods read rules and logs back through refDocLogSql, and Context is handed to
 * BizInstance for the insert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 参照单据: 按规则(来源业务实体 -> 目标业务实体)把来源单据生成目标单据, 并记下生成关系.
    /// </summary>
    public class RefDocManager : IRefDocManager
    {
        private CurrentContext Context = new CurrentContext();
        /// <summary>
        /// Joins each log entry to its rule, and callers append the condition after WHERE.
        /// </summary>
        private const string refDocLogSql = "SELECT r.ID, r.Name, r.FromBizEntityID, r.ToBizEntityID, l.FromID, l.ToID FROM Base_RefDocLog l " +
            "JOIN Base_RefDoc r ON r.ID=l.RefDocID WHERE ";

        public void SetContext(CurrentContext Context)
        {
            this.Context = Context;
        }

        public IList<RefDoc> GetRefDocFrom(string tobeid)
        {
            return SqlCommon.GetList<RefDoc>("SELECT * FROM Base_RefDoc WHERE ToBizEntityID=@p0 ORDER BY Name", tobeid);
        }

        public IList<RefDoc> GetRefDocTo(string frombeid)
        {
            return SqlCommon.GetList<RefDoc>("SELECT * FROM Base_RefDoc WHERE FromBizEntityID=@p0 ORDER BY Name", frombeid);
        }

        /// <summary>
        /// 由该来源单据生成的各单据(ToID 为生成的单据ID).
        /// </summary>
        public IList<RefDoc> GetRefDocTo(string frombeid, string id)
        {
            return SqlCommon.GetList<RefDoc>(refDocLogSql + "r.FromBizEntityID=@p0 AND l.FromID=@p1", frombeid, id);
        }

        /// <summary>
        /// 单据的来源单据与由它生成的单据.
        /// </summary>
        public RefDocQueryResult RefDocQuery(string beid, string id)
        {
            // RefDocFrom takes the logs where this document is the target, and RefDocTo the logs
            // where it is the source.
            return new RefDocQueryResult { RefDocFrom = SqlCommon.GetList<RefDoc>(refDocLogSql + "r.ToBizEntityID=@p0 AND l.ToID=@p1", beid, id),
                RefDocTo = GetRefDocTo(beid, id) };
        }

        /// <summary>
        /// 数据实体中 column 列为 value 的行.
        /// </summary>
        private static DataRowCollection GetRows(string dataEntityID, string column, string value)
        {
            // Table and column names go in brackets because they cannot be parameters; only the
            // value is bound.
            return SqlCommon.GetTable("SELECT * FROM [" + new DataEntityManager().Get(dataEntityID).Code + "] WHERE [" + column + "]=@p0", value).Rows;
        }

        /// <summary>
        /// 目标数据实体的非系统列, 取来源行中同名列的值.
        /// </summary>
        private static List<DataColumn> CopyColumns(string fromID, System.Data.DataRow row, string toID)
        {
            DataColumnManager dataColumnManager = new DataColumnManager();
            IList<DataColumn> toColumns = dataColumnManager.GetAll(toID);
            List<DataColumn> list = new List<DataColumn>();
            foreach (DataColumn fromColumn in dataColumnManager.GetAll(fromID))
            {
                // Matching is by Name, not Code, so source and target codes may differ. System
                // columns in the target are never filled.
                DataColumn toColumn = toColumns.FirstOrDefault(c => !c.SysColumn && c.Name == fromColumn.Name);
                // Null source values are skipped, so the target column is simply left out of the
                // list.
                if (toColumn == null || row[fromColumn.Code] == DBNull.Value)
                    continue;
                toColumn.Value = row[fromColumn.Code];
                list.Add(toColumn);
            }
            return list;
        }

        /// <summary>
        /// 按规则由来源单据生成目标单据: 主数据及各明细(按顺序对应)中同名列的值写入新记录, 并记下生成关系.
        /// 没有规则或来源单据时为 null.
        /// </summary>
        public RefDocData ExecRefDocFrom(string frombeid, string id, string tobeid)
        {
            RefDoc rule = SqlCommon.GetOne<RefDoc>("SELECT * FROM Base_RefDoc WHERE FromBizEntityID=@p0 AND ToBizEntityID=@p1", frombeid, tobeid);
            BizDataManager bizDataManager = new BizDataManager();
            BizData fromPrimary = bizDataManager.GetPrimaryEntity(frombeid), toPrimary = bizDataManager.GetPrimaryEntity(tobeid);
            DataRowCollection master = GetRows(fromPrimary.DataEntityID, "ID", id);
            // With no rule or no source row, nothing is written and null is returned.
            if (rule == null || master.Count == 0)
                return null;
            RefDocData data = new RefDocData { BizEntityID = tobeid, List = CopyColumns(fromPrimary.DataEntityID, master[0], toPrimary.DataEntityID),
                ListMultiTable = new List<List<List<DataColumn>>>() };
            List<BizData> fromDetails = bizDataManager.GetAll(frombeid).Where(b => !b.IsPrimary).ToList();
            foreach (BizData toDetail in bizDataManager.GetAll(tobeid).Where(b => !b.IsPrimary))
            {
                List<List<DataColumn>> rows = new List<List<DataColumn>>();
                // The n-th target detail takes the n-th non-primary source detail. With source
                // details A and B and target details X, Y and Z, X is filled from A, Y from B, and
                // Z gets an empty row list.
                BizData fromDetail = fromDetails.ElementAtOrDefault(data.ListMultiTable.Count);
                if (fromDetail != null)
                    foreach (System.Data.DataRow row in GetRows(fromDetail.DataEntityID,
                        new DataColumnManager().GetForMainSubJoin(fromPrimary.DataEntityID, fromDetail.DataEntityID).Code, id))
                        rows.Add(CopyColumns(fromDetail.DataEntityID, row, toDetail.DataEntityID));
                data.ListMultiTable.Add(rows);
            }
            BizInstance bizInstance = new BizInstance();
            bizInstance.SetContext(Context);
            data.ID = bizInstance.InsertMultiTable(tobeid, data.List, data.ListMultiTable, null, new ArrayList(), new ArrayList());
            // The new ID returned by the insert is logged against the rule and the source ID, so
            // RefDocQuery can later find the link from either side.
            SqlCommon.Execute("INSERT INTO Base_RefDocLog (RefDocID, FromID, ToID) VALUES (@p0, @p1, @p2)", rule.ID, id, data.ID);
            return data;
        }
    }
}

/*
 * Keeps column definitions in Base_DataColumn and makes the same change to the physical table when
 * the entity's EntityClass is BusinessEntity: a column is added, renamed, retyped or dropped. All
 * reads go through GetList and GetOne, which join the referenced entity and columns onto each row.
 * The Check methods return an empty string when an edit may go ahead and a message otherwise.
 * Usage checks look for the text [entity name].[column name] in formulas and reference filters,
 * and for the column name in Column-type code rules. While any such use exists, a column cannot be
 * renamed or deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 数据列: Base_DataColumn 的行(ID 为数据实体ID加3位序号), 也是数据表的物理列(ALTER TABLE 随之增删改).
    /// 公式与参照过滤条件以 [数据实体名称].[数据列名称] 引用数据列.
    /// </summary>
    public class DataColumnManager : IDataColumnManager
    {
        /// <summary>
        /// The Rs fields come from LEFT JOINs, so a column without a reference is still returned,
        /// with those fields null.
        /// </summary>
        private const string selectDataColumn = "SELECT c.*, e.Code AS RsEntityCode, e.Name AS RsEntityName, r.Code AS RsColumnCode, " +
            "d.Code AS RsDisplayColumnCode FROM Base_DataColumn c LEFT JOIN Base_DataEntity e ON e.ID=c.RsEntity " +
            "LEFT JOIN Base_DataColumn r ON r.ID=c.RsColumn LEFT JOIN Base_DataColumn d ON d.ID=c.RsDisplayColumn ";
        private const string whereDataEntityName = "WHERE c.DataEntityID IN (SELECT ID FROM Base_DataEntity WHERE Name=@p0) AND ";

        private static List<DataColumn> GetList(string where, params object[] paras)
        {
            // where must begin with WHERE; ORDER BY c.ID gives the fixed order that GetOne relies
            // on to pick its first match.
            return SqlCommon.GetList<DataColumn>(selectDataColumn + where + " ORDER BY c.ID", paras);
        }

        private static DataColumn GetOne(string where, params object[] paras)
        {
            // Find with an always-true predicate returns the first row by ID, or null when nothing
            // matched.
            return GetList(where, paras).Find(c => true);
        }

        /// <summary>
        /// Produces the SQL Server type used in ALTER TABLE and CREATE TABLE; Update and
        /// CheckUpdate compare these strings to decide whether the type really changed.
        /// </summary>
        public static string SqlType(DataColumn dc)
        {
            switch (dc.DataType)
            {
                case DataTypes.LargeString:
                    return "ntext";
                case DataTypes.Integer:
                    return "int";
                case DataTypes.Decimal:
                    return "decimal(18,4)";
                case DataTypes.DATE:
                    return "datetime";
                case DataTypes.YesOrNo:
                case DataTypes.Boolean:
                    return "bit";
                case DataTypes.Binary:
                case DataTypes.Blob:
                case DataTypes.Image:
                    return "image";
                default:
                    // VarChar and any type not listed above become nvarchar, with 50 when
                    // MaxLength is zero or less: MaxLength 0 gives nvarchar(50), 200 gives
                    // nvarchar(200).
                    return "nvarchar(" + (dc.MaxLength > 0 ? dc.MaxLength : 50) + ")";
            }
        }

        private static string GetDataEntityValue(string id, string column)
        {
            // column is put into the SQL text as given; callers in this file pass only Code or
            // Name.
            return (string)SqlCommon.ExecuteScalar("SELECT " + column + " FROM Base_DataEntity WHERE ID=@p0", id);
        }

        /// <summary>
        /// 数据实体是数据表时改其结构, sql 中 {0} 为表名.
        /// </summary>
        private static void AlterTable(string dataEntityID, string sql, params object[] paras)
        {
            // Only business entities give a table code here, so folders and views change in
            // metadata only.
            object table = SqlCommon.ExecuteScalar("SELECT Code FROM Base_DataEntity WHERE ID=@p0 AND EntityClass='BusinessEntity'", dataEntityID);
            if (table == null) return;
            SqlCommon.Execute(string.Format(sql, table), paras);
            // Called after every structural change, here and in DataEntityManager, so later
            // GetTableColumns reads see the new structure.
            SqlCommon.ClearTableColumns();
        }

        /// <summary>
        /// 只写入数据列的定义, 不改物理表.
        /// </summary>
        public static void InsertMeta(DataColumn dc)
        {
            // The tree ID is generated under the entity's ID and overwrites any ID already set on
            // dc.
            dc.ID = SqlCommon.NewTreeID("Base_DataColumn", dc.DataEntityID);
            SqlCommon.Insert("Base_DataColumn", dc);
        }

        public bool Insert(DataColumn dataColumn)
        {
            // The physical column is added first and is always nullable, so existing rows need no
            // value; if ALTER TABLE throws, no definition row is written.
            AlterTable(dataColumn.DataEntityID, "ALTER TABLE [{0}] ADD [" + dataColumn.Code + "] " + SqlType(dataColumn) + " NULL");
            InsertMeta(dataColumn);
            return true;
        }

        public bool Update(DataColumn dataColumn, DataColumn dcOriginal)
        {
            // A change only in letter case does not rename the physical column.
            if (!dataColumn.Code.Equals(dcOriginal.Code, StringComparison.OrdinalIgnoreCase))
            {
                // sp_rename takes the old name as table.column and the new name bare; both go in
                // as parameters, so the {0} slot is not used in this statement.
                AlterTable(dcOriginal.DataEntityID, "EXEC sp_rename @p0, @p1, 'COLUMN'",
                    GetDataEntityValue(dcOriginal.DataEntityID, "Code") + "." + dcOriginal.Code, dataColumn.Code);
            }
            // The type is compared after the rename, so ALTER COLUMN below must use the new Code.
            if (SqlType(dataColumn) != SqlType(dcOriginal))
            {
                AlterTable(dcOriginal.DataEntityID, "ALTER TABLE [{0}] ALTER COLUMN [" + dataColumn.Code + "] " + SqlType(dataColumn) + " NULL");
            }
            // The definition row, keyed by ID, is updated only after the table changes succeeded.
            return SqlCommon.Update("Base_DataColumn", dataColumn, "ID");
        }

        public bool Delete(string id)
        {
            DataColumn dc = Get(id);
            // An unknown ID returns false before anything is dropped.
            if (dc == null) return false;
            // Order is physical column, then this column's own code rules, then its definition
            // row.
            AlterTable(dc.DataEntityID, "ALTER TABLE [{0}] DROP COLUMN [" + dc.Code + "]");
            DeleteCodeRule(id);
            return SqlCommon.Execute("DELETE FROM Base_DataColumn WHERE ID=@p0", id) > 0;
        }

        public IList<DataColumn> GetAll(string dataEntityID)
        {
            return GetList("WHERE c.DataEntityID=@p0", dataEntityID);
        }

        public DataSet GetAllColumn(string dataEntityID)
        {
            // Same rows as GetAll but as a DataSet; createDataColumn turns one of its rows back
            // into a DataColumn.
            return SqlCommon.Query(selectDataColumn + "WHERE c.DataEntityID=@p0 ORDER BY c.ID", dataEntityID);
        }

        public DataColumn createDataColumn(System.Data.DataRow dr)
        {
            return SqlCommon.ToEntity<DataColumn>(dr);
        }

        public DataColumn Get(string id)
        {
            return GetOne("WHERE c.ID=@p0", id);
        }

        public string CheckAdd(DataColumn dataColumn)
        {
            // A null ID, as on a new column, becomes "", so c.ID<>@p1 excludes no real row; on
            // update it excludes the column itself.
            if (string.IsNullOrEmpty(dataColumn.Name) || string.IsNullOrEmpty(dataColumn.Code)) return "数据列的名称和编码不能为空";
            string where = "WHERE c.DataEntityID=@p0 AND c.ID<>@p1 AND ";
            if (GetOne(where + "c.Name=@p2", dataColumn.DataEntityID, dataColumn.ID ?? "", dataColumn.Name) != null) return "数据列名称已存在";
            // Names must match exactly to collide, while codes are compared with lower(), so
            // "Price" and "price" collide.
            return GetOne(where + "lower(c.Code)=lower(@p2)", dataColumn.DataEntityID, dataColumn.ID ?? "", dataColumn.Code) != null ? "数据列编码已存在" : "";
        }

        public string CheckUpdate(DataColumn dataColumn, DataColumn dcOriginal)
        {
            // System columns may still change name and other fields, but not Code or SQL type.
            if (dcOriginal.SysColumn && (dataColumn.Code != dcOriginal.Code || SqlType(dataColumn) != SqlType(dcOriginal))) return "系统列不能修改编码和类型";
            // The usage check runs only on a rename, because formulas, filters and code rules
            // refer to the column by name.
            string used = dataColumn.Name != dcOriginal.Name ? CheckUsed(dcOriginal) : "";
            return used != "" ? used + ", 不能改名" : CheckAdd(dataColumn);
        }

        public string CheckDelete(string id)
        {
            DataColumn dc = Get(id);
            if (dc == null) return "数据列不存在";
            if (dc.SysColumn) return "系统列不能删除";
            // Checks run in this order and the first failure wins: existence, system column, use
            // by a business column, reference by another column, then formula, filter and
            // code-rule use.
            if (SqlCommon.ExecuteScalar("SELECT ID FROM Base_BizColumn WHERE DataColumnID=@p0", id) != null) return "数据列已被业务实体使用";
            if (GetOne("WHERE c.RsColumn=@p0 OR c.RsDisplayColumn=@p0", id) != null) return "数据列已被其他数据列参照";
            return CheckUsed(dc);
        }

        /// <summary>
        /// 数据列是否被公式、参照过滤条件或编码规则使用.
        /// </summary>
        private string CheckUsed(DataColumn dc)
        {
            // The stored entity Name is needed because references are written as [entity
            // name].[column name].
            string entity = GetDataEntityValue(dc.DataEntityID, "Name");
            if (UsedByFormula(dc)) return "数据列已被公式使用";
            if (GetByFilter(entity, dc.Name).Count > 0) return "数据列已被参照过滤条件使用";
            return GetByCodeRule(entity, dc.Name).Count > 0 ? "数据列已被编码规则使用" : "";
        }

        public string GetColumnCodeByName(string dataEntityName, string columnName)
        {
            return GetByName(dataEntityName, columnName)?.Code;
        }

        public string GetColumnIDByName(string dataEntityName, string columnName)
        {
            return GetByName(dataEntityName, columnName)?.ID;
        }

        public string GetColumnIDByCode(string dataEntityName, string columnCode)
        {
            // Code matches ignoring case, while GetByName below matches Name exactly.
            return GetOne(whereDataEntityName + "lower(c.Code)=lower(@p1)", dataEntityName, columnCode)?.ID;
        }

        public DataColumn GetByName(string dataEntityName, string columnName)
        {
            return GetOne(whereDataEntityName + "c.Name=@p1", dataEntityName, columnName);
        }

        public DataColumn GetByCode(string dataEntityID, string code)
        {
            return GetOne("WHERE c.DataEntityID=@p0 AND lower(c.Code)=lower(@p1)", dataEntityID, code);
        }

        /// <summary>
        /// 表(视图) code 中尚未定义为数据列的物理列, 类型由列的.NET类型推得.
        /// </summary>
        public IList<DataColumn> GetAllForImport(string code)
        {
            List<DataColumn> list = new List<DataColumn>();
            // id stays null when the table is not yet an entity; then every physical column is
            // returned, with a null DataEntityID.
            string id = (string)SqlCommon.ExecuteScalar("SELECT ID FROM Base_DataEntity WHERE lower(Code)=lower(@p0)", code);
            // WHERE 1=0 returns no rows, only the column schema.
            foreach (System.Data.DataColumn col in SqlCommon.GetTable("SELECT * FROM [" + code + "] WHERE 1=0").Columns)
            {
                // Columns already defined under the same code (case ignored) are skipped.
                if (id != null && GetByCode(id, col.ColumnName) != null) continue;
                Type t = col.DataType;
                // string→VarChar, DateTime→DATE, bool→YesOrNo, byte[]→Image,
                // int/long/short/byte→Integer; decimal, double and every other type fall to
                // Decimal.
                DataTypes type = t == typeof(string) ? DataTypes.VarChar : t == typeof(DateTime) ? DataTypes.DATE : t == typeof(bool) ? DataTypes.YesOrNo
                    : t == typeof(byte[]) ? DataTypes.Image
                    : t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte) ? DataTypes.Integer : DataTypes.Decimal;
                // Math.Max keeps VarChar lengths at least 50: a reported 20 or -1 gives 50, 100
                // gives 100. A column named ID in any case becomes a system column.
                list.Add(new DataColumn { DataEntityID = id, Name = col.ColumnName, Code = col.ColumnName, DataType = type,
                    MaxLength = type == DataTypes.VarChar ? Math.Max(col.MaxLength, 50) : 0, AllowNull = true,
                    SysColumn = col.ColumnName.Equals("ID", StringComparison.OrdinalIgnoreCase) });
            }
            return list;
        }

        /// <summary>
        /// 公式中引用了该数据列的数据列.
        /// </summary>
        public IList<DataColumn> GetByFormula(string dataEntityName, DataColumn dataColumn)
        {
            // Loads every column that has a formula and filters in memory by substring;
            // Formula<>'' also excludes NULL, so Contains never sees null.
            return GetList("WHERE c.Formula<>''").FindAll(c => c.Formula.Contains("[" + dataEntityName + "].[" + dataColumn.Name + "]"));
        }

        /// <summary>
        /// 子表的数据列是否被其他数据实体(主表)的公式引用.
        /// </summary>
        public bool GetBySubFormula(string dataEntityName, DataColumn dataColumn)
        {
            // The cast holds because GetByFormula returns a List; true as soon as one referencing
            // column belongs to a different entity.
            return ((List<DataColumn>)GetByFormula(dataEntityName, dataColumn)).Exists(c => GetDataEntityValue(c.DataEntityID, "Name") != dataEntityName);
        }

        /// <summary>
        /// 数据实体中公式引用了另一个数据实体的数据列.
        /// </summary>
        public IList<DataColumn> GetByFormulaRef(string dataEntityName, string refDataEntityName)
        {
            // Matches any reference that begins with "[ref].", whatever the column.
            return GetList(whereDataEntityName + "c.Formula<>''", dataEntityName).FindAll(c => c.Formula.Contains("[" + refDataEntityName + "]."));
        }

        public bool UsedByFormula(DataColumn dataColumn)
        {
            // Reloads by ID so the stored name and entity are searched, not the edited values;
            // CheckUpdate relies on this during a rename.
            DataColumn dc = Get(dataColumn.ID);
            return GetByFormula(GetDataEntityValue(dc.DataEntityID, "Name"), dc).Count > 0;
        }

        /// <summary>
        /// 参照过滤条件中引用了该数据列的数据列.
        /// </summary>
        public IList<DataColumn> GetByFilter(string dataEntityName, string columnName)
        {
            // Same in-memory substring search as GetByFormula, applied to RSFilter.
            return GetList("WHERE c.RSFilter<>''").FindAll(c => c.RSFilter.Contains("[" + dataEntityName + "].[" + columnName + "]"));
        }

        /// <summary>
        /// 编码规则中使用了该数据列(Column 段)的同一数据实体的数据列.
        /// </summary>
        public IList<DataColumn> GetByCodeRule(string dataEntityName, string columnName)
        {
            // @p0 is the entity name and @p1 the column name held in RuleValue, so only rules on
            // columns of the same entity are found.
            return GetList(whereDataEntityName + "c.ID IN (SELECT DataColumnID FROM Base_DataColumnCodeRule WHERE RuleType='Column' AND RuleValue=@p1)",
                dataEntityName, columnName);
        }

        public IList<DataColumnCodeRule> GetCodeRule(string id)
        {
            return SqlCommon.GetList<DataColumnCodeRule>("SELECT * FROM Base_DataColumnCodeRule WHERE DataColumnID=@p0 ORDER BY OrderNo", id);
        }

        public DataSet GetAllCodeRule(string dataEntityID)
        {
            return SqlCommon.Query("SELECT r.*, c.Name AS ColumnName, c.Code AS ColumnCode FROM Base_DataColumnCodeRule r " +
                "JOIN Base_DataColumn c ON c.ID=r.DataColumnID WHERE c.DataEntityID=@p0 ORDER BY c.ID, r.OrderNo", dataEntityID);
        }

        public bool InsertCodeRule(DataColumnCodeRule codeRule)
        {
            // Always assigns a new ID, even if one was already set.
            codeRule.ID = SqlCommon.NewID();
            return SqlCommon.Insert("Base_DataColumnCodeRule", codeRule) > 0;
        }

        public bool DeleteCodeRule(string dataColumnID)
        {
            // Returns false when the column had no rules, which is not an error for Delete.
            return SqlCommon.Execute("DELETE FROM Base_DataColumnCodeRule WHERE DataColumnID=@p0", dataColumnID) > 0;
        }

        /// <summary>
        /// 数据列的说明: 数据实体名称.数据列名称 [表].[列] SQL类型.
        /// </summary>
        public string GetColumnInfo(string id)
        {
            DataColumn dc = Get(id);
            // For example "Order.Amount [T_Order].[Amt] decimal(18,4)"; an unknown ID gives "".
            return dc == null ? "" : GetDataEntityValue(dc.DataEntityID, "Name") + "." + dc.Name + " [" +
                GetDataEntityValue(dc.DataEntityID, "Code") + "].[" + dc.Code + "] " + SqlType(dc);
        }

        /// <summary>
        /// 数据实体中没有业务列使用的数据列.
        /// </summary>
        public IList<DataColumn> GetUnUse(string dataEntityID)
        {
            return GetList("WHERE c.DataEntityID=@p0 AND c.ID NOT IN (SELECT DataColumnID FROM Base_BizColumn)", dataEntityID);
        }

        /// <summary>
        /// 子数据实体中参照主数据实体的数据列(其值为主表记录的ID).
        /// </summary>
        public DataColumn GetForMainSubJoin(string MainDataEntityID, string SubDataEntityID)
        {
            // When several sub columns reference the main entity, the one with the lowest ID is
            // returned; null when none does.
            return GetOne("WHERE c.DataEntityID=@p0 AND c.RsEntity=@p1", SubDataEntityID, MainDataEntityID);
        }

        public IList<ColumnEvent> GetColumnEvent(string beid)
        {
            // Events come ordered by DataColumnID, so events of one column are adjacent.
            return SqlCommon.GetList<ColumnEvent>("SELECT * FROM Base_ColumnEvent WHERE BizEntityID=@p0 ORDER BY DataColumnID", beid);
        }
    }
}

/*
 * Stores business columns for each business data and lays each user's layout over them. The custom
 * SELECT prefix takes the column's identity and default from Base_BizColumn, and takes InCard,
 * InList, PageGroup and OrderNo from Base_BizColumnCustom when a layout row exists. Callers append
 * a LEFT JOIN to get every column, or an inner JOIN to get only customized ones. Layout rows are
 * deleted before the columns they point to, and SaveCustom replaces a user's rows for one business
 * data as a whole. Methods that take userID fall back to the context user when it is null or
 * empty.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 业务列(Base_BizColumn, ID 为业务数据ID加3位序号): 数据列在卡片(InCard)与列表(InList)中的显示.
    /// 用户的自定义布局(Base_BizColumnCustom)覆盖业务列的 InCard, InList, PageGroup, OrderNo;
    /// userID 为空时为当前用户.
    /// </summary>
    public class BizColumnManager : IBizColumnManager
    {
        /// <summary>
        /// The prefix ends with the table alias and a space, so callers can append a JOIN clause
        /// directly; the user filter goes in that join's ON clause.
        /// </summary>
        private const string custom = "SELECT b.ID, b.BizEntityID, b.BizDataID, b.DataColumnID, b.DefaultValue, b.IsNavigate, "
            + "COALESCE(u.InCard, b.InCard) AS InCard, COALESCE(u.InList, b.InList) AS InList, "
            + "COALESCE(u.PageGroup, b.PageGroup) AS PageGroup, COALESCE(u.OrderNo, b.OrderNo) AS OrderNo FROM Base_BizColumn b ";
        /// <summary>
        /// Until SetContext runs, User() falls back to the UserID of a newly built CurrentContext.
        /// </summary>
        private CurrentContext context = new CurrentContext();

        public void SetContext(CurrentContext Context)
        {
            context = Context;
        }

        private string User(string userID)
        {
            return string.IsNullOrEmpty(userID) ? context.UserID : userID;
        }

        public string Insert(BizColumn bizColumn)
        {
            // Replaces any ID already on bizColumn, so the caller's object holds the new ID
            // afterwards.
            bizColumn.ID = SqlCommon.NewTreeID("Base_BizColumn", bizColumn.BizDataID);
            SqlCommon.Insert("Base_BizColumn", bizColumn);
            return bizColumn.ID;
        }

        public bool Update(BizColumn bizColumn)
        {
            return SqlCommon.Update("Base_BizColumn", bizColumn, "ID");
        }

        public bool Delete(string id)
        {
            // Layout rows are removed first so none is left pointing at a removed column. The
            // result reflects only the Base_BizColumn delete and is false when no such column
            // existed.
            SqlCommon.Execute("DELETE FROM Base_BizColumnCustom WHERE BizColumnID=@p0", id);
            return SqlCommon.Execute("DELETE FROM Base_BizColumn WHERE ID=@p0", id) > 0;
        }

        public bool DeleteAll(string bizDataID)
        {
            SqlCommon.Execute("DELETE FROM Base_BizColumnCustom WHERE BizColumnID IN (SELECT ID FROM Base_BizColumn WHERE BizDataID=@p0)", bizDataID);
            // Returns false when the business data had no columns.
            return SqlCommon.Execute("DELETE FROM Base_BizColumn WHERE BizDataID=@p0", bizDataID) > 0;
        }

        public IList<BizColumn> GetAll(string bizDataID)
        {
            return SqlCommon.GetList<BizColumn>("SELECT * FROM Base_BizColumn WHERE BizDataID=@p0 ORDER BY OrderNo, ID", bizDataID);
        }

        public BizColumn Get(string id)
        {
            return SqlCommon.GetOne<BizColumn>("SELECT * FROM Base_BizColumn WHERE ID=@p0", id);
        }

        /// <summary>
        /// 数据列须属于业务数据的数据实体, 且在业务数据中只出现一次.
        /// </summary>
        public string CheckAdd(BizColumn bizColumn)
        {
            if (SqlCommon.ExecuteScalar("SELECT c.ID FROM Base_DataColumn c JOIN Base_BizData d ON d.DataEntityID=c.DataEntityID WHERE c.ID=@p0 AND d.ID=@p1",
                bizColumn.DataColumnID, bizColumn.BizDataID) == null)
                return "数据列不属于业务数据的数据实体";
            // A null ID becomes an empty string, so a new column is compared with every existing
            // one, while an update skips its own row.
            if (SqlCommon.ExecuteScalar("SELECT ID FROM Base_BizColumn WHERE BizDataID=@p0 AND DataColumnID=@p1 AND ID<>@p2",
                bizColumn.BizDataID, bizColumn.DataColumnID, bizColumn.ID ?? "") != null)
                return "数据列已在业务数据中";
            // An empty string means both checks passed; CheckUpdate reuses the same rules.
            return "";
        }

        public string CheckUpdate(BizColumn bizColumn)
        {
            return CheckAdd(bizColumn);
        }

        /// <summary>
        /// 记录以ID列识别, ID列的业务列不能删除.
        /// </summary>
        public string CheckDelete(string id)
        {
            // Only a column whose data column Code is exactly 'ID' is blocked.
            return SqlCommon.ExecuteScalar("SELECT c.Code FROM Base_BizColumn b JOIN Base_DataColumn c ON c.ID=b.DataColumnID "
                + "WHERE b.ID=@p0 AND c.Code='ID'", id) != null ? "ID列不能删除" : "";
        }

        public IList<BizColumn> GetPrimaryEntityColumn(string bizEntityID)
        {
            return SqlCommon.GetList<BizColumn>("SELECT b.* FROM Base_BizColumn b JOIN Base_BizData d ON d.ID=b.BizDataID "
                + "WHERE b.BizEntityID=@p0 AND d.IsPrimary=1 ORDER BY b.OrderNo, b.ID", bizEntityID);
        }

        /// <summary>
        /// 业务数据的业务列, 用户有自定义布局的列按其布局.
        /// </summary>
        public IList<BizColumn> GetAll(string bizDataID, string userID)
        {
            // The user condition sits in the ON clause, so columns with no layout row still appear
            // with their base values. ORDER BY OrderNo uses the merged value: a column saved at
            // position 2 sorts beside columns whose base OrderNo is 2, and ID breaks the tie.
            return SqlCommon.GetList<BizColumn>(custom + "LEFT JOIN Base_BizColumnCustom u ON u.BizColumnID=b.ID AND u.UserID=@p1 "
                + "WHERE b.BizDataID=@p0 ORDER BY OrderNo, ID", bizDataID, User(userID));
        }

        /// <summary>
        /// 保存用户在业务数据上的布局, 列的顺序即列表的顺序.
        /// </summary>
        public bool SaveCustom(string bizDataID, List<BizColumn> bizColumns, string userID, string bizEntityID)
        {
            userID = User(userID);
            // Removes all of the user's rows for this business data first, so any column left out
            // of bizColumns falls back to its base layout.
            SqlCommon.Execute("DELETE FROM Base_BizColumnCustom WHERE UserID=@p0 AND BizColumnID IN (SELECT ID FROM Base_BizColumn WHERE BizDataID=@p1)",
                userID, bizDataID);
            // OrderNo is the list position plus one: saving [C3, C1] stores C3 as 1 and C1 as 2.
            // bizEntityID is stored as given and is not checked against the column.
            for (int i = 0; i < bizColumns.Count; i++)
                SqlCommon.Execute("INSERT INTO Base_BizColumnCustom (UserID, BizColumnID, BizEntityID, InCard, InList, PageGroup, OrderNo) "
                    + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    userID, bizColumns[i].ID, bizEntityID, bizColumns[i].InCard, bizColumns[i].InList, bizColumns[i].PageGroup, i + 1);
            // Returns true whatever number of rows was written.
            return true;
        }

        public bool HasCustomColumn(string BizEntityID, string userID)
        {
            return SqlCommon.ExecuteScalar("SELECT UserID FROM Base_BizColumnCustom WHERE BizEntityID=@p0 AND UserID=@p1",
                BizEntityID, User(userID)) != null;
        }

        public bool DeleteCustom(string bizEntityID, string userID)
        {
            return SqlCommon.Execute("DELETE FROM Base_BizColumnCustom WHERE BizEntityID=@p0 AND UserID=@p1", bizEntityID, User(userID)) > 0;
        }

        /// <summary>
        /// 用户在业务实体上自定义了布局的业务列.
        /// </summary>
        public IList<BizColumn> GetCustom(string bizEntityID, string userID)
        {
            // The inner join keeps only the columns the user has a layout row for; the filter is
            // on the column's own BizEntityID.
            return SqlCommon.GetList<BizColumn>(custom + "JOIN Base_BizColumnCustom u ON u.BizColumnID=b.ID AND u.UserID=@p1 "
                + "WHERE b.BizEntityID=@p0 ORDER BY BizDataID, OrderNo", bizEntityID, User(userID));
        }

        public string GetBizDefaultValue(string beid, string dcid)
        {
            // Returns "" when no matching column exists.
            return (string)SqlCommon.ExecuteScalar("SELECT DefaultValue FROM Base_BizColumn WHERE BizEntityID=@p0 AND DataColumnID=@p1", beid, dcid) ?? "";
        }

        /// <summary>
        /// 所有业务列的默认值, Name 为 "业务实体ID,数据列ID".
        /// </summary>
        public List<NameValue> GetBizDefaultValues()
        {
            List<NameValue> list = new List<NameValue>();
            string sql = "SELECT BizEntityID, DataColumnID, DefaultValue FROM Base_BizColumn WHERE DefaultValue IS NOT NULL AND DefaultValue<>''";
            foreach (BizColumn bc in SqlCommon.GetList<BizColumn>(sql))
                list.Add(new NameValue { Name = bc.BizEntityID + "," + bc.DataColumnID, Value = bc.DefaultValue });
            return list;
        }

        /// <summary>
        /// 当前用户的数据权限(Context.RoleDataRight)中该业务列设定的读权限; 未设定时可读.
        /// </summary>
        public bool ColumnHasRight(string bizColumnID, string dataColumnID)
        {
            // The first right whose BizColumnID matches decides, even if a later role's row grants
            // more. A missing rights list or no match means the column is readable.
            foreach (RoleDataRight r in context.RoleDataRight ?? new List<RoleDataRight>())
                if (r.BizColumnID == bizColumnID) return r.AllowRead;
            return true;
        }
    }
}

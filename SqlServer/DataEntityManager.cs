/*
 * Manages the entity tree in Base_DataEntity and keeps the database in step. For a new business
 * entity, Insert creates a table with the system columns; for a table or view that already exists,
 * it imports that object's columns. Update renames the table with the code, and Delete drops it
 * together with all column definitions and code rules. Insert, Update and Delete do not validate;
 * the Check methods return "" when the change is allowed and a message otherwise. Table existence
 * is tested without regard to case against INFORMATION_SCHEMA.TABLES, which lists views as well.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 数据实体: Base_DataEntity 的行, 树由 ParentID 表示. EntityClass 为 Folder 时只是目录,
    /// 为 View 时 Code 是已有的视图, 否则 Code 是数据表名: 新增时建表(表已存在时导入其列).
    /// </summary>
    public class DataEntityManager : IDataEntityManager
    {
        /// <summary>
        /// 新建数据表的系统列(名称,编码,类型), 记为 SysColumn=1 的数据列, 其值由记录层维护: ID 主键;
        /// CreateBy 制单人(用户名); CreateORG 制单部门(ORGID); CreateOn 制单日期; UpdateVersion 修改版本
        /// (新增为0, 每次修改加1); ApproveBy 审核人(空为未审核); ApproveOn 审核日期.
        /// </summary>
        private const string sysColumns = "ID,ID,VarChar;制单人,CreateBy,VarChar;制单部门,CreateORG,VarChar;制单日期,CreateOn,DATE;" +
            "修改版本,UpdateVersion,Integer;审核人,ApproveBy,VarChar;审核日期,ApproveOn,DATE";

        public IList<DataEntity> GetChild(DataTable dt, string id)
        {
            return Children<DataEntity>(dt, id);
        }

        /// <summary>
        /// 表 dt 中 ParentID 为 id 的行(id 为空时取根下的行).
        /// </summary>
        public static IList<T> Children<T>(DataTable dt, string id) where T : new()
        {
            List<T> list = new List<T>();
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // Convert.ToString turns DBNull into "", so rows with a null ParentID count as
                // root rows when id is null or empty.
                if (Convert.ToString(dr["ParentID"]) == (id ?? "")) list.Add(SqlCommon.ToEntity<T>(dr));
            }
            return list;
        }

        public bool HasChild(string id)
        {
            // True when at least one row names id as its parent.
            return SqlCommon.ExecuteScalar("SELECT ID FROM Base_DataEntity WHERE ParentID=@p0", id) != null;
        }

        public DataEntity GetParent(DataEntity t)
        {
            return SqlCommon.GetOne<DataEntity>("SELECT p.* FROM Base_DataEntity p JOIN Base_DataEntity c ON c.ParentID=p.ID WHERE c.ID=@p0", t.ID);
        }

        public string NewID(string id)
        {
            return SqlCommon.NewTreeID("Base_DataEntity", id);
        }

        /// <summary>
        /// 把 fromID 移到 toID 之下(空为根下), 不能移到自身或其下级之下.
        /// </summary>
        public void PasteNode(string fromID, string toID)
        {
            // Walks from the target up to the root; meeting fromID means the move would make a
            // cycle, so nothing changes. For example, moving 001 under 001002 reaches 001 and
            // stops.
            for (DataEntity p = Get(toID); p != null; p = GetParent(p))
            {
                if (p.ID == fromID) return;
            }
            // Only ParentID changes; the ID that NewTreeID built under the old parent is kept.
            SqlCommon.Execute("UPDATE Base_DataEntity SET ParentID=@p0 WHERE ID=@p1", toID ?? "", fromID);
        }

        public string Insert(DataEntity dataEntity, string parentID)
        {
            dataEntity.ID = NewID(parentID);
            dataEntity.ParentID = parentID ?? "";
            // Folders never look for a table; exists is true for an existing table or view.
            bool exists = dataEntity.EntityClass != EntityClasses.Folder && TableExists(dataEntity.Code);
            // A table is created only for a business entity whose table is missing; a view whose
            // code is missing gets neither a table nor columns.
            bool create = !exists && dataEntity.EntityClass == EntityClasses.BusinessEntity;
            List<DataColumn> cols = new List<DataColumn>();
            // Each entry is name,code,type; ID is the only NOT NULL column, and VarChar columns
            // get length 50.
            foreach (string s in sysColumns.Split(';'))
            {
                string[] fields = s.Split(',');
                DataTypes type = (DataTypes)Enum.Parse(typeof(DataTypes), fields[2]);
                cols.Add(new DataColumn { DataEntityID = dataEntity.ID, Name = fields[0], Code = fields[1], DataType = type,
                    MaxLength = type == DataTypes.VarChar ? 50 : 0, AllowNull = fields[1] != "ID", SysColumn = true });
            }
            if (create)
            {
                // Gives for example CREATE TABLE [T] ([ID] nvarchar(50) NOT NULL PRIMARY KEY,
                // [CreateBy] nvarchar(50) NULL, ..., [UpdateVersion] int NULL, ...).
                SqlCommon.Execute("CREATE TABLE [" + dataEntity.Code + "] (" + string.Join(", ", cols.ConvertAll(c => "[" + c.Code + "] " +
                    DataColumnManager.SqlType(c) + (c.AllowNull ? " NULL" : " NOT NULL PRIMARY KEY")).ToArray()) + ")");
            }
            // The entity row must exist before columns are imported, since GetAllForImport finds
            // the entity ID by its code.
            SqlCommon.Insert("Base_DataEntity", dataEntity);
            // An existing table or view has its physical columns recorded; a new table has its
            // seven system columns recorded; folders and missing views get none.
            if (exists) UpdateViewColumn(dataEntity);
            else if (create) cols.ForEach(DataColumnManager.InsertMeta);
            return dataEntity.ID;
        }

        /// <summary>
        /// 改名称与编码, 数据表随编码改名.
        /// </summary>
        public bool Update(DataEntity dataEntity, DataEntity originalData)
        {
            // Views and folders only change metadata; a business entity's table is renamed first,
            // so a failed rename leaves the row unchanged.
            if (originalData.EntityClass == EntityClasses.BusinessEntity && dataEntity.Code != originalData.Code)
            {
                SqlCommon.Execute("EXEC sp_rename @p0, @p1", originalData.Code, dataEntity.Code);
                SqlCommon.ClearTableColumns();
            }
            // Only Name and Code are saved; EntityClass and ParentID stay as stored.
            return SqlCommon.Execute("UPDATE Base_DataEntity SET Name=@p0, Code=@p1 WHERE ID=@p2", dataEntity.Name, dataEntity.Code, dataEntity.ID) > 0;
        }

        /// <summary>
        /// 删除数据实体与其数据列的定义, 数据表随之删除.
        /// </summary>
        public bool Delete(string id)
        {
            DataEntity de = Get(id);
            // An unknown ID returns false and nothing is dropped.
            if (de == null) return false;
            // Views are never dropped, and a business entity whose table is already gone just
            // loses its metadata.
            if (de.EntityClass == EntityClasses.BusinessEntity && TableExists(de.Code))
                SqlCommon.Execute("DROP TABLE [" + de.Code + "]");
            SqlCommon.ClearTableColumns();
            // Code rules go first because they are found through the column rows deleted next.
            SqlCommon.Execute("DELETE FROM Base_DataColumnCodeRule WHERE DataColumnID IN (SELECT ID FROM Base_DataColumn WHERE DataEntityID=@p0)", id);
            SqlCommon.Execute("DELETE FROM Base_DataColumn WHERE DataEntityID=@p0", id);
            return SqlCommon.Execute("DELETE FROM Base_DataEntity WHERE ID=@p0", id) > 0;
        }

        public IList<DataEntity> GetAll()
        {
            return SqlCommon.ToList<DataEntity>(GetAllView());
        }

        public DataTable GetAllView()
        {
            return SqlCommon.GetTable("SELECT * FROM Base_DataEntity ORDER BY ID");
        }

        public DataEntity Get(string id)
        {
            return SqlCommon.GetOne<DataEntity>("SELECT * FROM Base_DataEntity WHERE ID=@p0", id);
        }

        public DataEntity GetByName(string name)
        {
            return SqlCommon.GetOne<DataEntity>("SELECT * FROM Base_DataEntity WHERE Name=@p0", name);
        }

        public string CheckAdd(DataEntity dataEntity)
        {
            string id = dataEntity.ID ?? "";
            if (string.IsNullOrEmpty(dataEntity.Name)) return "数据实体名称不能为空";
            // Names are unique over the whole tree; ID<>@p0 lets an update keep its own name, and
            // a null ID becomes "".
            if (SqlCommon.ExecuteScalar("SELECT ID FROM Base_DataEntity WHERE ID<>@p0 AND Name=@p1", id, dataEntity.Name) != null) return "数据实体名称已存在";
            // Folders need no code, so the code checks stop here for them.
            if (dataEntity.EntityClass == EntityClasses.Folder) return "";
            if (string.IsNullOrEmpty(dataEntity.Code)) return "数据实体编码不能为空";
            if (SqlCommon.ExecuteScalar("SELECT ID FROM Base_DataEntity WHERE ID<>@p0 AND lower(Code)=lower(@p1)", id, dataEntity.Code) != null)
                return "数据实体编码已存在";
            // A view entity must name a table or view that already exists.
            return dataEntity.EntityClass == EntityClasses.View && !TableExists(dataEntity.Code) ? "视图不存在" : "";
        }

        public string CheckUpdate(DataEntity dataEntity, DataEntity originalData)
        {
            // A business table may not be renamed onto a name the database already has.
            if (dataEntity.Code != originalData.Code && originalData.EntityClass == EntityClasses.BusinessEntity && TableExists(dataEntity.Code))
                return "数据表已存在";
            return CheckAdd(dataEntity);
        }

        public string CheckDelete(string id)
        {
            // Children are checked first, then use by business data, then references from columns
            // of other entities; an entity's references to itself are ignored.
            if (HasChild(id)) return "请先删除下级数据实体";
            object bizEntityName = SqlCommon.ExecuteScalar("SELECT b.Name FROM Base_BizData d " +
                "JOIN Base_BizEntity b ON b.ID=d.BizEntityID WHERE d.DataEntityID=@p0", id);
            if (bizEntityName != null) return "数据实体已被业务实体[" + bizEntityName + "]使用";
            return SqlCommon.ExecuteScalar("SELECT ID FROM Base_DataColumn WHERE RsEntity=@p0 AND DataEntityID<>@p0", id) != null ? "数据实体已被其他数据列参照" : "";
        }

        /// <summary>
        /// 数据库中的表与视图.
        /// </summary>
        private static List<string> GetTables()
        {
            List<string> list = new List<string>();
            foreach (System.Data.DataRow dr in SqlCommon.GetTable("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES").Rows)
            {
                // Only TABLE_NAME is read, so the schema part of a name is not kept.
                list.Add(dr[0].ToString());
            }
            return list;
        }

        private static bool TableExists(string code)
        {
            return GetTables().Exists(t => t.Equals(code, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 尚未定义为数据实体的表与视图(系统表 Base_ 除外).
        /// </summary>
        public IList<string> GetAllForImport()
        {
            // Codes are lowered so the comparison below ignores case.
            List<string> codes = SqlCommon.GetList<DataEntity>("SELECT Code FROM Base_DataEntity WHERE Code IS NOT NULL").ConvertAll(e => e.Code.ToLower());
            // Names starting with Base_, in any case, are system tables and are left out.
            return GetTables().FindAll(t => !codes.Contains(t.ToLower()) && !t.StartsWith("Base_", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 数据列的定义跟随表(视图)的物理列: 加入新列, 删去不再存在的列.
        /// </summary>
        public void UpdateViewColumn(DataEntity dataEntity)
        {
            // Cleared first so GetTableColumns reads the current structure of the table or view.
            SqlCommon.ClearTableColumns();
            List<string> cols = SqlCommon.GetTableColumns(dataEntity.Code).ConvertAll(c => c.ToLower());
            foreach (DataColumn dc in SqlCommon.GetList<DataColumn>("SELECT ID, Code FROM Base_DataColumn WHERE DataEntityID=@p0", dataEntity.ID))
            {
                // Definitions whose code no longer exists physically are deleted.
                if (!cols.Contains(dc.Code.ToLower())) SqlCommon.Execute("DELETE FROM Base_DataColumn WHERE ID=@p0", dc.ID);
            }
            // GetAllForImport returns only columns not yet defined, so running this again adds
            // nothing twice.
            foreach (DataColumn dc in new DataColumnManager().GetAllForImport(dataEntity.Code))
            {
                DataColumnManager.InsertMeta(dc);
            }
        }

        /// <summary>
        /// 没有业务数据使用的数据实体(目录除外).
        /// </summary>
        public IList<DataEntity> GetUnUse()
        {
            return SqlCommon.GetList<DataEntity>("SELECT * FROM Base_DataEntity WHERE EntityClass<>'Folder' " +
                "AND ID NOT IN (SELECT DataEntityID FROM Base_BizData) ORDER BY ID");
        }
    }
}

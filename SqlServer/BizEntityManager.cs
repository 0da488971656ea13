/*
 * Keeps the business-entity tree in Base_BizEntity, where each row points to its parent through
 * ParentID, plus the data hung off an entity: its filter text, a template blob, custom properties,
 * print templates and per-user filter schemes. Most methods are one or a few parameterised
 * SqlCommon statements with positional @p0, @p1 names and no caching, so each call reads or writes
 * the database directly. The one piece of shared state is the CurrentContext set by SetContext,
 * which supplies the user for personal filters; set it before calling those methods, or the
 * default-constructed context is used. Delete and CopyBizEntity also touch tables that other
 * managers own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 业务实体(Base_BizEntity, 树由 ParentID 表示)及其过滤条件、模板、自定义属性、打印模板和个人过滤方案.
    /// </summary>
    public class BizEntityManager : IBizEntityManager
    {
        /// <summary>
        /// Column list shared by every entity query; callers append WHERE or ORDER BY straight
        /// after it, which is why it ends with a space.
        /// </summary>
        private const string selectBizEntity = "SELECT ID, ParentID, Name, EntityClass, Filter, GraphSet FROM Base_BizEntity ";
        /// <summary>
        /// Replaced by SetContext; only the personal-filter methods read it, for the current
        /// UserID.
        /// </summary>
        private CurrentContext context = new CurrentContext();

        public void SetContext(CurrentContext Context)
        {
            context = Context;
        }

        /// <summary>
        /// Works on a table already loaded, for example by GetAllView, through
        /// DataEntityManager.Children, instead of querying again.
        /// </summary>
        public IList<BizEntity> GetChild(DataTable dt, string id)
        {
            return DataEntityManager.Children<BizEntity>(dt, id);
        }

        public bool HasChild(string id)
        {
            // Any row whose ParentID equals id makes the scalar non-null, so one child is enough
            // to answer true.
            return SqlCommon.ExecuteScalar("SELECT ID FROM Base_BizEntity WHERE ParentID=@p0", id) != null;
        }

        public BizEntity GetParent(BizEntity t)
        {
            // The subquery reads t's ParentID and selects the row with that ID; if there is no
            // such row the result is null, which is what stops the upward walk in PasteNode.
            return SqlCommon.GetOne<BizEntity>(selectBizEntity + "WHERE ID IN (SELECT ParentID FROM Base_BizEntity WHERE ID=@p0)", t.ID);
        }

        public string NewID(string id)
        {
            return SqlCommon.NewTreeID("Base_BizEntity", id);
        }

        /// <summary>
        /// 把节点 fromID 移到 toID 之下(toID 为空时移到根下); 不能移到自身或其下级之下.
        /// </summary>
        public void PasteNode(string fromID, string toID)
        {
            // Walks from the target up through its ancestors; if fromID is the target or any
            // ancestor of it, the move would make a cycle, so the method returns without changing
            // anything. Example: moving 001 under 001002 reaches 001 on the second step and stops.
            for (BizEntity p = Get(toID); p != null; p = GetParent(p))
            {
                if (p.ID == fromID) return;
            }
            // A null target is stored as an empty ParentID, the same value GetChild(null) and
            // Insert use for roots. Only ParentID changes, so the node keeps the ID it was given
            // under its old parent.
            SqlCommon.Execute("UPDATE Base_BizEntity SET ParentID=@p0 WHERE ID=@p1", toID ?? "", fromID);
        }

        public bool Insert(BizEntity bizEntity, string parentID)
        {
            // The ID comes from NewTreeID under the parent, so siblings get IDs that share the
            // parent's prefix.
            bizEntity.ID = NewID(parentID);
            bizEntity.ParentID = parentID ?? "";
            return SqlCommon.Insert("Base_BizEntity", bizEntity) > 0;
        }

        public bool Update(BizEntity bizEntity, BizEntity originalData)
        {
            // Only Name and EntityClass are written; Filter, GraphSet and the template each have
            // their own save method, so an edit form cannot overwrite them here.
            return SqlCommon.Execute("UPDATE Base_BizEntity SET Name=@p0, EntityClass=@p1 WHERE ID=@p2",
                bizEntity.Name, bizEntity.EntityClass, bizEntity.ID) > 0;
        }

        public bool SaveGraphSet(BizEntity bizEntity)
        {
            return SqlCommon.Execute("UPDATE Base_BizEntity SET GraphSet=@p0 WHERE ID=@p1", bizEntity.GraphSet, bizEntity.ID) > 0;
        }

        /// <summary>
        /// 删除业务实体及其业务数据、业务列、界面设定、自定义属性、打印模板和个人过滤方案.
        /// </summary>
        public bool Delete(string id)
        {
            // Each dependent table is cleared by BizEntityID before the entity row itself, one
            // statement at a time with no shared transaction; the return value reflects only the
            // final delete of the entity row.
            foreach (string table in new[] { "BizColumnCustom", "BizColumn", "BizData", "BizEntityUI", "BizEntityCustom", "PrintTemplate", "PersonalFilter" })
                SqlCommon.Execute("DELETE FROM Base_" + table + " WHERE BizEntityID=@p0", id);
            return SqlCommon.Execute("DELETE FROM Base_BizEntity WHERE ID=@p0", id) > 0;
        }

        public BizEntity GetByName(string name)
        {
            return SqlCommon.GetOne<BizEntity>(selectBizEntity + "WHERE Name=@p0", name);
        }

        public IList<BizEntity> GetAll()
        {
            return SqlCommon.GetList<BizEntity>(selectBizEntity + "ORDER BY ID");
        }

        public IList<BizEntity> GetChild(string id)
        {
            return SqlCommon.GetList<BizEntity>(selectBizEntity + "WHERE ParentID=@p0 ORDER BY ID", id ?? "");
        }

        public DataTable GetAllView()
        {
            return SqlCommon.GetTable(selectBizEntity + "ORDER BY ID");
        }

        /// <summary>
        /// 节点的所有下级.
        /// </summary>
        public IList<BizEntity> GetAllChild(string id)
        {
            // Breadth-first walk: the loop bound grows as children are appended, so every appended
            // node is visited in turn and its own children queued. Example: root A with children
            // B, C and B having D gives [B, C, D], one query per node.
            List<BizEntity> list = new List<BizEntity>(GetChild(id));
            for (int i = 0; i < list.Count; i++)
            {
                list.AddRange(GetChild(list[i].ID));
            }
            return list;
        }

        public BizEntity Get(string id)
        {
            return SqlCommon.GetOne<BizEntity>(selectBizEntity + "WHERE ID=@p0", id);
        }

        public bool HasNavigateColumn(string bizEntityID)
        {
            return SqlCommon.ExecuteScalar("SELECT ID FROM Base_BizColumn WHERE BizEntityID=@p0 AND IsNavigate=1", bizEntityID) != null;
        }

        public string CheckAdd(BizEntity bizEntity)
        {
            if (string.IsNullOrEmpty(bizEntity.Name)) return "业务实体名称不能为空";
            // Excludes the entity's own ID so saving an unchanged name on update passes; a new
            // entity with a null ID compares against an empty string instead. An empty return
            // string means the check passed.
            if (SqlCommon.ExecuteScalar("SELECT ID FROM Base_BizEntity WHERE ID<>@p0 AND Name=@p1", bizEntity.ID ?? "", bizEntity.Name) != null)
                return "业务实体名称已存在";
            return "";
        }

        public string CheckUpdate(BizEntity bizEntity, BizEntity originalData)
        {
            // Updates follow exactly the same name rules as adds.
            return CheckAdd(bizEntity);
        }

        /// <summary>
        /// 有下级, 或主数据表中已有记录时不能删除.
        /// </summary>
        public string CheckDelete(string id)
        {
            if (HasChild(id)) return "请先删除下级业务实体";
            // Finds the physical table code of the entity's primary data entity; if the entity has
            // no primary data there is nothing to count and the delete is allowed.
            object table = SqlCommon.ExecuteScalar("SELECT e.Code FROM Base_BizData d JOIN Base_DataEntity e ON e.ID=d.DataEntityID " +
                "WHERE d.BizEntityID=@p0 AND d.IsPrimary=1", id);
            // The table code is bracketed into the SQL because table names cannot be parameters;
            // any non-zero count blocks deletion.
            if (table != null && SqlCommon.ExecuteScalar("SELECT COUNT(*) FROM [" + table + "]").ToString() != "0")
                return "业务实体已有记录, 不能删除";
            return "";
        }

        public string GetFilter(string bizEntityID)
        {
            // A missing row and a NULL Filter both come back as an empty string, so callers never
            // see null.
            return (string)SqlCommon.ExecuteScalar("SELECT Filter FROM Base_BizEntity WHERE ID=@p0", bizEntityID) ?? "";
        }

        public bool SaveFilter(string bizEntityID, string filter)
        {
            return SqlCommon.Execute("UPDATE Base_BizEntity SET Filter=@p0 WHERE ID=@p1", filter, bizEntityID) > 0;
        }

        /// <summary>
        /// 参照列所参照的数据实体作为主业务数据的业务实体.
        /// </summary>
        public BizEntity GetBizEntity(DataColumn dc)
        {
            // The column's RsEntity is the ID of the data entity it references.
            return GetBizEntity(dc.RsEntity);
        }

        public BizEntity GetBizEntity(string dataEntityID)
        {
            // Several entities may use the same data entity as primary; ORDER BY ID fixes which of
            // them comes first.
            return SqlCommon.GetOne<BizEntity>(selectBizEntity +
                "WHERE ID IN (SELECT BizEntityID FROM Base_BizData WHERE DataEntityID=@p0 AND IsPrimary=1) ORDER BY ID", dataEntityID);
        }

        public void OutputTemplete(string id, string fileName)
        {
            byte[] templete = GetTemplete(id);
            // Nothing is written when the entity has no template.
            if (templete != null) File.WriteAllBytes(fileName, templete);
        }

        public byte[] GetTemplete(string id)
        {
            // Casts the raw scalar, so a missing row or a NULL template gives null, which
            // HasTemplete relies on.
            return (byte[])SqlCommon.ExecuteScalar("SELECT Templete FROM Base_BizEntity WHERE ID=@p0", id);
        }

        public bool SaveTemplete(string id, string fileName)
        {
            return SaveTemplete(id, File.ReadAllBytes(fileName));
        }

        public bool SaveTemplete(string id, byte[] b)
        {
            return SqlCommon.Execute("UPDATE Base_BizEntity SET Templete=@p0 WHERE ID=@p1", b, id) > 0;
        }

        public bool HasTemplete(string id)
        {
            return GetTemplete(id) != null;
        }

        /// <summary>
        /// 把 fromID 的业务数据与业务列复制到业务实体 ToID.
        /// </summary>
        public bool CopyBizEntity(string fromID, string ToID)
        {
            BizDataManager bdm = new BizDataManager();
            BizColumnManager bcm = new BizColumnManager();
            // Each source business data row is re-pointed at ToID and inserted; its columns are
            // fetched before the change because they are looked up by the source row's ID.
            foreach (BizData bd in bdm.GetAll(fromID))
            {
                IList<BizColumn> cols = bcm.GetAll(bd.ID);
                bd.BizEntityID = ToID;
                bdm.Insert(bd);
                foreach (BizColumn bc in cols)
                {
                    bc.BizEntityID = ToID;
                    // Reads bd.ID after bdm.Insert, so the copied columns point at whatever ID
                    // Insert leaves on the copied business data.
                    bc.BizDataID = bd.ID;
                    bcm.Insert(bc);
                }
            }
            // Reports true once the loops finish; individual insert results are not checked.
            return true;
        }

        public List<BizEntityCustom> GetBizEntityCustom(string id)
        {
            return SqlCommon.GetList<BizEntityCustom>("SELECT * FROM Base_BizEntityCustom WHERE BizEntityID=@p0 ORDER BY PropertyName", id);
        }

        public BizEntityCustom GetBizEntityCustom(string id, string propertyName)
        {
            return SqlCommon.GetOne<BizEntityCustom>("SELECT * FROM Base_BizEntityCustom WHERE BizEntityID=@p0 AND PropertyName=@p1", id, propertyName);
        }

        public bool SaveBizEntityCustom(BizEntityCustom bec)
        {
            // Delete followed by insert acts as an upsert keyed on entity and property name, so at
            // most one row per property remains; the two statements are not wrapped in a
            // transaction.
            SqlCommon.Execute("DELETE FROM Base_BizEntityCustom WHERE BizEntityID=@p0 AND PropertyName=@p1", bec.BizEntityID, bec.PropertyName);
            return SqlCommon.Insert("Base_BizEntityCustom", bec) > 0;
        }

        public List<PrintTemplate> GetAllPrintTemplate(string beid)
        {
            // Leaves out the Template bytes so listing templates does not load every file.
            return SqlCommon.GetList<PrintTemplate>("SELECT ID, BizEntityID, Name FROM Base_PrintTemplate WHERE BizEntityID=@p0 ORDER BY Name", beid);
        }

        public PrintTemplate GetPrintTemplate(string id)
        {
            return SqlCommon.GetOne<PrintTemplate>("SELECT * FROM Base_PrintTemplate WHERE ID=@p0", id);
        }

        public bool AddPrintTemplate(PrintTemplate pt)
        {
            // Print template IDs are plain new IDs from SqlCommon.NewID, not tree IDs.
            pt.ID = SqlCommon.NewID();
            // NULL 参数是 nvarchar, SQL Server 不能写入 image 列.
            pt.Template = pt.Template ?? new byte[0];
            return SqlCommon.Insert("Base_PrintTemplate", pt) > 0;
        }

        public bool UpdatePrintTemplate(PrintTemplate pt)
        {
            // Renames only; the template content is replaced through SavePrintTemplate.
            return SqlCommon.Execute("UPDATE Base_PrintTemplate SET Name=@p0 WHERE ID=@p1", pt.Name, pt.ID) > 0;
        }

        public bool DeletePrintTemplate(string id)
        {
            return SqlCommon.Execute("DELETE FROM Base_PrintTemplate WHERE ID=@p0", id) > 0;
        }

        public bool SavePrintTemplate(string id, byte[] b)
        {
            return SqlCommon.Execute("UPDATE Base_PrintTemplate SET Template=@p0 WHERE ID=@p1", b, id) > 0;
        }

        public void GetPrintTemplateFile(string id, string fileName)
        {
            // Expects the template ID to exist, since the Template bytes of the fetched row are
            // written straight to the file.
            File.WriteAllBytes(fileName, GetPrintTemplate(id).Template);
        }

        /// <summary>
        /// 个人过滤方案属于 pf.UserID(为空时为当前用户).
        /// </summary>
        public string AddPersonalFilter(PersonalFilter pf)
        {
            pf.ID = SqlCommon.NewID();
            // A caller can store a scheme for another user by setting UserID; otherwise the
            // context user owns it.
            pf.UserID = pf.UserID ?? context.UserID;
            SqlCommon.Insert("Base_PersonalFilter", pf);
            return pf.ID;
        }

        /// <summary>
        /// 当前用户在业务实体上的过滤方案.
        /// </summary>
        public IList<PersonalFilter> GetPersonalFilter(string BizEntityID)
        {
            // Restricted to the context user, so schemes of other users on the same entity never
            // appear.
            return SqlCommon.GetList<PersonalFilter>("SELECT * FROM Base_PersonalFilter WHERE BizEntityID=@p0 AND UserID=@p1 ORDER BY Name",
                BizEntityID, context.UserID);
        }

        public void DeletePersonalFilter(string BizEntityID)
        {
            // Removes every scheme the context user has on this entity, not a single scheme;
            // DeleteOnePersonalFilter removes one by ID.
            SqlCommon.Execute("DELETE FROM Base_PersonalFilter WHERE BizEntityID=@p0 AND UserID=@p1", BizEntityID, context.UserID);
        }

        public PersonalFilter GetOnePersonalFilter(string id)
        {
            return SqlCommon.GetOne<PersonalFilter>("SELECT * FROM Base_PersonalFilter WHERE ID=@p0", id);
        }

        public void DeleteOnePersonalFilter(string id)
        {
            SqlCommon.Execute("DELETE FROM Base_PersonalFilter WHERE ID=@p0", id);
        }

        /// <summary>
        /// 当前用户在业务实体上正在使用(IsCurrent)的过滤方案.
        /// </summary>
        public IList<PersonalFilter> GetCurrentPersonalFilter(string BizEntityID)
        {
            // Filters the already-loaded list in memory; more than one scheme can be marked
            // current.
            return ((List<PersonalFilter>)GetPersonalFilter(BizEntityID)).FindAll(f => f.IsCurrent);
        }

        public void UpdatePersonalFilter(PersonalFilter pf)
        {
            SqlCommon.Execute("UPDATE Base_PersonalFilter SET Name=@p0, Filter=@p1, IsCurrent=@p2 WHERE ID=@p3", pf.Name, pf.Filter, pf.IsCurrent, pf.ID);
        }

        /// <summary>
        /// 用户最近使用的 count 个业务实体(按日志 Base_Log 中的模块名): ID, Name, LogDate(最后使用时间).
        /// </summary>
        public DataTable GetRecentlyUse(string userName, int count)
        {
            // Links log rows to entities by matching ModuleName to the entity Name, keeps the
            // latest LogDate per entity and takes the first count by that date. Example: count 5
            // returns the five most recently logged entities.
            return SqlCommon.GetTable("SELECT TOP " + count + " e.ID, e.Name, MAX(l.LogDate) AS LogDate FROM Base_Log l " +
                "JOIN Base_BizEntity e ON e.Name=l.ModuleName WHERE l.UserName=@p0 GROUP BY e.ID, e.Name ORDER BY MAX(l.LogDate) DESC", userName);
        }
    }
}

/*
 * Saves and loads per-control UI settings for a business entity, optionally narrowed to one
 * business data, in Base_BizEntityUI. Rows get tree IDs under the entity ID, so ordering by ID
 * replays the order in which controls were saved; runtime readers then keep only the visible ones.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 业务实体的界面设定(Base_BizEntityUI): 每个控件一行, ID 依保存的顺序, Property 为控件属性值(ListStream)序列化的字节.
    /// </summary>
    public class BizEntityUIManager : IBizEntityUIManager
    {
        /// <summary>
        /// COALESCE makes a NULL BizDataID match an empty string, and every caller maps a null
        /// bizDataID to an empty string, so entity-level controls are found either way.
        /// </summary>
        private const string selectBizEntityUI = "SELECT * FROM Base_BizEntityUI WHERE BizEntityID=@p0 AND COALESCE(BizDataID,'')=@p1 ";

        public bool Insert(BizEntityUI bizEntityUI)
        {
            // The entity ID is the tree parent, so each new control gets the next ID under it and
            // ORDER BY ID gives save order.
            bizEntityUI.ID = SqlCommon.NewTreeID("Base_BizEntityUI", bizEntityUI.BizEntityID);
            // NULL 参数是 nvarchar, SQL Server 不能写入 image 列.
            bizEntityUI.Property = bizEntityUI.Property ?? new byte[0];
            return SqlCommon.Insert("Base_BizEntityUI", bizEntityUI) > 0;
        }

        public bool Delete(string bizEntityID, string bizDataID)
        {
            // Clears all controls of one entity and data pair, typically before the layout is
            // saved again.
            return SqlCommon.Execute("DELETE FROM Base_BizEntityUI WHERE BizEntityID=@p0 AND COALESCE(BizDataID,'')=@p1", bizEntityID, bizDataID ?? "") > 0;
        }

        public BizEntityUI GetByControlID(string bizEntityID, string controlID)
        {
            // Ignores BizDataID, so when several data of the entity hold the same ControlID, any
            // of them may be returned.
            return SqlCommon.GetOne<BizEntityUI>("SELECT * FROM Base_BizEntityUI WHERE BizEntityID=@p0 AND ControlID=@p1", bizEntityID, controlID);
        }

        public BizEntityUI GetByControlID(string bizEntityID, string bizDataID, string controlID)
        {
            return SqlCommon.GetOne<BizEntityUI>(selectBizEntityUI + "AND ControlID=@p2", bizEntityID, bizDataID ?? "", controlID);
        }

        public BizEntityUI GetByID(string id)
        {
            return SqlCommon.GetOne<BizEntityUI>("SELECT * FROM Base_BizEntityUI WHERE ID=@p0", id);
        }

        /// <summary>
        /// 运行时显示的控件(Visible).
        /// </summary>
        public IList<BizEntityUI> GetAllControl(string bizEntityID, string bizDataID)
        {
            // Same rows as the design view, with invisible controls removed in memory.
            return ((List<BizEntityUI>)GetAllControlForDesign(bizEntityID, bizDataID)).FindAll(c => c.Visible);
        }

        /// <summary>
        /// 设计时的所有控件, 按保存的顺序.
        /// </summary>
        public IList<BizEntityUI> GetAllControlForDesign(string bizEntityID, string bizDataID)
        {
            return SqlCommon.GetList<BizEntityUI>(selectBizEntityUI + "ORDER BY ID", bizEntityID, bizDataID ?? "");
        }

        public bool HasCustom(string bizEntityID, string bizDataID)
        {
            return GetAllControlForDesign(bizEntityID, bizDataID).Count > 0;
        }
    }
}

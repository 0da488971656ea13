using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 业务实体的界面设定(Base_BizEntityUI): 每个控件一行, ID 依保存的顺序, Property 为控件属性值(ListStream)序列化的字节.
    /// </summary>
    public class BizEntityUIManager : IBizEntityUIManager
    {
        private const string select = "SELECT * FROM Base_BizEntityUI WHERE BizEntityID=@p0 AND COALESCE(BizDataID,'')=@p1 ";

        public bool Insert(BizEntityUI bizEntityUI)
        {
            bizEntityUI.ID = SqlCommon.NewTreeID("Base_BizEntityUI", bizEntityUI.BizEntityID);
            // NULL 参数是 nvarchar, SQL Server 不能写入 image 列.
            bizEntityUI.Property = bizEntityUI.Property ?? new byte[0];
            return SqlCommon.Insert("Base_BizEntityUI", bizEntityUI) > 0;
        }

        public bool Delete(string bizEntityID, string bizDataID) => SqlCommon.Execute("DELETE FROM Base_BizEntityUI WHERE BizEntityID=@p0 AND COALESCE(BizDataID,'')=@p1", bizEntityID, bizDataID ?? "") > 0;

        public BizEntityUI GetByControlID(string bizEntityID, string controlID) => SqlCommon.GetOne<BizEntityUI>("SELECT * FROM Base_BizEntityUI WHERE BizEntityID=@p0 AND ControlID=@p1", bizEntityID, controlID);

        public BizEntityUI GetByControlID(string bizEntityID, string bizDataID, string controlID) => SqlCommon.GetOne<BizEntityUI>(select + "AND ControlID=@p2", bizEntityID, bizDataID ?? "", controlID);

        public BizEntityUI GetByID(string id) => SqlCommon.GetOne<BizEntityUI>("SELECT * FROM Base_BizEntityUI WHERE ID=@p0", id);

        // 运行时显示的控件(Visible).
        public IList<BizEntityUI> GetAllControl(string bizEntityID, string bizDataID) => ((List<BizEntityUI>)GetAllControlForDesign(bizEntityID, bizDataID)).FindAll(c => c.Visible);

        // 设计时的所有控件, 按保存的顺序.
        public IList<BizEntityUI> GetAllControlForDesign(string bizEntityID, string bizDataID) => SqlCommon.GetList<BizEntityUI>(select + "ORDER BY ID", bizEntityID, bizDataID ?? "");

        public bool HasCustom(string bizEntityID, string bizDataID) => GetAllControlForDesign(bizEntityID, bizDataID).Count > 0;
    }
}

using System;
using System.Collections.Generic;
using Pelleren.Business;
using Pelleren.DataAccess;

namespace Pelleren.Example
{
    /// <summary>
    /// A short tour of the business layer: creates a new database on the server of gmis.config,
    /// points gmis.config at it and runs a few business calls.
    /// </summary>
    class Program
    {
        static void Main()
        {
            DatabaseManager dm = new DatabaseManager();
            ConnectionPara conn = dm.GetConnectionPara();
            string name = "gmis_example_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            dm.CreateNewDatabase(conn.ServerName, conn.UserName, conn.Password, name, "", "admin", "admin");
            conn.DatabaseName = name;
            dm.SaveConnectionPara(conn);
            Console.WriteLine("数据库: " + dm.GetDatabaseName());

            // ==== 系统参数 ====
            SysParaManager spm = new SysParaManager();
            spm.Save(new SysPara { Name = "CompanyTitle", Value = "示例公司" });
            spm.Save(new SysPara { Name = "UpdateMustEqualsCreator", Value = "是" });
            foreach (KeyValuePair<string, object> para in spm.GetAll())
                Console.WriteLine("参数 " + para.Key + " = " + para.Value);

            // ==== 数据库备份 ====

            // ==== 数据实体 ====
            DataColumnManager dcm = new DataColumnManager(); string deID = new DataEntityManager().Insert(new DataEntity { Name = "客户", Code = "Customer", EntityClass = EntityClasses.BusinessEntity }, "");
            foreach (string c in new[] { "CName", "Phone" }) dcm.Insert(new DataColumn { DataEntityID = deID, Name = c, Code = c, DataType = DataTypes.VarChar, MaxLength = 50, AllowNull = true }); foreach (DataColumn dc in dcm.GetAll(deID)) Console.WriteLine("数据列 " + dcm.GetColumnInfo(dc.ID));

            // ==== 业务实体 ====

            // ==== 读取记录 ====

            // ==== 编辑记录 ====

            // ==== 登录 ====

            // ==== 附件 ====

            // ==== 业务查询 ====
            BizQueryManager bq = new BizQueryManager(); foreach (DataColumn dc in dcm.GetAll(deID)) if (!dc.SysColumn) bq.InsertBizQueryColumn(new BizQueryColumn { BizEntityID = "客户查询", DataColumnID = dc.ID, Aggregate = dc.Code == "Phone" ? "COUNT" : "" });
            System.Data.DataTable qt = bq.GetQueryData("客户查询", "", null).Tables[0]; Console.WriteLine("查询 " + qt.Rows.Count + " 行"); foreach (System.Data.DataRow r in qt.Rows) Console.WriteLine("  " + string.Join(", ", r.ItemArray));

            // ==== 触发器 ====

            // ==== 日志 ====

            // ==== 消息 ====

            // ==== 工作流 ====

            // ==== 业务流 ====

            // ==== 公文流 ====
        }
    }
}

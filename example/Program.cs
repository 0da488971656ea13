/*
 * Runs through the business layer once, from creating a database to starting three kinds of flow.
 * Each section builds on values made earlier, such as deID, be, recID and the Context user, so the
 * order matters. In particular, the login section must fill Context before the attachment, message
 * and flow sections read it.
 */
using System;
using System.Collections;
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
            // The name includes the time down to the second, so separate runs get separate
            // databases unless two start in the same second.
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
            dm.BackupDatabase(AppDomain.CurrentDomain.BaseDirectory + name + ".bak");
            // FileInfo.Length gives the size of the backup file in bytes.
            Console.WriteLine("备份文件: " + new System.IO.FileInfo(AppDomain.CurrentDomain.BaseDirectory + name + ".bak").Length + " 字节");

            // ==== 数据实体 ====
            DataColumnManager dcm = new DataColumnManager();
            string deID = new DataEntityManager().Insert(new DataEntity { Name = "客户", Code = "Customer", EntityClass = EntityClasses.BusinessEntity }, "");
            foreach (string c in new[] { "CName", "Phone" })
                dcm.Insert(new DataColumn { DataEntityID = deID, Name = c, Code = c, DataType = DataTypes.VarChar, MaxLength = 50, AllowNull = true });
            foreach (DataColumn dc in dcm.GetAll(deID))
                Console.WriteLine("数据列 " + dcm.GetColumnInfo(dc.ID));

            // ==== 业务实体 ====
            BizEntity be = new BizEntity { Name = "客户管理", EntityClass = EntityClasses.BusinessEntity };
            new BizEntityManager().Insert(be, "");
            BizData bd = new BizDataManager().Insert(new BizData { BizEntityID = be.ID, DataEntityID = deID, Name = "客户", IsPrimary = true });
            foreach (DataColumn dc in dcm.GetAll(deID))
                new BizColumnManager().Insert(new BizColumn { BizEntityID = be.ID, BizDataID = bd.ID, DataColumnID = dc.ID,
                    InCard = !dc.SysColumn, InList = true });
            foreach (BizColumn bc in new BizColumnManager().GetAll(bd.ID))
                Console.WriteLine("业务列 " + dcm.Get(bc.DataColumnID).Name + (bc.InCard ? " 卡片" : ""));

            // ==== 读取记录 ====
            BizInstance bi = new BizInstance();
            // Condition and ordering are passed as SQL fragments in [table].[column] form.
            foreach (System.Data.DataRow r in bi.GetDataByCondition("000002", "[角色].[角色编号] like '0%'", "[角色].[角色编号]").Tables[0].Rows)
                Console.WriteLine("角色 " + r["角色编号"] + " " + r["角色名称"]);

            // ==== 编辑记录 ====
            IList<DataColumn> cols = dcm.GetAll(deID);
            foreach (DataColumn dc in cols)
                dc.Value = dc.Code == "CName" ? "示例客户" : dc.Code == "Phone" ? "010-12345678" : null;
            // The returned record ID is used later for reading back, for attachments and for
            // nothing else in the workflow section, which uses its own keys.
            string recID = bi.Insert(deID, cols, null, null, null);
            System.Data.DataRow rec = bi.GetData(be.ID, recID).Tables[0].Rows[0];
            foreach (System.Data.DataColumn c in rec.Table.Columns)
                Console.WriteLine("记录 " + c.ColumnName + " = " + rec[c]);

            // ==== 登录 ====
            User admin = new UserManager().GetByName("admin");
            // Replaces the user's role list with this single role before saving.
            admin.RoleIDs = new List<string> { "000001" };
            new UserManager().Update(admin);
            Context.UserID = admin.ID;
            Context.UserName = admin.Name;
            // Runs after UserID and UserName are set and fills Context.RoleList, which the next
            // line prints.
            Login.InitContext();
            Console.WriteLine("登录 " + Context.UserName + " 角色: " + string.Join(", ", Context.RoleList.ConvertAll(r => r.RoleName)));

            // ==== 附件 ====
            string attach = AppDomain.CurrentDomain.BaseDirectory + name + ".txt";
            System.IO.File.WriteAllText(attach, "示例附件");
            // bi receives the logged-in context before the attachment is added.
            bi.SetContext(Context.Current);
            bi.InsertAttach(be.ID, recID, "说明", name + ".txt", attach, AttachType.File, false, "");
            foreach (System.Data.DataRow r in bi.GetAllAttach(be.ID, recID).Rows)
                Console.WriteLine("附件 " + r["AttachName"] + " " + r["FileName"] + " " + r["CreateBy"]);

            // ==== 业务查询 ====
            BizQueryManager bq = new BizQueryManager();
            foreach (DataColumn dc in dcm.GetAll(deID))
                if (!dc.SysColumn)
                    bq.InsertBizQueryColumn(new BizQueryColumn { BizEntityID = be.ID, DataColumnID = dc.ID, Aggregate = dc.Code == "Phone" ? "COUNT" : "" });
            System.Data.DataTable qt = bq.GetQueryData(be.ID, "", null).Tables[0];
            Console.WriteLine("查询 " + qt.Rows.Count + " 行");
            foreach (System.Data.DataRow r in qt.Rows)
                Console.WriteLine("  " + string.Join(", ", r.ItemArray));

            // ==== 触发器 ====
            string triggerSql = "SELECT '客户已存在' WHERE EXISTS (SELECT 1 FROM Customer WHERE CName={CName})";
            // bi.Execute takes parallel lists: each SQL string is paired with the list at the same
            // position, whose items fill @p0 to @p3.
            ArrayList sqls = new ArrayList { "INSERT INTO Base_Trigger (ID, BizEntityID, TriggerTiming, TriggerSql) VALUES (@p0, @p1, @p2, @p3)" };
            ArrayList paras = new ArrayList { new ArrayList { "t1", be.ID, "BeforeSave", triggerSql } };
            bi.Execute(sqls, paras);
            TriggerManager tm = new TriggerManager();
            string msg = tm.BeforeSave(be.ID, null, cols, null);
            // The second Insert runs only when BeforeSave returned an empty string; otherwise the
            // trigger's message is printed.
            Console.WriteLine("保存 " + (msg != "" ? "被触发器拒绝: " + msg : bi.Insert(deID, cols, null, null, null)));

            // ==== 日志 ====
            LogManager lm = new LogManager();
            lm.RegisterLog("admin", DateTime.Now.ToString(), "角色", "打开", "", "127.0.0.1");
            foreach (BizEntity e in lm.GetRecentlyLogByDate("admin"))
                Console.WriteLine("最近用过的模块: " + e.Name);

            // ==== 消息 ====
            UserMessageManager um = new UserMessageManager();
            um.SendMessage(Context.UserID, "示例消息", "000002", "", Context.Current);
            Console.WriteLine("未读消息: " + um.GetUnReadMessage(Context.UserID).Count);

            // ==== 工作流 ====
            string workflowID = new WorkflowManager().Insert(new Workflow { Name = "审批", BizEntityID = "000002" }, "");
            new WorkflowActionManager().Insert(new WorkflowAction { WorkflowID = workflowID, Name = "审批", Users = Context.UserID });
            WorkflowInstanceManager wim = new WorkflowInstanceManager();
            wim.SetContext(Context.Current);
            wim.CommitRow("000002", "R1", "");
            Console.WriteLine("工作流: " + wim.GetWorkflowResult("000002", "R1"));

            // ==== 业务流 ====
            Bizflow bf = new Bizflow { Name = "角色审批" };
            // bf.ID is read on the following line, after Insert has filled it in.
            new BizflowManager().Insert(bf, null);
            new BizflowActionManager().Insert(new BizflowAction { BizflowID = bf.ID, Name = "审批", Roles = "000001" });
            BizflowInstanceManager bim = new BizflowInstanceManager();
            bim.CommitRow("000002", "000001", bf);
            Console.WriteLine("业务流状态: " + bim.GetBizflowState(bf.ID, "000002", "000001"));

            // ==== 公文流 ====
            string officeflowID = new OfficeflowManager().Insert(new Officeflow { Title = "公文", CreateUser = Context.UserID });
            new OfficeflowActionManager().Insert(new OfficeflowAction { OfficeflowID = officeflowID, Name = "审核", Users = Context.UserID });
            // Commit and the later read use separate OfficeflowInstanceManager objects.
            new OfficeflowInstanceManager().Commit(officeflowID);
            Console.WriteLine("公文: " + new OfficeflowInstanceManager().GetOfficeflowInstance(officeflowID).State);
        }
    }
}

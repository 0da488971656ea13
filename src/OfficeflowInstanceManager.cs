/*
 * Business facade for running officeflow instances: instance details, the processing and processed
 * lists, commit, step processing and undo, suspension, reminders, paged DataSet queries and
 * attachments. Apart from GetOfficeflowActionState, which maps a state to display text locally,
 * each method calls the IOfficeflowInstanceManager held in oi and returns its result unchanged.
 * The class keeps no context of its own. SetContext hands the context straight to oi, so it
 * affects every later call made through the same instance.
 */
using System.Data;
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
	/// <summary>
	/// Facade over officeflow instances, their detail rows, reminders and attachments; every call
	/// except GetOfficeflowActionState is forwarded.
	/// </summary>
	public class OfficeflowInstanceManager
	{
		/// <summary>
		/// The single data-access manager for this instance; every forwarded call, SetContext
		/// included, goes through it.
		/// </summary>
		private IOfficeflowInstanceManager oi = BusinessFactory.CreateOfficeflowInstanceManager();

		public void SetContext(CurrentContext Context)
		{
			this.oi.SetContext(Context);
		}

		public Officeflow GetOfficeflowInstance(string id)
		{
			return this.oi.GetOfficeflowInstance(id);
		}

		public OfficeflowInstanceDetail GetOfficeflowInstanceDetail(string id)
		{
			return this.oi.GetOfficeflowInstanceDetail(id);
		}

		public IList<ProcessingOfficeflow> GetAllProcessingOfficeflow()
		{
			return this.oi.GetAllProcessingOfficeflow();
		}

		public IList<ProcessingOfficeflow> GetAllProcessingOfficeflow(string condition)
		{
			return this.oi.GetAllProcessingOfficeflow(condition);
		}

		public ProcessingOfficeflow GetProcessingOfficeflow(string id)
		{
			return this.oi.GetProcessingOfficeflow(id);
		}

		public void CheckProcessingOfficeflow()
		{
			this.oi.CheckProcessingOfficeflow();
		}

		public IList<ProcessingOfficeflow> GetAllProcessedOfficeflow()
		{
			return this.oi.GetAllProcessedOfficeflow();
		}

		public bool Commit(string officeflowID)
		{
			return this.oi.Commit(officeflowID);
		}

		public bool ProcessAction(OfficeflowInstanceDetail detail, string returnToAction)
		{
			return this.oi.ProcessAction(detail, returnToAction);
		}

		public bool SuspendOfficeflow(string officeflowID)
		{
			return this.oi.SuspendOfficeflow(officeflowID);
		}

		public bool UnSuspendOfficeflow(string officeflowID)
		{
			return this.oi.UnSuspendOfficeflow(officeflowID);
		}

		public bool UnProcessAction(OfficeflowInstanceDetail detail)
		{
			return this.oi.UnProcessAction(detail);
		}

		public void SendHurryInfo(OfficeflowHurryInfo officeflowHurryInfo)
		{
			this.oi.SendHurryInfo(officeflowHurryInfo);
		}

		public List<OfficeflowHurryInfo> GetHurryInfo(string officeflowID)
		{
			return this.oi.GetHurryInfo(officeflowID);
		}

		/// <summary>
		/// 用于页面显示当前处理状态
		/// </summary>
		public string GetOfficeflowActionState(EnumOfficeflowActionState state)
		{
			// States are tested one by one. Any value not listed, not only a finished one, falls
			// to the final branch and shows 【完成】. Each returned label is followed by a closing
			// quote and Enabled="False, so the text is shaped to sit inside a double-quoted
			// attribute, where it ends that value and adds a second attribute. For example,
			// Suspended gives 挂起" Enabled="False.
			if (state == EnumOfficeflowActionState.Backed)
				return "回退\" Enabled=\"False";
			else if (state == EnumOfficeflowActionState.Suspended)
				return "挂起\" Enabled=\"False";
			else if (state == EnumOfficeflowActionState.Vicariate)
				return "★请求加签★\" Enabled=\"False";
			else if (state == EnumOfficeflowActionState.Untreated)
				return "〖处理中〗\" Enabled=\"False";
            else if (state == EnumOfficeflowActionState.stop)
                return "【中止】\" Enabled=\"False";
            else
                return "【完成】\" Enabled=\"False";
		}


		#region 从实体类中读取数据
		/// <summary>
		/// 获得工作流实例的信息，工作流状态为：正在执行
		/// </summary>
        public DataSet GetProccessing(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
		{
            // Paged list query: all seven arguments, including the two out record counts, go to oi
            // unchanged. The sibling methods below differ only in which oi query they call.
            return oi.GetProccessing(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
		}

        public DataSet GetProccessed(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
		{
            return oi.GetProccessed(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
		}

        public DataSet GetUnCommited(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
		{
            return oi.GetUnCommited(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
		}

        public DataSet GetCommited(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
		{
            return oi.GetCommited(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
		}

        public DataSet GetAllProccessing(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
		{
            return oi.GetAllProccessing(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
		}

        public DataSet GetAll(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            return oi.GetAll(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
        }

		/// <summary>
		/// 保存工作流明细
		/// </summary>
		public bool Save(OfficeflowInstanceDetail detail)
		{
			// Saves a detail row through oi; unlike ProcessAction, it takes no return-to step.
			return this.oi.Save(detail);
		}
		#endregion

		#region 附件管理
		/// <summary>
		/// Attachment calls are keyed either by attachment id (delete, get) or by officeflow id
		/// (list all).
		/// </summary>
		public bool InsertAttach(OfficeflowAttach attach)
		{
			return this.oi.InsertAttach(attach);
		}

		public bool DeleteAttach(string id)
		{
			return this.oi.DeleteAttach(id);
		}

		public List<OfficeflowAttach> GetAllAttach(string officeflowID)
		{
			return this.oi.GetAllAttach(officeflowID);
		}

		public OfficeflowAttach GetAttach(string id)
		{
			return this.oi.GetAttach(id);
		}
		#endregion
        #region 获取工作流条件绑定的部分
        public string GetCondition(string condition)
        {
            // Passes the condition text to oi and returns the string oi builds; nothing is parsed
            // here.
            return this.oi.GetCondition(condition);
        }
        #endregion

		//生成对表单添加的快捷方式的界面
		public Dictionary<string, string> GetOfficeflow(string bizEntityID, string keyValue)
		{
           
			// Returns oi's string-to-string dictionary for the given entity and key value as is.
			return oi.GetOfficeflow(bizEntityID,keyValue);
		}

		public void SetProcessingStatus(string detailID, string status)
		{
			// Forwards the detail id and status string. No result comes back, so callers cannot
			// tell from this call whether the status changed.
			oi.SetProcessingStatus(detailID, status);
		}
	}
}

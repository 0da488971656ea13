/*
 * Business-layer wrapper for queued, sent and failed messages. Nearly every method passes its
 * arguments to an IMessageSendManager obtained from BusinessFactory and returns its result
 * unchanged. The one method with logic of its own stores a received text message: it fills the
 * column list of a generic entity and inserts it through BizInstance. No call order is needed, and
 * SetContext only replaces the locally held context.
 */
using System;
using System.Collections.Generic;
using Pelleren.DataAccess;
using System.Data;
using DataColumn = Pelleren.DataAccess.DataColumn;

namespace Pelleren.Business
{
	public class MessageSendManager
	{
		private IMessageSendManager msm = BusinessFactory.CreateMessageSendManager();
		private CurrentContext Context = new CurrentContext();

		/// <summary>
		/// Stores the context on this instance only; unlike QuerySolutionManager.SetContext, it
		/// does not pass the context on to msm.
		/// </summary>
		public void SetContext(CurrentContext Context)
		{
			this.Context = Context;
		}

		/// <summary>
		/// 获取所有消息
		/// </summary>
		public List<MessageSend> GetMessage(MessageType messageType, string beginDate, string endDate)
		{
			return msm.GetMessage(messageType, beginDate, endDate);
		}

        public List<MessageSend> GetSystemMessage(string beginDate, string endDate, string userName) {
            return msm.GetSystemMessage(beginDate, endDate, userName);
        }

		/// <summary>
		/// 获取手机消息 消息发送方式：0短消息、1邮件、2短信
		/// </summary>
		public MessageSend GetOneMessage(MessageType messageType, string beginDate, string endDate)
		{
			return msm.GetOneMessage(messageType, beginDate, endDate);
		}

		public bool SendComplete(List<MessageSend> successSendList, List<MessageSend> errorSendList)
		{
			return msm.SendComplete(successSendList, errorSendList);
		}

		public bool InsertMessage(List<MessageSend> list)
		{
			return msm.InsertMessage(list);
		}

		public string InsertMessage(MessageSend ms)
		{
			return msm.InsertMessage(ms);
		}

		public List<MessageSend> GetSuccessSendMessage(string beginDate, string endDate)
		{
			return msm.GetSuccessSendMessage(beginDate, endDate);
		}

		public List<MessageSend> GetErrorSendMessage(string beginDate, string endDate)
		{
			return msm.GetErrorSendMessage(beginDate, endDate);
		}

		public MessageSend GetErrorSendMessage(string id)
		{
			return msm.GetErrorSendMessage(id);
		}

		public bool DeleteSuccessSendMessage(string beginDate, string endDate)
		{
			return msm.DeleteSuccessSendMessage(beginDate, endDate);
		}

		public bool DeleteErrorSendMessage(string beginDate, string endDate)
		{
			return msm.DeleteErrorSendMessage(beginDate, endDate);
		}

		public bool ReSendMessage(List<MessageSend> list)
		{
			return msm.ReSendMessage(list);
		}
     
		#region 从实体类中读取数据
		/// <summary>
		/// Paged query: pageSize and currentPage are passed through, and both record counts come
		/// back from msm through the out parameters.
		/// </summary>
		public DataSet GetSuccessSendMessage(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord,out int realRecord)
		{
			return msm.GetSuccessSendMessage(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
		}

		public DataSet GetErrorSendMessage(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord,out int realRecord)
	{
		return msm.GetErrorSendMessage(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
	}
		#endregion

		#region 接收短信
		/// <summary>
		/// Fetches the column list of entity 000018 and sets Value on each column whose Code
		/// matches SMSNumber, Mobile, ReceiveDate or Content, ignoring case, then inserts the list.
		/// Columns with other codes keep the Value returned by GetAll. If no column carries one of
		/// the four codes, that argument is dropped without error. Every value, the date included,
		/// is stored as the given string.
		/// </summary>
		public void InsertSMSReceive(string smsNumber, string mobile, string receiveDate, string content)
		{
			DataColumnManager dcmanager = new DataColumnManager();
			BizInstance biz = new BizInstance();
			IList<DataColumn> colList = dcmanager.GetAll("000018");
			foreach (DataColumn col in colList)
			{
				if (col.Code.Equals("SMSNumber", StringComparison.OrdinalIgnoreCase))
				{
					col.Value = smsNumber;
				}

				if (col.Code.Equals("Mobile", StringComparison.OrdinalIgnoreCase))
				{
					col.Value = mobile;
				}

				if (col.Code.Equals("ReceiveDate", StringComparison.OrdinalIgnoreCase))
				{
					col.Value = receiveDate;
				}

				if (col.Code.Equals("Content", StringComparison.OrdinalIgnoreCase))
				{
					col.Value = content;
				}
			}

			// The entity ID here matches the one given to GetAll above, so the filled columns
			// belong to the entity being inserted.
			biz.Insert("000018", colList, "", new System.Collections.ArrayList(), new System.Collections.ArrayList());
		}
		#endregion
	}
}

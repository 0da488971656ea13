/*
 * Forwards user operations to an IUserManager created by BusinessFactory. These include insert,
 * update and delete; lookups by ID, name, mobile, email or Weixin user ID; role, organisation and
 * online lists; and password, failed-login, notebook and Weixin-binding updates. SetContext stores
 * the context and passes it to the delegate. Insert, Update and Delete here do not call CheckAdd,
 * CheckUpdate or CheckDelete, so callers run a check separately before the matching write.
 */
using System.Collections.Generic;
using Pelleren.Common;
using Pelleren.DataAccess;
using Pelleren.SqlServer;

namespace Pelleren.Business
{
    public class UserManager
    {
        private IUserManager um = BusinessFactory.CreateUserManager();
        /// <summary>
        /// Keeps the context last given to SetContext; it starts as a new CurrentContext.
        /// </summary>
        private CurrentContext Context = new CurrentContext();
        public void SetContext(CurrentContext Context)
        {
            this.Context = Context;
            um.SetContext(Context);
        }

        public bool Insert(User user)
        {
            // Returns the delegate's success flag as is; no validation happens in this class.
            return um.Insert(user);
        }

        public bool Update(User user)
        {
            return um.Update(user);
        }


        public bool Delete(string id)
        {
            return um.Delete(id);
        }

        public string GetLastPCIP(string userID)
        {
            return um.GetLastPCIP(userID);
        }

        /// <summary>
        /// 最后一次机器IP
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="ip"></param>
        public void SaveLastPCIP(string userID,string ip)
        {
            um.SaveLastPCIP(userID, ip);
        }

        /// <summary>
        /// 取所有注册用户
        /// </summary>
        public IList<User> GetAll()
        {
            return um.GetAll();
        }

        public IList<User> GetAllByRole(string roleID)
        {
            return um.GetAllByRole(roleID);
        }

        /// <summary>
        /// 取所有注册用户，按照Name进行排序
        /// </summary>
        public IList<User> GetAllOrderName()
        {
            return um.GetAllOrderName();
        }

        /// <summary>
        /// 取所有注册用户
        /// </summary>
        public IList<User> GetAll(string org)
        {
            return um.GetAll(org);
        }

        /// <summary>
        /// 根据过滤条件取注册用户
        /// </summary>
        public IList<User> GetByCondition(string condition)
        {
            // The condition string goes to the delegate unchanged; no quoting or checking is done
            // here.
            return um.GetByCondition(condition);
        }

        /// <summary>
        /// 按主键GetUser
        /// </summary>
        public User Get(string id)
        {
            return um.Get(id);
        }

        /// <summary>
        /// 根据名称返回该用户的对象数据
        /// </summary>
        public User GetByName(string name)
        {
            return um.GetByName(name);
        }

        /// <summary>
        /// 根据手机号返回该用户的对象数据
        /// </summary>
        public User GetByMobile(string mobile)
        {
            return um.GetByMobile(mobile);
        }

        /// <summary>
        /// 根据Email返回用户的对象数据
        /// </summary>
        public User GetByEmail(string email)
        {
            return um.GetByEmail(email);
        }

        public User GetByWeixinUserID(string weixinUserID)
        {
            return um.GetByWeixinUserID(weixinUserID);
        }

        /// <summary>
        /// 检查是否允许Add
        /// </summary>
        public string CheckAdd(User user)
        {
            // The returned string comes from the delegate, and this class gives it no meaning of
            // its own.
            return um.CheckAdd(user);
        }

        /// <summary>
        /// 检查是否允许Update
        /// </summary>
        public string CheckUpdate(User user)
        {
            return um.CheckUpdate(user);
        }

        /// <summary>
        /// 检查是否允许Delete
        /// </summary>
        public string CheckDelete(string id)
        {
            return um.CheckDelete(id);
        }

        /// <summary>
        /// New一个ID
        /// </summary>
        public string NewID()
        {
            // The new ID comes from the delegate; this method inserts nothing.
            return um.NewID();
        }

        public IList<User> GetAllOnline()
        {
            return um.GetAllOnline();
        }

        public bool IsManager(string userID)
        {
            return um.IsManager(userID);
        }

        /// <summary>
        /// UpdatePassword and ResetPassword take the same arguments but call different delegate
        /// methods, so which one is chosen matters.
        /// </summary>
        public bool UpdatePassword(string id, string password)
        {
            return um.UpdatePassword(id, password);
        }

        public bool ResetPassword(string id, string password)
        {
            return um.ResetPassword(id, password);
        }

        public User GetManager()
        {
            return um.GetManager();
        }

        public string GetNoteBook(string userID)
        {
            return um.GetNoteBook(userID);
        }

        public void UpdateNoteBook(string userID, string notebook)
        {
            um.UpdateNoteBook(userID, notebook);
        }

        public int GetUserQty()
        {
            return um.GetUserQty();
        }

        /// <summary>
        /// 复制XML
        /// </summary>
        /// <param name="fromUserID"></param>
        /// <param name="toUserID"></param>
        public void CopyCustom(string fromUserID, string toUserID)
        {
            // Copies from fromUserID to toUserID, in that order; swapping the arguments reverses
            // the copy.
            um.CopyCustom(fromUserID, toUserID);
        }
        /// <summary>
        /// 密码错误增加次数
        /// </summary>
        /// <param name="userID"></param>
        public void UpdatePwdCount(string userID)
        {
            // Called after a failed login; LoginSuccess is the delegate call for the success path.
            um.UpdatePwdCount(userID);
        }
        /// <summary>
        /// 重置登录错误次数为0;账号最后登录时间为现在
        /// </summary>
        /// <param name="userID"></param>
        public void LoginSuccess(string userID)
        {
            um.LoginSuccess(userID);
        }
        /// <summary>
        /// 和微信建立绑定关系
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="weixinUserID"></param>
        public void BindWxUser(string userID, string weixinUserID)
        {
            um.BindWxUser(userID, weixinUserID);
        }

        public void UnBindWxUser(string userID)
        {
            // Takes only userID, unlike BindWxUser, which also needs the Weixin user ID.
            um.UnBindWxUser(userID);
        }
    }
}

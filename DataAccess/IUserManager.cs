/*
 * Declares user storage and account upkeep: insert, update and delete with string Check members,
 * and lookups by id, name, mobile, email or Weixin user id. It also lists users by role or org
 * string and handles password update and reset, login bookkeeping, a per-user notebook and last PC
 * IP, and binding or unbinding a Weixin user. A CurrentContext is supplied through SetContext.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface IUserManager
    {
        void SetContext(CurrentContext Context);
        bool Insert(User user);
        bool Update(User user);
        bool Delete(string id);
        string GetLastPCIP(string userID);
        void SaveLastPCIP(string userID, string ip);
        IList<User> GetAll();
        IList<User> GetAllByRole(string roleID);
        IList<User> GetAllOrderName();
        IList<User> GetAll(string org);
        IList<User> GetByCondition(string condition);
        User Get(string id);
        User GetByName(string name);
        User GetByMobile(string mobile);
        User GetByEmail(string email);
        User GetByWeixinUserID(string weixinUserID);
        string CheckAdd(User user);
        string CheckUpdate(User user);
        string CheckDelete(string id);
        string NewID();
        IList<User> GetAllOnline();
        bool IsManager(string userID);
        bool UpdatePassword(string id, string password);
        bool ResetPassword(string id, string password);
        User GetManager();
        string GetNoteBook(string userID);
        void UpdateNoteBook(string userID, string notebook);
        int GetUserQty();
        void CopyCustom(string fromUserID, string toUserID);
        void UpdatePwdCount(string userID);
        void LoginSuccess(string userID);
        void BindWxUser(string userID, string weixinUserID);
        void UnBindWxUser(string userID);
    }
}

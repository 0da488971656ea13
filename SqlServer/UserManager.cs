// AUTO-STUB
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataRow = Pelleren.DataAccess.DataRow;

namespace Pelleren.SqlServer
{
    public class UserManager : IUserManager
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public bool Insert(User user)
        {
            throw new NotImplementedException();
        }
        public bool Update(User user)
        {
            throw new NotImplementedException();
        }
        public bool Delete(string id)
        {
            throw new NotImplementedException();
        }
        public string GetLastPCIP(string userID)
        {
            throw new NotImplementedException();
        }
        public void SaveLastPCIP(string userID, string ip)
        {
            throw new NotImplementedException();
        }
        public IList<User> GetAll()
        {
            throw new NotImplementedException();
        }
        public IList<User> GetAllByRole(string roleID)
        {
            throw new NotImplementedException();
        }
        public IList<User> GetAllOrderName()
        {
            throw new NotImplementedException();
        }
        public IList<User> GetAll(string org)
        {
            throw new NotImplementedException();
        }
        public IList<User> GetByCondition(string condition)
        {
            throw new NotImplementedException();
        }
        public User Get(string id)
        {
            throw new NotImplementedException();
        }
        public User GetByName(string name)
        {
            throw new NotImplementedException();
        }
        public User GetByMobile(string mobile)
        {
            throw new NotImplementedException();
        }
        public User GetByEmail(string email)
        {
            throw new NotImplementedException();
        }
        public User GetByWeixinUserID(string weixinUserID)
        {
            throw new NotImplementedException();
        }
        public string CheckAdd(User user)
        {
            throw new NotImplementedException();
        }
        public string CheckUpdate(User user)
        {
            throw new NotImplementedException();
        }
        public string CheckDelete(string id)
        {
            throw new NotImplementedException();
        }
        public string NewID()
        {
            throw new NotImplementedException();
        }
        public IList<User> GetAllOnline()
        {
            throw new NotImplementedException();
        }
        public bool IsManager(string userID)
        {
            throw new NotImplementedException();
        }
        public bool UpdatePassword(string id, string password)
        {
            throw new NotImplementedException();
        }
        public bool ResetPassword(string id, string password)
        {
            throw new NotImplementedException();
        }
        public User GetManager()
        {
            throw new NotImplementedException();
        }
        public string GetNoteBook(string userID)
        {
            throw new NotImplementedException();
        }
        public void UpdateNoteBook(string userID, string notebook)
        {
            throw new NotImplementedException();
        }
        public int GetUserQty()
        {
            throw new NotImplementedException();
        }
        public void CopyCustom(string fromUserID, string toUserID)
        {
            throw new NotImplementedException();
        }
        public void UpdatePwdCount(string userID)
        {
            throw new NotImplementedException();
        }
        public void LoginSuccess(string userID)
        {
            throw new NotImplementedException();
        }
        public void BindWxUser(string userID, string weixinUserID)
        {
            throw new NotImplementedException();
        }
        public void UnBindWxUser(string userID)
        {
            throw new NotImplementedException();
        }
    }
}

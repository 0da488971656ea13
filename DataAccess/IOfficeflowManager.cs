using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace Pelleren.DataAccess
{
    public interface IOfficeflowManager
    {
        string Insert(Officeflow officeflow);
        bool Update(Officeflow officeflow);
        bool Delete(string id);
        bool SaveXoml(string id, string xoml);
        bool AddSign(string currentAction, Officeflow officeflow, List<string> users, bool serial);
    }
}

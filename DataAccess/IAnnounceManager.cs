using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace Pelleren.DataAccess
{
    public interface IAnnounceManager
    {
        IList<Announce> GetAll();
    }
}

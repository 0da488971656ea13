/*
 * Lists every announcement with the newest PublishDate first, without filtering by user;
 * AlertManager counts this list for its login message.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 公告(Base_Announce).
    /// </summary>
    public class AnnounceManager : IAnnounceManager
    {
        public IList<Announce> GetAll()
        {
            return SqlCommon.GetList<Announce>("SELECT * FROM Base_Announce ORDER BY PublishDate DESC");
        }
    }
}

/*
 * Data holder for one announcement, the element type of IAnnounceManager.GetAll; an unset
 * PublishDate reads DateTime.MinValue.
 */
using System;

namespace Pelleren.DataAccess
{
    /// <summary>
    /// 公告.
    /// </summary>
    public class Announce
    {
        public string ID { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string Publisher { get; set; }
        public DateTime PublishDate { get; set; }
    }
}

/*
 * Records one message sent on a flow instance: the sending user, its text and SendDate.
 */
using System;

namespace Pelleren.DataAccess
{
    public class BizflowHurryInfo
    {
        public string ID { get; set; }
        public string BizflowInstanceID { get; set; }
        public string UserID { get; set; }
        public string Content { get; set; }
        public DateTime SendDate { get; set; }
    }
}

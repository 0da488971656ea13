/*
 * A hurry record on an office flow: user ID, text and send time.
 */
using System;

namespace Pelleren.DataAccess
{
    public class OfficeflowHurryInfo
    {
        public string ID { get; set; }
        public string OfficeflowID { get; set; }
        public string UserID { get; set; }
        public string Content { get; set; }
        public DateTime SendDate { get; set; }
    }
}

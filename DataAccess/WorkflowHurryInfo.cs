/*
 * A hurry record on a workflow instance: user ID, text and send time.
 */
using System;

namespace Pelleren.DataAccess
{
    public class WorkflowHurryInfo
    {
        public string ID { get; set; }
        public string WorkflowInstanceID { get; set; }
        public string UserID { get; set; }
        public string Content { get; set; }
        public DateTime SendDate { get; set; }
    }
}

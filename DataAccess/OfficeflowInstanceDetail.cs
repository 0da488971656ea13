/*
 * One handler's entry on an office flow step: the step ID and name, the user, a state and result
 * text, a sign order, a creation time and a nullable processing time.
 */
using System;

namespace Pelleren.DataAccess
{
    public class OfficeflowInstanceDetail
    {
        public string ID { get; set; }
        public string OfficeflowID { get; set; }
        public string ActionID { get; set; }
        public string ActionName { get; set; }
        public string UserID { get; set; }
        public EnumOfficeflowActionState State { get; set; }
        public string Result { get; set; }
        /// <summary>会签次序: 同一步中次序小的处理完, 次序大的才是待办</summary>
        public int SignOrder { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime? ProcessDate { get; set; }
    }
}

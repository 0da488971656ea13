/*
 * Header of an office flow: title, content, a linked business record through BizEntityID plus
 * KeyValue, its Xoml text, a state, the creator and the creation time.
 */
using System;

namespace Pelleren.DataAccess
{
    public class Officeflow
    {
        public string ID { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string BizEntityID { get; set; }
        public string KeyValue { get; set; }
        public string Xoml { get; set; }
        public EnumOfficeflowActionState State { get; set; }
        public string CreateUser { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>未提交为 null</summary>
        public DateTime? CommitDate { get; set; }
    }
}

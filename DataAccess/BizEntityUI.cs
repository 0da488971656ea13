/*
 * Describes one control on a business entity's form, keyed by entity, BizData set and ControlID,
 * with its parent control and visibility.
 */
namespace Pelleren.DataAccess
{
    public class BizEntityUI
    {
        public string ID { get; set; }
        public string BizEntityID { get; set; }
        public string BizDataID { get; set; }
        public string ControlID { get; set; }
        public string ControlType { get; set; }
        public string ParentControlID { get; set; }
        public bool Visible { get; set; }
        /// <summary>
        /// Raw bytes whose layout this type does not define; null until set.
        /// </summary>
        public byte[] Property { get; set; }
    }
}

/*
 * One ordered part of a DataColumn's code rule, with RuleType and RuleValue as free text and
 * OrderNo giving its place.
 */
namespace Pelleren.DataAccess
{
    public class DataColumnCodeRule
    {
        public string ID { get; set; }
        public string DataColumnID { get; set; }
        public int OrderNo { get; set; }
        public string RuleType { get; set; }
        public string RuleValue { get; set; }
    }
}

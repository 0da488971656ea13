/*
 * One column pair of a join, tied to its BizQueryDataRelation by ID; a join on several columns
 * needs several of these.
 */
namespace Pelleren.DataAccess
{
    public class BizQueryColumnRelation
    {
        public string ID { get; set; }
        public string BizQueryDataRelationID { get; set; }
        public string FromColumnID { get; set; }
        public string ToColumnID { get; set; }
    }
}

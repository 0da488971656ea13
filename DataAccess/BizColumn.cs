/*
 * Links a business entity and one BizData set to a DataColumn by ID, with view flags, a page
 * group, an order and a default value; IBizColumnManager stores and fetches it.
 */
namespace Pelleren.DataAccess
{
    public class BizColumn
    {
        public string ID { get; set; }
        public string BizEntityID { get; set; }
        public string BizDataID { get; set; }
        public string DataColumnID { get; set; }
        public bool InCard { get; set; }
        public bool InList { get; set; }
        public string PageGroup { get; set; }
        public int OrderNo { get; set; }
        public string DefaultValue { get; set; }
        public bool IsNavigate { get; set; }
    }
}

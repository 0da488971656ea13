/*
 * Ties a business entity to one data entity by ID, with a name, a primary flag, an order and
 * OrderBy text; IBizDataManager stores and fetches it.
 */
namespace Pelleren.DataAccess
{
    public class BizData
    {
        public string ID { get; set; }
        public string BizEntityID { get; set; }
        public string DataEntityID { get; set; }
        public string Name { get; set; }
        public bool IsPrimary { get; set; }
        public int OrderNo { get; set; }
        public string OrderBy { get; set; }
    }
}

/*
 * Ties Script text to one DataColumn within a business entity; the type only stores the text.
 */
namespace Pelleren.DataAccess
{
    public class ColumnEvent
    {
        public string ID { get; set; }
        public string BizEntityID { get; set; }
        public string DataColumnID { get; set; }
        public string Script { get; set; }
    }
}

/*
 * Inside this namespace the name resolves to this type before System.Data.DataRow, so
 * IBizInstance's DataRow parameters mean this type.
 */
namespace Pelleren.DataAccess
{
    /// <summary>
    /// 明细表中的一行: 数据实体与行的ID.
    /// </summary>
    public class DataRow
    {
        public string DataEntityID { get; set; }
        public string ID { get; set; }
    }
}

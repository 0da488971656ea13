/*
 * Plain data holder for one alert, the element type of IAlertManager.GetAlertInfo; an unset Count
 * reads 0 and unset strings read null.
 */
namespace Pelleren.DataAccess
{
    /// <summary>
    /// 提醒: 业务实体上的条件, 及满足条件的记录数.
    /// </summary>
    public class AlertInfo
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string BizEntityID { get; set; }
        public string Condition { get; set; }
        public string UserID { get; set; }
        public int Count { get; set; }
    }
}

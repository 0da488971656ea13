/*
 * Reset period choices None, Year, Month and Day, valued 0 to 3.
 */
namespace Pelleren.DataAccess
{
    /// <summary>
    /// 单据编号的流水号重新计数的周期.
    /// </summary>
    public enum IncreaseRules
    {
        None,
        Year,
        Month,
        Day
    }
}

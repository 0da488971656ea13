/*
 * Per-detail step states valued 0 to 6 in declared order; 处理中 (0) is what an unset field reads,
 * and inserting a member renumbers every later one.
 */
namespace Pelleren.DataAccess
{
    public enum BizflowActionState
    {
        处理中,
        完成,
        拒绝,
        挂起,
        请求加操作人,
        中止,
        未提交
    }
}

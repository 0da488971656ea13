/*
 * Step states: processing, agreed, disagreed, suspended, handler requested, aborted; valued 0 to
 * 5.
 */
namespace Pelleren.DataAccess
{
    public enum WorkflowActionState
    {
        处理中,
        同意,
        不同意,
        挂起,
        请求加处理人,
        中止
    }
}

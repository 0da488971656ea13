/*
 * Overall flow instance states, Processing to None, valued 0 to 5; an unset BizflowInstance.State
 * therefore reads Processing.
 */
namespace Pelleren.DataAccess
{
    public enum BizflowState
    {
        Processing,
        Completed,
        Suspended,
        Aborted,
        Refused,
        None
    }
}

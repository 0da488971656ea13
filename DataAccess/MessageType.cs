/*
 * Channel kinds for MessageSend; SMS is the only member, valued 0.
 */
namespace Pelleren.DataAccess
{
    public enum MessageType
    {
        SMS
    }
}

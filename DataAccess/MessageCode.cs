/*
 * Message kinds used by UserMessageSet; Message is the only member, valued 0.
 */
namespace Pelleren.DataAccess
{
    public enum MessageCode
    {
        Message
    }
}

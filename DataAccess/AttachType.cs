/*
 * Attachment kind taken by IBizInstance.InsertAttach; File is the only member, has value 0, and is
 * therefore also the default.
 */
namespace Pelleren.DataAccess
{
    public enum AttachType
    {
        File
    }
}

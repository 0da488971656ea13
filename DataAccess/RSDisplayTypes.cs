/*
 * Three display modes, Text, List and Tree, valued 0 to 2.
 */
namespace Pelleren.DataAccess
{
    public enum RSDisplayTypes
    {
        Text,
        List,
        Tree
    }
}

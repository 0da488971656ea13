/*
 * Column types valued 0 to 10 in declared order, with STRING, NUMBER and BLOB as aliases equal to
 * VarChar (0), Decimal (3) and Blob (8); because an alias and its original share a value,
 * Enum.ToString may print either name.
 */
namespace Pelleren.DataAccess
{
    public enum DataTypes
    {
        VarChar,
        LargeString,
        Integer,
        Decimal,
        DATE,
        YesOrNo,
        Boolean,
        Binary,
        Blob,
        Image,
        Ref,
        STRING = VarChar,
        NUMBER = Decimal,
        BLOB = Blob
    }
}

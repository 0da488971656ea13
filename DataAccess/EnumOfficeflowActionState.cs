/*
 * Six states valued 0 to 5 in declared order; Untreated is the default of an unset field.
 */
namespace Pelleren.DataAccess
{
    public enum EnumOfficeflowActionState
    {
        Untreated,
        Agreed,
        Backed,
        Suspended,
        Vicariate,
        stop
    }
}

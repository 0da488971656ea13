namespace Pelleren.DataAccess
{
    public enum IncreaseRules
    {
        None
    }
}

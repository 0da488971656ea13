namespace Pelleren.DataAccess
{
    public enum BizflowState
    {
        Processing
    }
}

namespace Pelleren.Common
{
    /// <summary>
    /// Pelleren.Common 与 Pelleren.Common.Utility 两个命名空间只为业务层的 using Pelleren.Common; 与 using Pelleren.Common.Utility; 而存在.
    /// </summary>
    public class CommonPlaceholder
    {
    }
}

namespace Pelleren.Common.Utility
{
    public class UtilityPlaceholder
    {
    }
}

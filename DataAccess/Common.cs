namespace Pelleren.Common { public class CommonPlaceholder {} }
namespace Pelleren.Common.Utility { public class UtilityPlaceholder {} }

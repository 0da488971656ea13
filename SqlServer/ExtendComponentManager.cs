/*
 * Stores one extend-component row per business entity in Base_ExtendComponent; Get, Update and
 * Delete all key on BizEntityID. Insert and Delete report whether any row was affected.
 */
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 业务实体的扩展组件, 每个业务实体一个.
    /// </summary>
    public class ExtendComponentManager : IExtendComponentManager
    {
        public ExtentComponent Get(string bizEntityID)
        {
            return SqlCommon.GetOne<ExtentComponent>("SELECT * FROM Base_ExtendComponent WHERE BizEntityID=@p0", bizEntityID);
        }

        public bool Insert(ExtentComponent extendComponent)
        {
            // No ID is generated here, so BizEntityID must already be set on the object.
            return SqlCommon.Insert("Base_ExtendComponent", extendComponent) > 0;
        }

        public bool Update(ExtentComponent extendComponent)
        {
            return SqlCommon.Update("Base_ExtendComponent", extendComponent, "BizEntityID");
        }

        public bool Delete(string bizEntityID)
        {
            return SqlCommon.Execute("DELETE FROM Base_ExtendComponent WHERE BizEntityID=@p0", bizEntityID) > 0;
        }
    }
}

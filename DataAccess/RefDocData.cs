/*
 * Column data for one record of a business entity, as a flat List or as ListMultiTable nested
 * three levels deep.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public class RefDocData
    {
        public string BizEntityID { get; set; }
        public string ID { get; set; }
        public IList<DataColumn> List { get; set; }
        public List<List<List<DataColumn>>> ListMultiTable { get; set; }
    }
}

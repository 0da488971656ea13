/*
 * Holds two RefDoc lists, kept apart as RefDocFrom and RefDocTo.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public class RefDocQueryResult
    {
        public IList<RefDoc> RefDocFrom { get; set; }
        public IList<RefDoc> RefDocTo { get; set; }
    }
}

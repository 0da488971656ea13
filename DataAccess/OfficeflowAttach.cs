/*
 * A file attached to an office flow, held whole as a byte array with its name.
 */
using System;

namespace Pelleren.DataAccess
{
    public class OfficeflowAttach
    {
        public string ID { get; set; }
        public string OfficeflowID { get; set; }
        public string FileName { get; set; }
        public byte[] Content { get; set; }
        public DateTime CreateDate { get; set; }
    }
}

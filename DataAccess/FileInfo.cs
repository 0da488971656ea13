/*
 * Holds a file's name, server path, hash, creation time and length, plus an Offset and a Data byte
 * array; its name matches System.IO.FileInfo, so code importing both namespaces must qualify it.
 */
using System;

namespace Pelleren.DataAccess
{
    public class FileInfo
    {
        public string Name { get; set; }
        public string ServerPath { get; set; }
        public string Hash { get; set; }
        public DateTime CreateTime { get; set; }
        public long Length { get; set; }
        public long Offset { get; set; }
        public byte[] Data { get; set; }
    }
}

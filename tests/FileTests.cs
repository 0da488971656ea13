/*
 * Covers FileManager's chunked upload and download by offset, along with copying, hashing, listing
 * and deleting under a random temp directory. It also checks how XmlFiles answers for nodes that
 * are missing.
 */
using System.IO;
using System.Linq;
using Pelleren.Business;
using Xunit;
using FileInfo = Pelleren.DataAccess.FileInfo;

namespace Pelleren.Tests
{
    public class FileTests
    {
        /// <summary>
        /// 以 \ 拼接的路径靠 MONO_IOMAP=all
        /// </summary>
        [Fact]
        public void UploadDownloadListCopyDelete()
        {
            FileManager fm = new FileManager();
            string dir = Path.GetTempPath() + Path.GetRandomFileName();
            // A file not yet on disk yields null rather than an empty FileInfo.
            Assert.Null(fm.GetFiles("a", dir));
            FileInfo fi = new FileInfo { Name = "a", ServerPath = dir, Data = new byte[] { 1, 2, 3 } };
            // Each upload writes Data at Offset and returns the new end position: 0+3=3, then
            // 3+2=5. Sending the same two bytes again at offset 3 overwrites them, and the end
            // stays at 5.
            Assert.Equal(3, fm.UplodaFile(fi).Offset);
            fi = fm.GetFiles("a", dir);
            Assert.Equal(3, fi.Offset);
            fi.Data = new byte[] { 4, 5 };
            Assert.Equal(5, fm.UplodaFile(fi).Offset);
            fi.Offset = 3;
            fi.Data = new byte[] { 4, 5 };
            Assert.Equal(5, fm.UplodaFile(fi).Offset);
            // Reading from offset 2 with Length 5 returns the bytes at positions 2 to 4 of
            // 1,2,3,4,5.
            Assert.Equal(new byte[] { 3, 4, 5 }, fm.DownloadFile(new FileInfo { ServerPath = dir + @"\a", Offset = 2, Length = 5 }).Data);

            fm.CopyFile(dir + @"\a", dir + @"\s\b");
            string hash = "74f81fe167d99b4cb41d6d0ccda82278caee9f3e2f25d5e5a3936ff3dcec60d0"; // SHA-256
            // The copy has the same content, so both names carry the same hash. The listing
            // includes the file in subdirectory s.
            Assert.Equal(new[] { "a" + hash, "b" + hash }, fm.GetFilesList(dir).Select(f => f.Name + f.Hash).OrderBy(s => s));
            fm.DeleteFile(dir + @"\a");
            Assert.Single(fm.GetAllFiles(dir));
            fm.DeletePath(dir);
            Assert.False(Directory.Exists(dir));
        }

        [Fact]
        public void XmlFilesMissingNode()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<a><b>1</b></a>");
            XmlFiles x = new XmlFiles(file);
            Assert.Equal("1", x.GetNodeValue("a/b"));
            // A missing node gives an empty string from GetNodeValue but null from GetNodeList.
            Assert.Equal("", x.GetNodeValue("a/c"));
            Assert.Null(x.GetNodeList("a/c"));
        }
    }
}

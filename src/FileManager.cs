/*
 * Moves files between client and server in pieces and reports on the files under server
 * directories. Uploads and downloads resume through the Offset carried in the FileInfo transfer
 * object: each upload call truncates the target to Offset and appends the chunk in Data, and each
 * download call returns at most 512000 bytes starting at Offset. GetFiles supplies the starting
 * Offset for a resumed upload from the size already on disk. Directory listings attach a lowercase
 * SHA-256 hex digest per file, computed by HashFile through HashData and ByteArrayToHexString.
 */
using System;
using System.Collections.Generic;
using Pelleren.DataAccess;
using System.IO;
using System.Security.Cryptography;
using FileInfo = Pelleren.DataAccess.FileInfo;

namespace Pelleren.Business
{
    /// <summary>
    /// 此类用于控制远程读取文件的方法.
    /// </summary>
    public class FileManager
    {
        /// <summary>
        /// 取得文件对象.
        /// </summary>
        /// <param name="fileName">文件名,服务器上用ServerPath</param>
        /// <param name="path">文件对象路径</param>
        /// <returns>取得文件对象</returns>
        public FileInfo GetFiles(string fileName, string path)
        {
            // The directory is created if missing, so the call has a side effect even when it goes
            // on to return null.
            if(!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            string serverPath = path + @"\" + fileName;
            if (File.Exists(serverPath))
            {
                // The stream is opened only to read the length and is closed straight after.
                FileStream fs = File.OpenRead(serverPath);
                FileInfo fi = new FileInfo();
                fi.Name = fileName;
                // Offset and Length are both the current size, so an upload resumed with this
                // object appends after the bytes already there. Example: a 300-byte partial file
                // gives Offset 300; the next UplodaFile call truncates to 300 and writes its chunk
                // after it.
                fi.Offset = fs.Length;
                fi.Length = fs.Length;
                // ServerPath is set to the directory, which is the form UplodaFile expects.
                fi.ServerPath = path;
                fs.Close();
                return fi;
            }
            else return null;
        }

        /// <summary>
        /// 取得服务器上指定路径以以及子路对象.
        /// </summary>
        /// <param name="path">路径名</param>
        /// <returns>取得文件对象集合</returns>
        public string[] GetAllFiles(string path)
        {
            // Returns full paths of every file under path, recursively; Directory.GetFiles throws
            // when path does not exist, whereas GetFiles creates it.
            return System.IO.Directory.GetFiles(path,"*.*",System.IO.SearchOption.AllDirectories);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        public void DeleteFile(string fileName)
        {
            File.Delete(fileName); 
        }
        /// <summary>
        /// 复制文件
        /// </summary>
        public void CopyFile(string srcFile, string distFile)
        {
            // The destination's directory is created first; File.Copy with overwrite true replaces
            // an existing destination file.
            if (!System.IO.Directory.Exists(Path.GetDirectoryName(distFile)))
            {
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(distFile));
            }
            File.Copy(srcFile,distFile,true);
        }
        /// <summary>
        /// 删除目录
        /// </summary>
        /// <param name="path">目录名</param>
        public void DeletePath(string path)
        {
            // Deletes recursively; any exception, such as a missing directory or a locked file, is
            // swallowed, so the caller cannot tell whether anything was removed.
            try
            {
                Directory.Delete(path,true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="file">文件对象</param>
        /// <returns>更新后的文件对象</returns>
        public FileInfo UplodaFile(FileInfo file)
        {
            #region 服务器的实现
            // Here ServerPath is the directory and Name is appended; OpenOrCreate keeps any bytes
            // already written.
            string serverPath = file.ServerPath + @"\" + file.Name;
            FileStream sysFileToUpLoadWriteStream = new FileStream(serverPath, FileMode.OpenOrCreate);
            long offset = file.Offset;

            BinaryWriter bw = new BinaryWriter(sysFileToUpLoadWriteStream);
            try
            {
                //从 offset 处续写, 重传的块覆盖上次写了一半的数据
                sysFileToUpLoadWriteStream.SetLength(offset);
                // After SetLength the end of the stream equals offset, so the chunk is written at
                // offset. Example: a file holding 700 bytes from an interrupted attempt, Offset
                // 500 and 200 bytes of Data gives a file of 700 bytes and a returned Offset of
                // 700.
                bw.Seek(0, SeekOrigin.End);
                bw.Write(file.Data);
                // The returned Offset is the new file length, which the caller sends back with the
                // next chunk.
                file.Offset = sysFileToUpLoadWriteStream.Length;
                file.Data = null;//清除文件数据
            }
            finally
            {
                // Both closes run even if the write throws, releasing the file so the chunk can be
                // sent again.
                bw.Close();
                sysFileToUpLoadWriteStream.Close();
            }
            return file;
            #endregion
        }

        /// <summary>
        /// 下载单个文件,每次512000字节
        /// </summary>
        /// <param name="file">文件对象</param>
        /// <returns>更新后的文件对象</returns>
        public FileInfo DownloadFile(FileInfo file)
        {
            // len is the remaining byte count capped at 512000. Example: Length 1200000 and Offset
            // 1024000 leave 176000, so len is 176000; when Offset equals Length, len is 0 and Data
            // comes back empty.
            int length = 51200 * 10;
            int len = (file.Length - file.Offset) <= length ? (int)(file.Length - file.Offset) : length;
            // Here ServerPath is the full file path, unlike in UplodaFile; FileShare.ReadWrite
            // lets the read proceed while another stream has the file open for writing.
            FileStream sysFileToDownloadReadStream = new FileStream(file.ServerPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // Offset itself is not changed, so moving on to the next chunk is up to the caller.
            sysFileToDownloadReadStream.Position = file.Offset;
            file.Data = new byte[len];
            sysFileToDownloadReadStream.Read(file.Data, 0, len);
            // Length is refreshed from the file, but len was computed from the caller's Length; a
            // first call made with Length 0 returns empty Data while filling in the real Length.
            file.Length = sysFileToDownloadReadStream.Length;
            sysFileToDownloadReadStream.Close();
            return file;
        }

        /// <summary>
        /// 取得文件目录.
        /// </summary>
        /// <param name="path">目录名称</param>
        /// <returns>文件集合</returns>
        public List<FileInfo> GetFilesList(string path)
        {
            string[] files = GetAllFiles(path);
            List<FileInfo> fileInfos = new List<FileInfo>();
            foreach (string file in files)
            {
                System.IO.FileInfo sfi = new System.IO.FileInfo(file);
                FileInfo fi = new FileInfo();
                // Name is the bare file name, so files of the same name in different
                // subdirectories produce entries with identical Name values.
                fi.Name = sfi.Name;
                fi.Length = sfi.Length;
                fi.CreateTime = sfi.CreationTime;
                // Every file is read in full to compute its hash, so the cost grows with the total
                // size of the tree.
                fi.Hash = HashFile(file, "sha256");
                fileInfos.Add(fi);
            }            
            return fileInfos;
        }
        /// <summary>
        /// 取得给定文件的散列值。
        /// </summary>
        /// <param name="fileName">文件全名，包括完整的路径。</param>
        /// <param name="algName">散列算法名称。</param>
        /// <returns>文件的散列值</returns>
        static string HashFile(string fileName, string algName)
        {
            // A missing file yields an empty string rather than an exception.
            if (!File.Exists(fileName))
                return string.Empty;
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            byte[] hashBytes = HashData(fs, algName);
            fs.Close();
            return ByteArrayToHexString(hashBytes);
        }
        /// <summary>
        /// 将一个字节数组转为16进制字符串
        /// 用以显示
        /// </summary>
        /// <param name="buf">输出缓冲区</param>
        /// <returns>转换后的字符串</returns>
        private  static string ByteArrayToHexString(byte[] buf)
        {
            string returnStr = "";
            if (buf != null)
            {
                for (int i = 0; i < buf.Length; i++)
                {
                    // Two lowercase hex digits per byte, so a SHA-256 digest becomes 64
                    // characters; a null buffer yields an empty string.
                    returnStr += buf[i].ToString("x2");
                }
            }
            return returnStr;
        }
        /// <summary>
        /// 散列流中的数据。
        /// </summary>
        /// <param name="stream">包含数据的数据流。</param>
        /// <param name="algName">哈希算法的名称。</param>
        /// <returns>返回一个字节数组</returns>
        private static byte[] HashData(Stream stream, string algName)
        {
            if (algName == null)
            {
                throw new ArgumentNullException("algName 不能为 null");
            }
            HashAlgorithm alg;
            // Names are compared ignoring case; only "sha256" and "md5" are accepted, and any
            // other name throws.
            if (string.Compare(algName, "sha256", true) == 0)
            {
                alg = System.Security.Cryptography.SHA256.Create();
            }
            else if (string.Compare(algName, "md5", true) == 0)
            {
                alg = MD5.Create();
            }
            else
            {
                throw new Exception("algName 只能使用 sha256 或 md5");
            }
            return alg.ComputeHash(stream);
        }
        /// <summary>
        /// 通过文件路径将文件转化为二进制编码
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>字节数组对象</returns>
        public static byte[] File2Bytes(string path)
        {
            // A missing file yields an empty array rather than null.
            if (!File.Exists(path))
            {
                return new byte[0];
            }
            System.IO.FileInfo fi = new System.IO.FileInfo(path);
            byte[] buff = new byte[fi.Length];
            using (FileStream fs = fi.OpenRead())
            {
                // The buffer is sized to the file length and filled by one Read call on the open
                // stream.
                fs.Read(buff, 0, Convert.ToInt32(fs.Length));
                fs.Close();
            }
            return buff;
        }
    }
}

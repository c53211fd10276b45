/*
 * Static helpers for file and folder work: the leading bytes of a file as hex, recursive copy,
 * text read and write with a named encoding, timestamped log lines, zipping and deletion.
 * WriteFile and WriteLog share MakeFileDir, so the target folder exists before writing. UnZipFile
 * is the only instance method.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Common
{
    /**
     * 文件及文件夹操作类
     */
    public class FileSystemOperation
    {
        /** 文件头8个字节的十六进制(大写) */
        public static string GetFileHexCode(string fileName)
        {
            StringBuilder sb = new StringBuilder();
            using (FileStream fs = File.OpenRead(fileName))
            {
                byte[] buf = new byte[8];
                // Read can return fewer than 8 bytes; only the bytes read are converted, so a
                // 3-byte file gives 6 hex characters and an empty file gives "".
                int n = fs.Read(buf, 0, buf.Length);
                for (int i = 0; i < n; i++)
                {
                    sb.Append(buf[i].ToString("X2"));
                }
            }
            return sb.ToString();
        }

        /** 拷贝文件夹(含子文件夹) */
        public static void CopyFolder(string srcPath, string destPath)
        {
            Directory.CreateDirectory(destPath);
            foreach (string file in Directory.GetFiles(srcPath))
            {
                // Files already in the destination with the same name are overwritten; other files
                // there are left alone.
                File.Copy(file, Path.Combine(destPath, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(srcPath))
            {
                // Recurses once per subfolder, rebuilding it at the same relative place under
                // destPath.
                CopyFolder(dir, Path.Combine(destPath, Path.GetFileName(dir)));
            }
        }

        /** 文件所在的文件夹不存在时创建 */
        private static void MakeFileDir(string fileName)
        {
            string dir = Path.GetDirectoryName(fileName);
            // A bare file name has an empty directory part, and CreateDirectory throws on "", so
            // that case is skipped.
            if (dir != "")
            {
                Directory.CreateDirectory(dir);
            }
        }

        /** 写文件,文件夹不存在时创建 */
        public static void WriteFile(string fileName, string text, string encoding)
        {
            MakeFileDir(fileName);
            File.WriteAllText(fileName, text, Encoding.GetEncoding(encoding));
        }

        /** 压缩文件夹为zip文件,压缩包内路径用'/' */
        public static void ZipPath(string folder, string zipFile)
        {
            // Trailing separators are trimmed so that root.Length + 1 below skips exactly the
            // separator after the folder; e.g. root "/data/out" and file "/data/out/a/b.txt" give
            // the entry "a/b.txt".
            string root = Path.GetFullPath(folder).TrimEnd('/', '\\');
            if (File.Exists(zipFile))
            {
                // Opening in Create mode fails when the file already exists, so an old zip is
                // removed first.
                File.Delete(zipFile);
            }
            using (ZipArchive zip = ZipFile.Open(zipFile, ZipArchiveMode.Create))
            {
                foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                {
                    // Backslashes become '/', so entry names are the same on Windows and Unix.
                    string entryName = Path.GetFullPath(file).Substring(root.Length + 1).Replace('\\', '/');
                    zip.CreateEntryFromFile(file, entryName);
                }
            }
        }

        /** 删除文件或文件夹 */
        public static void DeleteFile(string path)
        {
            if (Directory.Exists(path))
            {
                // A folder is deleted with everything in it; a path that is neither a folder nor a
                // file is ignored.
                Directory.Delete(path, true);
            }
            else if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /** 读取整个文件,不存在时返回"" */
        public static string ReadSingleFile(string fileName, string encoding)
        {
            if (!File.Exists(fileName))
            {
                return "";
            }
            return File.ReadAllText(fileName, Encoding.GetEncoding(encoding));
        }

        /** 追加一行日志:时间和各项内容 */
        public static void WriteLog(string logFile, params string[] texts)
        {
            MakeFileDir(logFile);
            // Each call appends one line: the timestamp, then the texts joined by spaces, ended
            // with CRLF.
            File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + string.Join(" ", texts) + "\r\n", Encoding.UTF8);
        }

        /** 解压zip文件到文件夹 */
        public void UnZipFile(string zipFile, string folder)
        {
            Directory.CreateDirectory(folder);
            // ExtractToDirectory throws if a file for any entry already exists in the folder.
            ZipFile.ExtractToDirectory(zipFile, folder);
        }
    }
}

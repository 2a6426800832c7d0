/*
 * Static helpers read, write and delete UTF-8 text files, either under
 * Application.persistentDataPath or, for project files, relative to the process working directory.
 * Each writer creates or truncates the target with File.Create and writes the whole text in one
 * call, and readers return the full contents with ReadToEnd. Failures are logged as warnings and
 * swallowed: the persistent-path writers report them as false, readers as an empty string, and the
 * project writer and DeleteFile not at all.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace EVVANOR
{
    public class FileUtils 
    {
        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="FilePath">路径</param>
        /// <param name="FileName">文件名</param>
        /// <param name="Text">写入文本</param>
        public static bool WriteFile(string FilePath, string FileName, string Text)
        {
            try
            {
                // FilePath and FileName are joined with no separator, so FilePath must end with
                // one, as in "Saves/" + "a.txt"; File.Create replaces any existing file.
                using (FileStream fs = File.Create(FilePath + FileName))
                {
                    // Encoding.UTF8 makes the writer emit a byte-order mark before the text.
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                    {
                        sw.Write(Text);
                        sw.Flush();
                        sw.Close();
                    }
                    fs.Close();
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
                // Any IO or path exception, such as a missing directory, ends here with false,
                // since File.Create does not create folders.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="FileName">文件名含后缀,存放在Application.persistentDataPath</param>
        /// <param name="Text">写入文本</param>
        /// <returns></returns>
        public static bool WriteFile(string FileName, string Text )
        {
            try
            {
                // A FileName that contains subfolders needs them to exist already, which
                // CreateRelativePath can ensure.
                using (FileStream fs = File.Create(Application.persistentDataPath + "//" + FileName))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                    {
                        sw.Write(Text);
                        sw.Flush();
                        sw.Close();
                    }
                    fs.Close();
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="FileName">文件名,读取Application.persistentDataPath路径下的</param>
        /// <returns></returns>
        public static string ReadFile(string FileName)
        {
            string path = Application.persistentDataPath + "//" + FileName;
            // A missing file and an empty file both yield an empty string, so callers cannot tell
            // them apart.
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            string strReadData = string.Empty;
            try
            {
                using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    // StreamReader detects the byte-order mark, so text written by WriteFile reads
                    // back without it.
                    using (StreamReader sw = new StreamReader(fs,Encoding.UTF8))
                    {
                        strReadData = sw.ReadToEnd();
                        sw.Close();
                    }
                    fs.Close();
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
                return string.Empty;
            }

            return strReadData;
        }
    
        /// <summary>
        /// Creates the folder, relative to Application.persistentDataPath, if it is missing.
        /// </summary>
        public static void CreateRelativePath(string relativePath)
        {
            // Directory.CreateDirectory builds every missing level of a nested path and does
            // nothing when the folder already exists.
            Directory.CreateDirectory(Application.persistentDataPath + "/" + relativePath);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="FileName">文件名</param>
        public static void DeleteFile(string FileName)
        {
            string path = Application.persistentDataPath + "/" + FileName;
            // Deleting a file that is not there is a silent no-op.
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                File.Delete(path);
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
                return;
            }
        }


        /// <summary>
        /// 写入工程本地(游戏运行无效)
        /// </summary>
        /// <param name="filePath">Assets/</param>
        /// <param name="Text">写入内容</param>
        public static void WriteFileInProject(string filePath, string Text)
        {
            try
            {
                // The path is relative to the working directory, which in the editor is the
                // project folder, so "Assets/x.txt" lands inside Assets.
                string path = Environment.CurrentDirectory + "//" + filePath;
                // The greedy .+ with a lookahead stops before the last '/', which gives the folder
                // part: "Proj//Assets/Data/a.txt" yields "Proj//Assets/Data". Backslashes are not
                // treated as separators.
                Match match = Regex.Match(path, @".+(?=\/)");
                if (match.Success)
                {
                    if (!Directory.Exists(match.Value))
                    {
                        // Missing parent folders are created so that File.Create below does not
                        // fail on a new subfolder.
                        Directory.CreateDirectory(match.Value);
                    }
                    using (FileStream fs = File.Create(path))
                    {
                        using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                        {
                            sw.Write(Text);
                            sw.Flush();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only logged, and the caller gets no signal of failure.
                Debug.LogWarning(e.ToString());
            }
        }

        /// <summary>
        /// 读取工程本地(游戏运行无效)
        /// </summary>
        /// <param name="filePath">Assets/</param>
        /// <returns></returns>
        public static string ReadFileInProject(string filePath)
        {
            string path = Environment.CurrentDirectory + "//" + filePath;
            if (!File.Exists(path))
            {
                // As in ReadFile, a missing file and an unreadable file both give an empty string.
                return string.Empty;
            }
            string strReadData = string.Empty;
            try
            {
                using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader sw = new StreamReader(fs, Encoding.UTF8))
                    {
                        strReadData = sw.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
                return string.Empty;
            }
            return strReadData;
        }
    }
}

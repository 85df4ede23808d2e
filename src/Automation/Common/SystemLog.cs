using System;
using System.IO;
using System.Security;

namespace Automation.Common
{
    /// <summary>
    /// The system log: which files were created and modified, when. Each entry is one XML
    /// element on its own line of SystemLog.xml in the user's application data folder.
    /// </summary>
    public static class SystemLog
    {
        public enum SysLogSubCat
        {
            Created = 1,
            Modified = 2,
        }

        public class LogXml
        {
            public readonly string CreatedC = " created";
            public readonly string ModifyC = " modified";
            public readonly string CommaC = ", ";

            public DateTime LogDateTime { get; private set; }

            public int SysLogSubC { get; set; }

            public string FilePath { get; private set; }

            /// <summary>The path relative to the folder given to SetFileNameAndPath.</summary>
            public string FileRelPath { get; private set; }

            public string Description { get; set; }

            public static string LogFilePath
            {
                get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Routines.GetProductTitle()), "SystemLog.xml"); }
            }

            public void SetDateTime()
            {
                LogDateTime = DateTime.Now;
            }

            /// <summary>Takes the file's path, relative to folder when it lies inside it; returns the file's name.</summary>
            public string SetFileNameAndPath(string fullPath, string folder)
            {
                FilePath = fullPath;
                FileRelPath = fullPath;
                if (!string.IsNullOrEmpty(folder) && fullPath.StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                    FileRelPath = fullPath.Substring(folder.Length).TrimStart('\\', '/');
                return Path.GetFileName(fullPath);
            }

            /// <summary>The kind of file an extension (lower case, with its dot) stands for.</summary>
            public string SetSysLogMainType(string extension)
            {
                return extension == EnvironmentVariables.EXT_TASKFILE ? "Task" : "File";
            }

            public void WriteToSystemLog()
            {
                string path = LogFilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string entry = string.Format("<Entry Date=\"{0:s}\" SubCategory=\"{1}\" File=\"{2}\" Description=\"{3}\" />",
                    LogDateTime, SysLogSubC, SecurityElement.Escape(FilePath), SecurityElement.Escape(Description));
                File.AppendAllText(path, entry + Environment.NewLine);
            }
        }
    }
}

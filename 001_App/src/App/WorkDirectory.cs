/*
 * Resolves one shared work folder under the machine-wide application-data directory and hands out
 * that folder or named subfolders as DirectoryInfo objects, creating them on request. Each lookup
 * catches its own exceptions and reports failure as null or false.
 */
using System;
using System.IO;

namespace App
{
    public class WorkDirectory
    {
        /// <summary>
        /// Runs once, before first use. Any creation error is swallowed so type initialization
        /// cannot fail; later callers can retry creation through the methods below.
        /// </summary>
        static WorkDirectory()
        {
            WorkDirectoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Path.Combine("Dratedex", "WALTR2"));

            if (!Directory.Exists(WorkDirectoryPath))
            {
                try
                {
                    Directory.CreateDirectory(WorkDirectoryPath);
                }
                catch { }
            }
        }

        public static string WorkDirectoryPath { get; private set; }

        public static DirectoryInfo GetWorkDirectory(bool createIfNeeded = true)
        {
            return GetDirectory(WorkDirectoryPath, createIfNeeded);
        }

        public static DirectoryInfo GetSubDirectory(string folderName, bool createIfNeeded = true)
        {
            return GetDirectory(CombineWithWorkDirectory(folderName), createIfNeeded);
        }

        /// <summary>
        /// Gives back an existing folder as-is. A missing folder gives null unless creation is
        /// allowed, and any exception, such as denied access, also gives null.
        /// </summary>
        static DirectoryInfo GetDirectory(string path, bool createIfNeeded)
        {
            try
            {
                var dir = new DirectoryInfo(path);

                if (dir.Exists)
                {
                    return dir;
                }

                if (!createIfNeeded)
                {
                    return null;
                }
                dir.Create();
                return dir;
            }
            catch
            {
                return null;
            }
        }

        public static bool EnsureWorkDirectoryExists(bool createIfNeeded = true)
        {
            try
            {
                if (Directory.Exists(WorkDirectoryPath))
                {
                    return true;
                }

                if (!createIfNeeded)
                {
                    return false;
                }

                Directory.CreateDirectory(WorkDirectoryPath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A rooted folderName makes Path.Combine return it unchanged, ignoring the work directory.
        /// </summary>
        public static string CombineWithWorkDirectory(string folderName)
        {
            return Path.Combine(WorkDirectoryPath, folderName);
        }
    }
}

/*
 * Reports the free and total space of the drive that holds a chosen directory, in whole MiB and as
 * percentages. The setter reduces the path to its drive root, or to an empty string when the
 * directory is missing. Each getter queries DriveInfo.GetDrives afresh, so nothing is cached and
 * every read reflects the current disk state.
 */
using System;
using System.IO;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 硬盘大小映射
    /// </summary>
    class DiskSize
    {
        public string RootDirectory
        {
            get
            {
                return rootDirectory;
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value) || !Directory.Exists(value))
                {
                    rootDirectory = "";
                }
                else
                {
                    // For example, "D:\Data\Jobs" is stored as "D:\", which matches DriveInfo.Name
                    // for that drive.
                    rootDirectory = Path.GetPathRoot(value);
                }
            }
        }

        /// <summary>
        /// 总剩余空间
        /// </summary>
        public long TotalFreeSpace
        {
            get
            {
                if (string.IsNullOrWhiteSpace(rootDirectory))
                {
                    return 0;
                }

                var driveInfos = DriveInfo.GetDrives();
                double size = 0;
                foreach (var driveInfo in driveInfos)
                {
                    // Case-insensitive match against drive names such as "C:\". If no drive
                    // matches, the size stays 0.
                    if (driveInfo.Name.Equals(RootDirectory, StringComparison.OrdinalIgnoreCase))
                    {
                        size = driveInfo.TotalFreeSpace;
                        break;
                    }
                }

                // Bytes are converted to MiB and rounded down. For example, 5,368,709,120 bytes
                // gives 5120.
                return (long)((Math.Floor(size / 1024 / 1024)));
            }
        }

        /// <summary>
        /// 总大小
        /// </summary>
        public long TotalSize
        {
            get
            {
                if (string.IsNullOrWhiteSpace(RootDirectory))
                {
                    return 0;
                }

                var driveInfos = DriveInfo.GetDrives();
                double size = 0;
                foreach (var driveInfo in driveInfos)
                {
                    if (driveInfo.Name.Equals(RootDirectory, StringComparison.OrdinalIgnoreCase))
                    {
                        size = driveInfo.TotalSize;
                        break;
                    }
                }

                return (long)((Math.Floor(size / 1024 / 1024)));
            }
        }

        /// <summary>
        /// 剩余空间占比
        /// </summary>
        public double TotalFreeSpacePercent
        {
            get
            {
                double percent = 0;
                if (TotalSize > 0)
                {
                    // The percentage is computed from the rounded MiB values. For example, 5120
                    // free of 20480 gives 25.
                    percent = TotalFreeSpace / (double)TotalSize * 100;
                }
                return percent;
            }
        }

        /// <summary>
        /// 占用空间占比
        /// </summary>
        public double TotalUsedSpacePercent
        {
            get
            {
                // When TotalSize is 0, the free percentage is 0, so this reports 100.
                return 100 - TotalFreeSpacePercent;
            }
        }

        private string rootDirectory = "";
    }
}

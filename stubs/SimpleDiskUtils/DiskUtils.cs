// Stand-in for SimpleDiskUtils (asset-store plugin): the real free space, in megabytes, of the drive holding
// Application.persistentDataPath (the drive name the callers pass, "C:/", is a Windows path; the app's data drive
// stands in for it everywhere).
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SimpleDiskUtils
{
    public static class DiskUtils
    {
        public static int CheckAvailableSpace(string drive = "")
        {
            var path = AsFolder(Path.GetFullPath(Application.persistentDataPath));
            var comparison = Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            var holder = DriveInfo.GetDrives()
                .Where(d => d.IsReady && path.StartsWith(AsFolder(d.RootDirectory.FullName), comparison))
                .OrderByDescending(d => d.RootDirectory.FullName.Length)
                .FirstOrDefault();
            return holder == null ? 0 : (int)Math.Min(holder.AvailableFreeSpace / (1024 * 1024), int.MaxValue);
        }

        private static string AsFolder(string path) =>
            path.EndsWith(Path.DirectorySeparatorChar) ? path : path + Path.DirectorySeparatorChar;
    }
}

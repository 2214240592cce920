/*
 * Decides whether two path strings refer to the same file on disk by opening each through the
 * Win32 CreateFile call and comparing the identity data that GetFileInformationByHandle returns.
 * PointToSameFile opens both handles, reads each file's volume serial number and file index, and
 * returns true only when all three values match. A failure to open or query either file yields
 * false rather than an exception, and both handles are closed by their using blocks on every
 * return path.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;


namespace ProppFrexx
{
    /// <summary>
    /// This Class Compares two files, if they are the same file but with different names or paths.
    /// </summary>
    public class FileEquality
    {

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetFileInformationByHandle(SafeFileHandle hFile, ref BY_HANDLE_FILE_INFORMATION lpFileInformation);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(System.String lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        /// <summary>
        /// Mirrors the Win32 structure field for field, so the field order and types must stay as
        /// they are for marshalling to fill them correctly.
        /// </summary>
        private struct BY_HANDLE_FILE_INFORMATION
        {
            public int fileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME creationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME lastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME lastWriteTime;
            public int volumeSerialNumber;
            public int fileSizeHigh;
            public int fileSizeLow;
            public int numberOfLinks;
            public int fileIndexHigh;
            public int fileIndexLow;
        }


        /// <summary>
        /// Checks whether the two paths point to the same file.
        /// </summary>
        /// <param name="FileName1">
        /// Path + Filename 1
        /// </param>
        /// <param name="FileName2">
        /// Path + Filename 2
        /// </param>
        /// <returns>
        /// true = the two files are identical
        /// false = the two files are not identical
        /// </returns>
        public static bool PointToSameFile(String FileName1, String FileName2)
        {
            uint NULL = 0;
            uint GENERIC_READ = 0x80000000;
            uint FILE_SHARE_READ = 0x00000001;
            uint FILE_SHARE_WRITE = 0x00000002;
            uint FILE_SHARE_DELETE = 0x00000004;
            uint OPEN_EXISTING = 3;
            uint FILE_ATTRIBUTE_NORMAL = 0x00000080;
            uint FILE_FLAG_BACKUP_SEMANTICS = 0x02000000;
            // A desired access of zero opens the file for metadata queries only, the three share
            // flags let it open files other processes hold open, and backup semantics allows a
            // directory path to be opened as well.
            using (SafeFileHandle handle1 = CreateFile(FileName1, NULL, FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE, IntPtr.Zero, OPEN_EXISTING, FILE_FLAG_BACKUP_SEMANTICS | FILE_ATTRIBUTE_NORMAL, IntPtr.Zero))
            {
                using (SafeFileHandle handle2 = CreateFile(FileName2, NULL, FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE, IntPtr.Zero, OPEN_EXISTING, FILE_FLAG_BACKUP_SEMANTICS | FILE_ATTRIBUTE_NORMAL, IntPtr.Zero))
                {

                    // A path that does not exist or cannot be opened gives an invalid handle,
                    // which is reported as not the same file.
                    if (handle1.IsInvalid || handle2.IsInvalid)
                    {
                        return false;
                    }

                    BY_HANDLE_FILE_INFORMATION ortho1 = new BY_HANDLE_FILE_INFORMATION();
                    BY_HANDLE_FILE_INFORMATION ortho2 = new BY_HANDLE_FILE_INFORMATION();
                    // A return value of zero means the query failed.
                    int ortho1_info = GetFileInformationByHandle(handle1, ref ortho1);
                    int ortho2_Info = GetFileInformationByHandle(handle2, ref ortho2);

                    if (ortho1_info == 0 || ortho2_Info == 0)
                    {
                        return false;
                    }

                    // The volume serial number plus the 64-bit file index identifies one file, so
                    // two different spellings of a path, or two hard links to one file, compare
                    // equal here.
                    if (ortho1.volumeSerialNumber == ortho2.volumeSerialNumber && ortho1.fileIndexLow == ortho2.fileIndexLow && ortho1.fileIndexHigh == ortho2.fileIndexHigh)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                    
            }
        }

    }
    
}

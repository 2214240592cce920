using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace ProppFrexx
{
    public sealed partial class MediaLibraryDB : MediaLibrary
    {
        /// <summary>
        /// Converts a location string to a local file path by resolving it against the configured media directories.
        /// Falls back to searching the directories for the file name.
        /// </summary>
        private string ConvertLocationToPath(string location)
        {
            try
            {
                string drive = System.IO.Path.GetPathRoot(QTv[0]).TrimEnd('\\', '/');
                string dir = QTv[0].TrimEnd('\\', '/');
                
                string filepath = PlayerHelper.LocationToFilePath(drive, dir, location);
                
                if (string.IsNullOrEmpty(Path.GetExtension(filepath)))
                {
                    // No extension, try to find the file with a known one
                    filepath = ResolveFileWithExtension(filepath);
                }
                
                // Verify the file exists
                if (!File.Exists(filepath))
                {
                    try
                    {
                        IEnumerable<string> files = Directory.EnumerateFiles(QTv[0], Path.GetFileName(location), SearchOption.AllDirectories);
                        if (files != null && files.Count() > 0)
                        {
                            filepath = files.First();
                        }
                        else if (QTv.Length > 1)
                        {
                            // Search all configured directories for the file
                            for (int i = QTv.Length - 1; i >= 0; i--)
                            {
                                try
                                {
                                    if (!string.IsNullOrEmpty(QTv[i]) && QTv[i].Length > 1)
                                    {
                                        drive = System.IO.Path.GetPathRoot(QTv[i]).TrimEnd('\\', '/');
                                        dir = QTv[i].TrimEnd('\\', '/');
                                    }
                                    filepath = PlayerHelper.LocationToFilePath(drive, dir, location);
                                    
                                    if (string.IsNullOrEmpty(Path.GetExtension(filepath)))
                                    {
                                        filepath = ResolveFileWithExtension(filepath);
                                    }
                                    
                                    if (File.Exists(filepath))
                                    {
                                        break;
                                    }
                                    
                                    try
                                    {
                                        files = Directory.EnumerateFiles(QTv[i], Path.GetFileName(location), SearchOption.AllDirectories);
                                        if (files != null && files.Count() > 0)
                                        {
                                            filepath = files.First();
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                catch
                                {
                                    // Continue to next directory if this one fails
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                
                return filepath;
            }
            catch
            {
                return location;
            }
        }

        /// <summary>
        /// Resolves a file path that has no extension by trying known extensions to find the actual file.
        /// </summary>
        private static string ResolveFileWithExtension(string pathWithoutExtension)
        {
            // If the path is empty, return it as-is
            if (string.IsNullOrEmpty(pathWithoutExtension))
                return pathWithoutExtension;

            if (File.Exists(pathWithoutExtension))
                return pathWithoutExtension;

            string[] extensions = { AO.ON.bbQ(35776), AO.ON.bbQ(35830), AO.ON.bbQ(35800), AO.ON.bbQ(35952), AO.ON.bbQ(35976), AO.ON.bbQ(35916), AO.ON.bbQ(36000), AO.ON.bbQ(35940) };
            
            foreach (string ext in extensions)
            {
                string testPath = Path.ChangeExtension(pathWithoutExtension, ext);
                if (File.Exists(testPath))
                    return testPath;
            }

            // If no file found, return the path without extension (caller will handle it)
            return Path.ChangeExtension(pathWithoutExtension, null);
        }

        public override bool Save()
        {
            WTb = null;

            _lastSaveException = string.Empty;

            if (TTP.ToLower().EndsWith(AO.ON.bbQ(27532))
                || HTY.ToLower().Contains(AO.ON.bbQ(27544))
                || HTY.ToLower().Contains(AO.ON.bbQ(27556)))
            {
                pT9 = false;
                _lastSaveException = AO.ON.bbQ(36362);
                return false;
            }

            if (!nT0)
            {
                nT0 = true;
                ThreadPool.QueueUserWorkItem(tTL);
                return true;
            }
            else
            {
                pT9 = false;
                return true;
            }
        }
    }
}

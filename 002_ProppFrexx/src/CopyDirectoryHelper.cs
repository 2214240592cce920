/*
 * Copies every file of a source directory into a destination, and optionally each subdirectory in
 * turn, with the paths and the recursion flag fixed at construction. Run marks the main form busy,
 * when one exists, for the length of the copy and clears it in a finally block, so an exception
 * from the copy still resets it before reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ProppFrexx
{
    public class CopyDirectoryHelper
    {
        private DirectoryInfo _source;

        private DirectoryInfo _destination;

        private bool _recursive;

        public CopyDirectoryHelper(DirectoryInfo srcPath, DirectoryInfo destPath, bool recursive)
        {
            Ek.YJ.TnqDxz();
            _source = srcPath;
            _destination = destPath;
            _recursive = recursive;
        }

        public void Run()
        {
            if (xP.Ga.MainForm != null)
            {
                xP.Ga.MainForm.SetBusy(busy: true);
            }
            try
            {
                CopyDirectory(_source, _destination, _recursive);
            }
            finally
            {
                if (xP.Ga.MainForm != null)
                {
                    xP.Ga.MainForm.SetBusy(busy: false);
                }
            }
        }

        private void CopyDirectory(DirectoryInfo source, DirectoryInfo destination, bool recursive)
        {
            // When source and destination have the same full path nothing is copied; otherwise a
            // missing destination is created first, so a recursive call can target a subfolder
            // that does not exist yet.
            if (!source.FullName.Equals(destination.FullName))
            {
                if (!destination.Exists)
                {
                    destination.Create();
                }
                FileInfo[] files = source.GetFiles();
                foreach (FileInfo fileInfo in files)
                {
                    // Existing files of the same name in the destination are overwritten.
                    fileInfo.CopyTo(Path.Combine(destination.FullName, fileInfo.Name), overwrite: true);
                }
                if (recursive)
                {
                    DirectoryInfo[] directories = source.GetDirectories();
                    foreach (DirectoryInfo directoryInfo in directories)
                    {
                        CopyDirectory(directoryInfo, new DirectoryInfo(Path.Combine(destination.FullName, directoryInfo.Name)), recursive);
                    }
                }
            }
        }
    }
}

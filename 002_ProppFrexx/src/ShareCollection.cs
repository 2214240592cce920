using System;
using System.Collections.Generic;
using System.IO;

namespace ProppFrexx
{
	// A folder this machine shares on the network (\\machine\NetName is its UNC name).
	public class Share
	{
		public string NetName;
		public string Path;
		public bool IsGlobalFileSystem;
	}

	// The machine's shares, to write a local path as the UNC path others reach it by.
	// Listing shares needs the Windows network API; where there is none the list stays empty and paths stay as they are.
	public static class ShareCollection
	{
		private static readonly List<Share> localShares = new List<Share>();

		public static void RefreshLocalShares()
		{
			// Every access locks the list itself, so a refresh never runs during a lookup.
			lock (localShares)
				localShares.Clear();
		}

		public static bool IsValidFilePath(string path)
		{
			return !string.IsNullOrEmpty(path) && path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) < 0 && System.IO.Path.IsPathRooted(path);
		}

		public static Share PathToShare(string path)
		{
			lock (localShares)
				return localShares.Find(s => path.StartsWith(s.Path, StringComparison.OrdinalIgnoreCase));
		}

		public static string PathToUnc(string path)
		{
			Share share = PathToShare(path);
			if (share == null)
				return path;
			// For example, share Music at D:\Music turns D:\Music\a.mp3 into \\HOST\Music\a.mp3.
			return @"\\" + Environment.MachineName + @"\" + share.NetName + path.Substring(share.Path.Length);
		}
	}
}

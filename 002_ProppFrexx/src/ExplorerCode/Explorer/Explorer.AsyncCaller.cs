using System.IO;

namespace ProppFrexx
{
	public partial class Explorer
	{
		// Lists a directory's entries off the UI thread (InitDirectory).
		public delegate FileSystemInfo[] AsyncCaller(DirectoryInfo directory);
	}
}

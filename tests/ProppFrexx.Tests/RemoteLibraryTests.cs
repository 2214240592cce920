using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace ProppFrexx.Tests
{
	// The remote media library against the ONAIR server stand-in, started as a process on a free loopback port.
	public class RemoteLibraryTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "pfremote-" + Guid.NewGuid().ToString("N"));

		class Server : IDisposable
		{
			public readonly int Port;
			readonly Process proc;

			/// <summary>
			/// Port 0 picks a free loopback port by briefly binding a listener. An explicit port
			/// lets a server start again on the port of one that was stopped.
			/// </summary>
			public Server(string folder, string password, int port = 0)
			{
				if (port == 0)
				{
					TcpListener l = new TcpListener(IPAddress.Loopback, 0);
					l.Start();
					port = ((IPEndPoint)l.LocalEndpoint).Port;
					l.Stop();
				}
				Port = port;
				string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OnAirServer.exe");
				// Standard output must be redirected, with UseShellExecute off, for
				// OutputDataReceived to fire.
				proc = new Process { StartInfo = new ProcessStartInfo("mono", $"\"{exe}\" {port} \"{folder}\" {password}") { UseShellExecute = false, RedirectStandardOutput = true } };
				ManualResetEvent up = new ManualResetEvent(false);
				proc.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("media library")) up.Set(); };
				proc.Start();
				// BeginOutputReadLine is only allowed after Start. The constructor then blocks for
				// up to 30 s until a line starting with "media library" appears.
				proc.BeginOutputReadLine();
				Assert.True(up.WaitOne(30000), "the stand-in did not start");
			}

			public void Dispose()
			{
				// This can run twice when a test disposes a server early inside its using. An
				// exited process is not killed again, and WaitForExit returns at once.
				if (!proc.HasExited)
					proc.Kill();
				proc.WaitForExit(10000);
			}
		}

		public RemoteLibraryTests()
		{
			Directory.CreateDirectory(Path.Combine(dir, "music", "sub"));
			Directory.CreateDirectory(Path.Combine(dir, "b", "music"));
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Writes a mono 16-bit 8 kHz PCM WAV. When a title is given, the file also gets an ID3v2
		/// tag with the artist and the year 1999.
		/// </summary>
		string Wav(string rel, int seconds, string title = null, string artist = null)
		{
			string path = Path.Combine(dir, rel);
			// 8000 samples per second × 2 bytes: 2 s gives 32000 data bytes. The RIFF size is 36
			// plus that.
			int bytes = 8000 * seconds * 2;
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				w.Write(0x46464952); w.Write(36 + bytes); w.Write(0x45564157); w.Write(0x20746d66); w.Write(16);
				// The byte rate is 16000: 8000 Hz × one 2-byte block for a single 16-bit channel.
				w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
				w.Write(0x61746164); w.Write(bytes);
				// The amplitude is 8000 × seconds, so seconds must stay at 4 or below (32000) to
				// fit a short.
				for (int i = 0; i < bytes / 2; i++)
					w.Write((short)(Math.Sin(i * 0.3) * 8000 * seconds));
			}
			if (title != null)
				using (TagLib.File f = TagLib.File.Create(path))
				{
					TagLib.Tag t = f.GetTag(TagLib.TagTypes.Id3v2, true);
					t.Title = title;
					t.Performers = new[] { artist };
					t.Year = 1999;
					f.Save();
				}
			return path;
		}

		/// <summary>
		/// The settings name has the form "REMOTE:host;port;password;music". A failover appends
		/// ";host;port" for a second server.
		/// </summary>
		static MediaLibraryRemote Library(int port, string password, string failover = "") => (MediaLibraryRemote)MediaLibrary.Create($"REMOTE:127.0.0.1;{port};{password};music{failover}");

		[Fact]
		public void LoadsListsPicksAndFetchesTracksFromTheServer()
		{
			// a name of its own: the fetched copy lands in the settings' storage folder
			string one = Wav("music/" + Guid.NewGuid().ToString("N") + ".wav", 2, "First", "Ann");
			// Untagged, so its title comes from the file name, "two".
			Wav("music/sub/two.wav", 1);
			using (Server server = new Server(Path.Combine(dir, "music"), "pw"))
			{
				// as a configured library: the settings' name reaches MediaLibrary.Create unchanged
				string name = $"REMOTE:127.0.0.1;{server.Port};pw;music";
				Assert.True(global::xP.Glob.AddLibrary(name, "", 0, true, "", false, false, false, (MediaEntryType)(-1), false, false));
				MediaLibraryRemote lib = (MediaLibraryRemote)global::xP.Glob.GetLibrary(name);
				// The tagged top-level track comes first, then the one in sub.
				Assert.Equal(new[] { "First", "two" }, lib.Tracks.ConvertAll(t => t.Title));
				MediaEntryRemote first = (MediaEntryRemote)lib.GetTrack(0);
				Assert.Equal(new object[] { one, one, TimeSpan.FromSeconds(2), "Ann", "1999" }, new object[] { first.Filename, first._origRemoteFilename, first.Duration, first.Artist, first.Year });
				Assert.NotEqual(Guid.Empty, first.GUID);
				// Sequential picks give index 0 and then 1; ResetTrackPointer starts over at 0.
				Assert.Same(first, lib.GetTrackSequential(false));
				Assert.Same(lib.GetTrack(1), lib.GetTrackSequential(false));
				lib.ResetTrackPointer();
				Assert.Same(first, lib.GetTrackSequential(false));
				// The tracks are 2 s and 1 s long, and with 1.5 s the random pick is expected to
				// be the 1 s track.
				Assert.Same(lib.GetTrack(1), lib.GetTrackRandom(false, MediaLibraryGetRandomMode.Random, TimeSpan.FromSeconds(1.5)));
				MediaEntry fetched = lib.GetMediaItem(first);
				try
				{
					Assert.Equal(Path.Combine(lib.LocalStoragePath, Path.GetFileName(one)), fetched.Filename);
					Assert.Equal(File.ReadAllBytes(one), File.ReadAllBytes(fetched.Filename));
				}
				finally
				{
					// Deleted even on failure, so that no copy stays in the storage folder.
					File.Delete(fetched.Filename);
				}
				// the server's path is reachable here: the entry is copied into the storage folder, not transferred
				first.GetTrack();
				Assert.Equal(fetched.Filename, first.EffectiveFilename);
				File.Delete(first.EffectiveFilename);
				// Undoes the global registration so that later tests start without this library.
				global::xP.Glob.RemoveLibrary(name);
			}
		}

		[Fact]
		public void ClientRepliesAreRecordsOrErrors()
		{
			string two = Wav("music/two.wav", 1, "Second", "Bob");
			using (Server server = new Server(Path.Combine(dir, "music"), "pw"))
			using (RemoteMediaLibraryClient client = new RemoteMediaLibraryClient("127.0.0.1", server.Port, "pw"))
			using (MediaLibraryRemote lib = Library(server.Port, "pw"))
			{
				Assert.True(client.Ping());
				// Only the named folder is counted; an unknown folder gives 0, not an error.
				Assert.Equal(1, client.GetTrackCount("music"));
				Assert.Equal(0, client.GetTrackCount("other"));
				// Indexes start at 0, so with one track, index 1 gets an "ERROR" reply, which
				// ParseTrack turns into null.
				Assert.StartsWith("ERROR", client.GetTrack("music", 1));
				Assert.Null(lib.ParseTrack(client.GetTrack("music", 1)));
				// The search ignores case, so "bob" finds the artist "Bob". A second FindNext with
				// nothing left replies "ERROR".
				Assert.True(client.FindInit("bob", false));
				Assert.Equal("Bob", lib.ParseTrack(client.FindNext("music", null, false)).Artist);
				Assert.StartsWith("ERROR", client.FindNext("music", null, false));
				// A bare file name finds the track and gives back its full path.
				Assert.Equal(two, lib.ParseTrack(client.FindTrackByFileName("two.wav")).Filename);
			}
		}

		[Fact]
		public void WrongPasswordOrNoServerLoadsNothingAndAStoppedServerFailsOverToTheSecond()
		{
			Wav("music/one.wav", 1);
			Wav("b/music/one.wav", 1);
			Wav("b/music/two.wav", 1);
			// The first server serves music/ (one track) and the second serves b/music/ (two), so
			// the track count shows which server answered.
			using (Server first = new Server(Path.Combine(dir, "music"), "pw"))
			{
				using (RemoteMediaLibraryClient client = new RemoteMediaLibraryClient("127.0.0.1", first.Port, "wrong"))
					Assert.False(client.Ping());
				using (MediaLibraryRemote lib = Library(first.Port, "wrong"))
					Assert.False(lib.Load());
				using (Server second = new Server(Path.Combine(dir, "b", "music"), "pw"))
				using (MediaLibraryRemote lib = Library(first.Port, "pw", ";127.0.0.1;" + second.Port))
				{
					Assert.True(lib.Load());
					Assert.Equal(1, lib.TrackCount);
					// With the first server gone, Load uses the failover; with both gone, it
					// fails; with a server back on the first port, it is used again.
					first.Dispose();
					Assert.True(lib.Load());
					Assert.Equal(2, lib.TrackCount);
					second.Dispose();
					Assert.False(lib.Load());
					using (new Server(Path.Combine(dir, "music"), "pw", first.Port))
						Assert.True(lib.Load());
				}
			}
		}
	}
}

// Stand-in for the media library server of ProppFrexx ONAIR: answers RemoteMediaLibraryClient (002/Ui/UiClassTags.cs) on 127.0.0.1 from a folder of audio files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace OnAirServer
{
	class Track
	{
		public string Path, Title, Artist, Album, Genre, Year;
		public Guid Guid;
		public long DurationMS;
		public int Plays;
		public DateTime LastPlayed;
	}

	class Session
	{
		public bool Authed;
		public string FindText;
		public int FindPos;
	}

	static class Program
	{
		// the client's pattern terminator (ends every message) and string tag separator (between fields and transfer parts)
		const string Terminator = "[USLTsiebenhundertzwanzig]", Separator = "[SLTvierhundertsechs]";
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		static string LibName, Password;
		static List<Track> Tracks = new List<Track>();
		static List<DateTime> PlayTimes = new List<DateTime>();
		static int Pointer;
		static Random Rnd = new Random();
		static object Locker = new object();

		static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: OnAirServer <port> <folder> [password]");
				return 1;
			}
			string folder = System.IO.Path.GetFullPath(args[1]).TrimEnd(System.IO.Path.DirectorySeparatorChar);
			Password = args.Length > 2 ? args[2] : "";
			LibName = System.IO.Path.GetFileName(folder);
			foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(x => x, StringComparer.Ordinal))
			{
				try
				{
					using (TagLib.File file = TagLib.File.Create(f))
					{
						TagLib.Tag tag = file.Tag;
						string rel = f.Substring(folder.Length + 1).Replace('\\', '/').ToLowerInvariant();
						Tracks.Add(new Track
						{
							Path = f,
							Guid = new Guid(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(rel))),
							DurationMS = (long)file.Properties.Duration.TotalMilliseconds,
							Title = string.IsNullOrEmpty(tag.Title) ? System.IO.Path.GetFileNameWithoutExtension(f) : tag.Title,
							Artist = tag.JoinedPerformers ?? "",
							Album = tag.Album ?? "",
							Genre = tag.JoinedGenres ?? "",
							Year = tag.Year == 0 ? "" : tag.Year.ToString(Inv),
						});
					}
				}
				catch
				{
					// not an audio file
				}
			}
			TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0], Inv));
			listener.Start();
			Console.WriteLine("media library '{0}' ({1} tracks) on {2}", LibName, Tracks.Count, listener.LocalEndpoint);
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => Serve(client)) { IsBackground = true }.Start();
			}
		}

		static void Serve(TcpClient client)
		{
			Session session = new Session();
			string who = client.Client.RemoteEndPoint.ToString();
			try
			{
				using (client)
				using (NetworkStream ns = client.GetStream())
				{
					Decoder decoder = Encoding.UTF8.GetDecoder();
					byte[] chunk = new byte[8192];
					char[] chars = new char[Encoding.UTF8.GetMaxCharCount(chunk.Length)];
					string pending = "";
					int n, at;
					while ((n = ns.Read(chunk, 0, chunk.Length)) > 0)
					{
						pending += new string(chars, 0, decoder.GetChars(chunk, 0, n, chars, 0));
						while ((at = pending.IndexOf(Terminator, StringComparison.Ordinal)) >= 0)
						{
							string msg = pending.Substring(0, at);
							pending = pending.Substring(at + Terminator.Length);
							int semi = msg.IndexOf(';');
							string cmd = semi < 0 ? msg : msg.Substring(0, semi), param = semi < 0 ? "" : msg.Substring(semi + 1);
							Console.WriteLine("{0} {1}", who, cmd.StartsWith("AUTH ") ? "AUTH" : cmd);
							if (cmd.StartsWith("AUTH "))
							{
								session.Authed = msg.Substring(5) == Password;
								Send(ns, (session.Authed ? "OK" : "ERROR wrong password") + Terminator);
							}
							else if (!session.Authed)
								Send(ns, "ERROR not authenticated" + Terminator);
							else if (cmd == "LIB_GET_TRACK")
								Transfer(ns, param.Split(new[] { ';' }, 3));
							else
							{
								string reply;
								lock (Locker)
									reply = Reply(cmd, param, session);
								Send(ns, reply + Terminator);
							}
						}
					}
				}
			}
			catch (IOException)
			{
			}
			Console.WriteLine("{0} closed", who);
		}

		static void Send(NetworkStream ns, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			ns.Write(bytes, 0, bytes.Length);
		}

		static string Reply(string cmd, string param, Session session)
		{
			switch (cmd)
			{
				case "PING":
					return "OK";
				case "FIND_TRACK_BY_GUID":
				case "FIND_TRACK_BY_FILENAME":
					return Record(Lookup(param));
				case "FIND_INIT":
				case "FIND_INIT_TAGS":
					session.FindText = param;
					session.FindPos = 0;
					return "OK";
			}
			string[] p = param.Split(new[] { ';' }, 2);
			string rest = p.Length > 1 ? p[1] : null;
			if (!string.Equals(p[0], LibName, StringComparison.OrdinalIgnoreCase))
				return "ERROR unknown media library " + p[0];
			switch (cmd)
			{
				case "LIB_GET_TRACK_COUNT":
					return Tracks.Count.ToString(Inv);
				case "LIB_GET_INFO":
					return LibName + "|" + Tracks.Count.ToString(Inv);
				case "LIB_GET_TRACK_IDX":
					int idx;
					return Record(int.TryParse(rest, NumberStyles.Integer, Inv, out idx) && idx >= 0 && idx < Tracks.Count ? Tracks[idx] : null);
				case "LIB_GET_TRACK_RANDOM":
				case "LIB_GET_TRACK_RANDOM_LTP":
				case "LIB_GET_TRACK_RANDOM_LRP":
					// lib[;targetDuration][;filter]
					TimeSpan target = TimeSpan.MaxValue;
					string filter = rest;
					if (rest != null)
					{
						string[] q = rest.Split(new[] { ';' }, 2);
						if (TimeSpan.TryParse(q[0], Inv, out target))
							filter = q.Length > 1 ? q[1] : null;
						else
							target = TimeSpan.MaxValue;
					}
					List<Track> list = Tracks.Where(t => Matches(t, filter) && t.DurationMS <= target.TotalMilliseconds).ToList();
					if (list.Count > 0 && cmd.EndsWith("_LTP"))
						list = list.Where(t => t.Plays == list.Min(x => x.Plays)).ToList();
					if (list.Count > 0 && cmd.EndsWith("_LRP"))
						list = list.Where(t => t.LastPlayed == list.Min(x => x.LastPlayed)).ToList();
					return Record(list.Count > 0 ? list[Rnd.Next(list.Count)] : null);
				case "LIB_GET_TRACK_SEQUENTIAL":
					for (int i = 0; i < Tracks.Count; i++)
					{
						Track t = Tracks[Pointer];
						Pointer = (Pointer + 1) % Tracks.Count;
						if (Matches(t, rest))
							return Record(t);
					}
					return Record(null);
				case "LIB_RESET_TRACK_POINTER":
					Pointer = 0;
					return "OK";
				case "FIND_NEXT":
				case "FIND_NEXT_TAGS":
					bool names = cmd == "FIND_NEXT";
					while (session.FindPos < Tracks.Count)
					{
						Track t = Tracks[session.FindPos++];
						if (Matches(t, session.FindText, names, !names) && Matches(t, rest))
							return Record(t);
					}
					return "ERROR no more tracks";
				case "LIB_ADD_ENTRY":
					// lib;guid or filename;getFilterData: the client uses the entry, counted as a play
					Track played = Lookup(rest == null ? "" : rest.Substring(0, Math.Max(rest.LastIndexOf(';'), 0)));
					if (played == null)
						return Record(null);
					played.Plays++;
					played.LastPlayed = DateTime.Now;
					PlayTimes.Add(played.LastPlayed);
					return "OK";
				case "LIB_GET_STATISTICS":
					// lib;since(s);updateQueueAge -> plays since then | time of the last of them
					DateTime since;
					if (rest == null || !DateTime.TryParse(rest.Split(';')[0], Inv, DateTimeStyles.None, out since))
						return "ERROR bad date";
					List<DateTime> plays = PlayTimes.Where(x => x >= since).ToList();
					return plays.Count.ToString(Inv) + "|" + (plays.Count > 0 ? plays.Max() : since).ToString("o");
				case "LIB_GET_FILTER_STATISTICS":
					return PlayTimes.Count.ToString(Inv) + "|" + (PlayTimes.Count > 0 ? PlayTimes.Max() : DateTime.MinValue).ToString("o");
				case "LIB_INIT_STATS":
					PlayTimes.Clear();
					foreach (Track t in Tracks)
					{
						t.Plays = 0;
						t.LastPlayed = DateTime.MinValue;
					}
					return "OK";
			}
			return "ERROR unknown command " + cmd;
		}

		static Track Lookup(string name)
		{
			Guid g;
			if (Guid.TryParseExact(name, "B", out g))
				return Tracks.Find(t => t.Guid == g);
			return Tracks.Find(t => string.Equals(t.Path, name, StringComparison.OrdinalIgnoreCase))
				?? Tracks.Find(t => string.Equals(System.IO.Path.GetFileName(t.Path), name, StringComparison.OrdinalIgnoreCase));
		}

		static bool Matches(Track t, string text, bool names = true, bool tags = true)
		{
			if (string.IsNullOrEmpty(text))
				return true;
			Func<string, bool> has = s => s.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
			return names && has(t.Path) || tags && (has(t.Artist) || has(t.Title) || has(t.Album) || has(t.Genre) || has(t.Year));
		}

		// a track: path, duration in ms, GUID, title, artist, album, genre, year, separated by the string tag separator
		static string Record(Track t)
		{
			if (t == null)
				return "ERROR track not found";
			return string.Join(Separator, t.Path, t.DurationMS.ToString(Inv), t.Guid.ToString("B"), t.Title, t.Artist, t.Album, t.Genre, t.Year);
		}

		// machine;lib;guid or filename -> FILENAME_A:name, FILE_DATA_A:base64 parts, each closed by the separator, then OK
		static void Transfer(NetworkStream ns, string[] p)
		{
			Track t;
			lock (Locker)
				t = p.Length == 3 && string.Equals(p[1], LibName, StringComparison.OrdinalIgnoreCase) ? Lookup(p[2]) : null;
			if (t != null)
			{
				Send(ns, "FILENAME_A:" + System.IO.Path.GetFileName(t.Path) + Separator);
				using (FileStream fs = File.OpenRead(t.Path))
				{
					byte[] buffer = new byte[49152];
					int n;
					while ((n = fs.Read(buffer, 0, buffer.Length)) > 0)
						Send(ns, "FILE_DATA_A:" + Convert.ToBase64String(buffer, 0, n) + Separator);
				}
			}
			Send(ns, "OK" + Terminator);
		}
	}
}

// Stand-in for BASS.NET's tag reader (Un4seen.Bass.AddOn.Tags, not served here): tags come from TagLib# (TagLibSharp), which reads every format. See README.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Un4seen.Bass.AddOn.Tags
{
	public enum TAGINFOEncoding { Utf8 = 2, Utf8OrLatin1 = 3 }

	[Serializable]
	public sealed class TagPicture
	{
		public enum PICTURE_TYPE : byte
		{
			Unknown = 0, Icon = 1, OtherIcon = 2, FrontAlbumCover = 3, BackAlbumCover = 4, LeafletPage = 5, Media = 6, LeadArtist = 7, Artists = 8,
			Conductor = 9, Band = 10, Composer = 11, Lyricist = 12, RecordingLocation = 13, DuringRecording = 14, DuringPerformance = 15,
			VideoCapture = 16, ColouredFish = 17, Illustration = 18, BandLogo = 19, PublisherLogo = 20
		}
		public TagLib.PictureType PictureType = TagLib.PictureType.FrontCover;
		public string Description = string.Empty;
		internal string MIMEType = "image/jpeg";
		internal byte[] Data;
		public Image PictureImage { get { try { return Data == null ? null : Image.FromStream(new MemoryStream(Data)); } catch { return null; } } }

		public TagPicture(string file)
		{
			try { Data = File.ReadAllBytes(file); MIMEType = Mime(file); } catch { Data = null; }
		}
		public TagPicture(Image image, PICTURE_TYPE pictureType, string description)
		{
			PictureType = (TagLib.PictureType)pictureType;
			Description = description ?? string.Empty;
			if (image == null) return;
			using (var ms = new MemoryStream()) { new Bitmap(image).Save(ms, ImageFormat.Jpeg); Data = ms.ToArray(); }
		}
		internal TagPicture(byte[] data, string mimeType, PICTURE_TYPE pictureType, string description)
		{
			Data = data; MIMEType = mimeType ?? MIMEType; PictureType = (TagLib.PictureType)pictureType; Description = description ?? string.Empty;
		}
		internal static string Mime(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant()) { case ".png": return "image/png"; case ".gif": return "image/gif"; case ".bmp": return "image/bmp"; default: return "image/jpeg"; }
		}
		public static Image LoadImageFromFile(string file)
		{
			try { return Image.FromStream(new MemoryStream(File.ReadAllBytes(file))); } catch { return null; }
		}
		public static bool SaveImageToFile(Image image, string file, ImageFormat format)
		{
			if (image == null || string.IsNullOrEmpty(file)) return false;
			try { using (var b = new Bitmap(image)) b.Save(file, format); return true; } catch { return false; }
		}
	}

	[Serializable]
	public sealed class TAG_INFO
	{
		public string title = string.Empty, artist = string.Empty, album = string.Empty, albumartist = string.Empty, year = string.Empty,
			comment = string.Empty, genre = string.Empty, track = string.Empty, disc = string.Empty, copyright = string.Empty,
			encodedby = string.Empty, composer = string.Empty, publisher = string.Empty, lyricist = string.Empty, remixer = string.Empty,
			producer = string.Empty, bpm = string.Empty, filename = string.Empty, conductor = string.Empty, grouping = string.Empty,
			mood = string.Empty, rating = string.Empty, isrc = string.Empty, style = string.Empty, energy = string.Empty, gender = string.Empty,
			country = string.Empty, pfrestrictions = string.Empty, proppfrexx = string.Empty;
		public float replaygain_track_gain = -100f, replaygain_track_peak = -1f;
		public double duration;
		public int bitrate;
		public BASSTag tagType = BASSTag.BASS_TAG_UNKNOWN;
		public BASS_CHANNELINFO channelinfo = new BASS_CHANNELINFO();
		private List<string> _native = new List<string>();
		private List<TagPicture> _pictures = new List<TagPicture>();

		public TAG_INFO() { }
		public TAG_INFO(string FileName) : this(FileName, true) { }
		public TAG_INFO(string FileName, bool setDefaultTitle)
		{
			filename = FileName ?? string.Empty;
			if (setDefaultTitle) title = Path.GetFileNameWithoutExtension(filename);
		}

		public string[] NativeTags { get { return _native.ToArray(); } }
		public int NativeTagsCount { get { return _native.Count; } }
		public int PictureCount { get { return _pictures.Count; } }

		public string NativeTag(string tagname)
		{
			string p = tagname + "=";
			string hit = _native.FirstOrDefault(t => t.StartsWith(p, StringComparison.OrdinalIgnoreCase));
			return hit == null ? null : hit.Substring(p.Length);
		}
		public void AddOrReplaceNativeTag(string tagname, string value)
		{
			RemoveNativeTag(tagname);
			_native.Add(tagname + "=" + value);
		}
		public void RemoveNativeTag(string tagname) { _native.RemoveAll(t => t.StartsWith(tagname + "=", StringComparison.OrdinalIgnoreCase)); }
		internal void AddNative(string name, string value) { if (!string.IsNullOrEmpty(value)) _native.Add(name + "=" + value); }

		public void AddPicture(TagPicture tagPicture) { if (tagPicture != null) _pictures.Add(tagPicture); }
		public void RemoveAllPictures() { _pictures.Clear(); }
		public TagPicture PictureGet(int i) { return i >= 0 && i < _pictures.Count ? _pictures[i] : null; }
		public Image PictureGetImage(int i) { TagPicture p = PictureGet(i); return p == null ? null : p.PictureImage; }

		// Pictures lying next to the file: folder.jpg, cover.*, <album>.*.
		public static List<TagPicture> ReadPicturesFromDirectory(string filename, string album, string pattern, bool all)
		{
			var list = new List<TagPicture>();
			string dir;
			try { dir = Path.GetDirectoryName(Path.GetFullPath(filename)); if (!Directory.Exists(dir)) return list; } catch { return list; }
			var names = new List<string> { "folder", "cover", "front" };
			if (!string.IsNullOrEmpty(album)) names.Insert(0, album);
			foreach (string f in Directory.GetFiles(dir, string.IsNullOrEmpty(pattern) ? "*.*" : pattern))
			{
				string ext = Path.GetExtension(f).ToLowerInvariant();
				if (ext != ".jpg" && ext != ".jpeg" && ext != ".png" && ext != ".gif" && ext != ".bmp") continue;
				if (all || names.Any(n => string.Equals(Path.GetFileNameWithoutExtension(f), n, StringComparison.OrdinalIgnoreCase)))
				{
					var p = new TagPicture(f) { Description = Path.GetFileName(f) };
					if (p.Data != null) list.Add(p);
				}
			}
			return list;
		}

		// Stream meta data ("StreamTitle='Artist - Title';" or KEY=value list): nothing to read here, the stream tags pointer is always empty.
		public bool UpdateFromMETA(IntPtr data, TAGINFOEncoding encoding, bool multiple)
		{
			if (data == IntPtr.Zero) return false;
			// The encoding and multiple arguments are ignored: the block is always read as an ANSI
			// string and only a StreamTitle entry is parsed, whereas BASS.NET decodes by the
			// encoding given and can also read KEY=value lists.
			string meta = Marshal.PtrToStringAnsi(data);
			int i = meta == null ? -1 : meta.IndexOf("StreamTitle='", StringComparison.Ordinal);
			if (i < 0) return false;
			string t = meta.Substring(i + 13);
			t = t.Substring(0, Math.Max(0, t.IndexOf("';", StringComparison.Ordinal) < 0 ? t.Length : t.IndexOf("';", StringComparison.Ordinal)));
			int dash = t.IndexOf(" - ", StringComparison.Ordinal);
			string nt = dash < 0 ? t : t.Substring(dash + 3), na = dash < 0 ? artist : t.Substring(0, dash);
			bool changed = nt != title || na != artist;
			title = nt; artist = na;
			return changed;
		}

		public TAG_INFO Clone()
		{
			var c = (TAG_INFO)MemberwiseClone();
			c._native = new List<string>(_native);
			c._pictures = new List<TagPicture>(_pictures);
			c.channelinfo = new BASS_CHANNELINFO { freq = channelinfo.freq, chans = channelinfo.chans, origres = channelinfo.origres, flags = channelinfo.flags, ctype = channelinfo.ctype, filename = channelinfo.filename };
			return c;
		}
		public override string ToString() { return string.IsNullOrEmpty(artist) ? title : artist + " - " + title; }
	}

	public static class BassTags
	{
		public static bool EvalNativeTAGs = true, ReadPictureTAGs = true;
		// WAV files open with their bext and cart chunks (TagLib's own RIFF reader skips them), for the reading here and the saves after it
		static BassTags() { TagLib.Riff.WaveFile.Register(); }

		public static TAG_INFO BASS_TAG_GetFromFile(string file) { return BASS_TAG_GetFromFile(file, true, true); }
		/// <summary>
		/// The prescan argument is ignored, because no BASS stream is created and TagLib opens the
		/// file. Duration and bitrate are then what TagLib's header reading gives, not a prescanned
		/// length as in BASS.NET.
		/// </summary>
		public static TAG_INFO BASS_TAG_GetFromFile(string file, bool setDefaultTitle, bool prescan)
		{
			var tags = new TAG_INFO(file, setDefaultTitle);
			return BASS_TAG_GetFromFile(file, prescan, tags) ? tags : null;
		}
		public static bool BASS_TAG_GetFromFile(string file, bool prescan, TAG_INFO tags)
		{
			if (tags == null || string.IsNullOrEmpty(file)) return false;
			TagLib.File f;
			try { f = TagLib.File.Create(file); }
			catch (Exception) { return false; }
			using (f)
			{
				tags.filename = file;
				Fill(f, tags);
			}
			return true;
		}
		public static bool BASS_TAG_GetFromFile(int stream, TAG_INFO tags)
		{
			// For a stream with a file name, this reopens that file through TagLib, and
			// channelinfo comes from TagLib's properties rather than the stream's own info.
			// BASS.NET instead reads the tags the open stream holds. A stream without a usable
			// file gets only the BASS channel info and length, and false is returned.
			BASS_CHANNELINFO info = Bass.BASS_ChannelGetInfo(stream);
			if (info == null || tags == null) return false;
			if (!string.IsNullOrEmpty(info.filename) && BASS_TAG_GetFromFile(info.filename, true, tags)) return true;
			tags.channelinfo = info;
			tags.duration = Bass.BASS_ChannelBytes2Seconds(stream, Bass.BASS_ChannelGetLength(stream));
			return false;
		}
		// Internet streams do not open here.
		public static bool BASS_TAG_GetFromURL(int stream, TAG_INFO tags) { return false; }
		/// <summary>
		/// This always returns false with nothing read, unlike BASS.NET, which parses an ID3v2
		/// block at the given pointer into tags.
		/// </summary>
		public static bool ReadID3v2(IntPtr p, TAG_INFO tags) { return false; }

		private static void Fill(TagLib.File f, TAG_INFO t)
		{
			TagLib.Tag g = f.Tag;
			Func<string, string> s = x => x ?? string.Empty;
			t.title = string.IsNullOrEmpty(g.Title) ? t.title : g.Title;
			t.artist = s(g.JoinedPerformers);
			t.albumartist = s(g.JoinedAlbumArtists);
			t.album = s(g.Album);
			t.year = g.Year > 0 ? g.Year.ToString() : string.Empty;
			t.genre = s(g.JoinedGenres);
			t.comment = s(g.Comment);
			t.track = g.Track > 0 ? (g.TrackCount > 0 ? g.Track + "/" + g.TrackCount : g.Track.ToString()) : string.Empty;
			t.disc = g.Disc > 0 ? (g.DiscCount > 0 ? g.Disc + "/" + g.DiscCount : g.Disc.ToString()) : string.Empty;
			t.bpm = g.BeatsPerMinute > 0 ? g.BeatsPerMinute.ToString() : string.Empty;
			t.composer = s(g.JoinedComposers);
			t.conductor = s(g.Conductor);
			t.grouping = s(g.Grouping);
			t.copyright = s(g.Copyright);
			t.publisher = s(g.Publisher);
			t.isrc = s(g.ISRC);
			t.remixer = s(g.RemixedBy);
			if (!double.IsNaN(g.ReplayGainTrackGain)) t.replaygain_track_gain = (float)g.ReplayGainTrackGain;
			if (!double.IsNaN(g.ReplayGainTrackPeak)) t.replaygain_track_peak = (float)g.ReplayGainTrackPeak;
			t.encodedby = Custom(f, "ENCODEDBY", "TENC");
			t.lyricist = Custom(f, "LYRICIST", "TEXT");
			t.mood = Custom(f, "MOOD", "TMOO");
			t.producer = Custom(f, "PRODUCER", null);
			t.rating = (f.GetTag(TagLib.TagTypes.Id3v2, false) as TagLib.Id3v2.Tag)?.GetFrames<TagLib.Id3v2.PopularimeterFrame>().FirstOrDefault()?.Rating.ToString() ?? Custom(f, "RATING", null);
			t.style = Custom(f, "STYLE", null);
			t.energy = Custom(f, "ENERGY", null);
			t.gender = Custom(f, "GENDER", null);
			t.country = Custom(f, "COUNTRY", null);
			t.pfrestrictions = Custom(f, "PFRESTRICTIONS", null);
			t.proppfrexx = Custom(f, "PROPPFREXX", null);
			if (f.Properties != null)
			{
				t.duration = f.Properties.Duration.TotalSeconds;
				t.bitrate = f.Properties.AudioBitrate;
				t.channelinfo = new BASS_CHANNELINFO { chans = f.Properties.AudioChannels, freq = f.Properties.AudioSampleRate, origres = f.Properties.BitsPerSample, ctype = CType(f), filename = f.Name };
			}
			t.tagType = TagType(f.TagTypes);
			if (BassTags.ReadPictureTAGs)
				foreach (TagLib.IPicture p in g.Pictures)
					t.AddPicture(new TagPicture(p.Data.Data, p.MimeType, (TagPicture.PICTURE_TYPE)(byte)p.Type, p.Description));
			if (BassTags.EvalNativeTAGs) Native(f, t);
		}

		// A field by name in the formats' own free-text frames (ID3v2 frame id or TXXX, Xiph, APE, MP4 freeform, ASF).
		private static string Custom(TagLib.File f, string name, string id3)
		{
			if (f.GetTag(TagLib.TagTypes.Id3v2, false) is TagLib.Id3v2.Tag v2)
			{
				if (id3 != null) { string x = v2.GetTextAsString(TagLib.ByteVector.FromString(id3, TagLib.StringType.Latin1)); if (!string.IsNullOrEmpty(x)) return x; }
				var u = TagLib.Id3v2.UserTextInformationFrame.Get(v2, name, TagLib.StringType.UTF8, false, true);
				if (u != null && u.Text.Length > 0) return u.Text[0];
			}
			if (f.GetTag(TagLib.TagTypes.Xiph, false) is TagLib.Ogg.XiphComment xc) { string x = xc.GetFirstField(name); if (!string.IsNullOrEmpty(x)) return x; }
			if (f.GetTag(TagLib.TagTypes.Ape, false) is TagLib.Ape.Tag ape) { var it = ape.GetItem(name); if (it != null) return it.ToString(); }
			if (f.GetTag(TagLib.TagTypes.Apple, false) is TagLib.Mpeg4.AppleTag ap) { string x = ap.GetDashBox("com.apple.iTunes", name); if (!string.IsNullOrEmpty(x)) return x; }
			if (f.GetTag(TagLib.TagTypes.Asf, false) is TagLib.Asf.Tag asf) { string x = asf.GetDescriptorString("WM/" + name, name); if (!string.IsNullOrEmpty(x)) return x; }
			return string.Empty;
		}

		private static void Native(TagLib.File f, TAG_INFO t)
		{
			if (f.GetTag(TagLib.TagTypes.Id3v2, false) is TagLib.Id3v2.Tag v2)
				foreach (TagLib.Id3v2.Frame fr in v2)
				{
					if (fr is TagLib.Id3v2.UserTextInformationFrame u) t.AddNative(u.Description, string.Join(";", u.Text));
					else if (fr is TagLib.Id3v2.TextInformationFrame tx) t.AddNative(fr.FrameId.ToString(), string.Join(";", tx.Text));
					else if (fr is TagLib.Id3v2.CommentsFrame cm) t.AddNative("COMM", cm.Text);
				}
			if (f.GetTag(TagLib.TagTypes.Xiph, false) is TagLib.Ogg.XiphComment xc)
				foreach (string k in xc) t.AddNative(k, string.Join(";", xc.GetField(k)));
			if (f.GetTag(TagLib.TagTypes.Ape, false) is TagLib.Ape.Tag ape)
				foreach (string k in ape) t.AddNative(k, ape.GetItem(k).ToString());
			if (f.GetTag(TagLib.TagTypes.Asf, false) is TagLib.Asf.Tag asf)
				foreach (TagLib.Asf.ContentDescriptor d in asf) t.AddNative(d.Name, d.ToString());
			// broadcast wave chunks, under the names the tag editor's RIFF page reads
			if (f is TagLib.Riff.WaveFile && f.GetTag(TagLib.TagTypes.BroadcastExtension, false) is TagLib.Riff.BextTag b)
				foreach (var (k, v) in new[] { ("Description", string.Join(";", b.BextDescription)), ("Originator", b.BextOriginator), ("OriginatorReference", b.BextOriginatorReference),
					("OriginationDate", b.BextOriginationDate), ("OriginationTime", b.BextOriginationTime), ("TimeReference", b.BextTimeReference.ToString()), ("UMID", b.BextUMID), ("CodingHistory", b.BextCodingHistory) })
					t.AddNative("BWF" + k, v);
			if (f is TagLib.Riff.WaveFile && f.GetTag(TagLib.TagTypes.Cart, false) is TagLib.Riff.CartTag c)
				foreach (var (k, v) in new[] { ("Version", c.CartVersion), ("Title", c.CartTitle), ("Artist", c.CartArtist), ("CutID", c.CartCutID), ("ClientID", c.CartClientID),
					("Category", c.CartCategory), ("Classification", c.CartClassification), ("OutCue", c.CartOutCue), ("StartDate", c.CartStartDate), ("StartTime", c.CartStartTime),
					("EndDate", c.CartEndDate), ("EndTime", c.CartEndTime), ("ProducerAppID", c.CartProducerAppID), ("ProducerAppVersion", c.CartProducerAppVersion),
					("UserDef", c.CartUserDef), ("LevelReference", c.LevelReference.ToString()), ("URL", c.CartURL), ("TagText", c.CartTagText) })
					t.AddNative("CART" + k, v);
		}

		private static BASSTag TagType(TagLib.TagTypes types)
		{
			if ((types & TagLib.TagTypes.Id3v2) != 0) return BASSTag.BASS_TAG_ID3V2;
			if ((types & TagLib.TagTypes.Xiph) != 0) return BASSTag.BASS_TAG_OGG;
			if ((types & TagLib.TagTypes.Ape) != 0) return BASSTag.BASS_TAG_APE;
			if ((types & TagLib.TagTypes.Apple) != 0) return BASSTag.BASS_TAG_MP4;
			if ((types & TagLib.TagTypes.Asf) != 0) return BASSTag.BASS_TAG_WMA;
			if ((types & TagLib.TagTypes.RiffInfo) != 0) return BASSTag.BASS_TAG_RIFF_INFO;
			if ((types & TagLib.TagTypes.Id3v1) != 0) return BASSTag.BASS_TAG_ID3;
			return BASSTag.BASS_TAG_UNKNOWN;
		}

		/// <summary>
		/// The channel type comes from the file extension, and for .ogg from the MIME type TagLib
		/// reports, not from a decoded stream as in BASS.NET. So a file with the wrong extension
		/// gets the type its extension names, and any unlisted extension gives BASS_CTYPE_UNKNOWN.
		/// </summary>
		private static BASSChannelType CType(TagLib.File f)
		{
			switch (Path.GetExtension(f.Name).ToLowerInvariant())
			{
				case ".mp3": return BASSChannelType.BASS_CTYPE_STREAM_MP3;
				case ".mp2": return BASSChannelType.BASS_CTYPE_STREAM_MP2;
				case ".mp1": return BASSChannelType.BASS_CTYPE_STREAM_MP1;
				case ".ogg": return f is TagLib.Ogg.File && f.MimeType.Contains("flac") ? BASSChannelType.BASS_CTYPE_STREAM_FLAC_OGG : BASSChannelType.BASS_CTYPE_STREAM_OGG;
				case ".oga": return BASSChannelType.BASS_CTYPE_STREAM_FLAC_OGG;
				case ".opus": return BASSChannelType.BASS_CTYPE_STREAM_OPUS;
				case ".flac": return BASSChannelType.BASS_CTYPE_STREAM_FLAC;
				case ".wav": return BASSChannelType.BASS_CTYPE_STREAM_WAV;
				case ".aif": case ".aiff": return BASSChannelType.BASS_CTYPE_STREAM_AIFF;
				case ".wma": case ".asf": return BASSChannelType.BASS_CTYPE_STREAM_WMA;
				case ".m4a": case ".mp4": case ".m4b": return BASSChannelType.BASS_CTYPE_STREAM_MP4;
				case ".aac": return BASSChannelType.BASS_CTYPE_STREAM_AAC;
				case ".ape": return BASSChannelType.BASS_CTYPE_STREAM_APE;
				case ".wv": return BASSChannelType.BASS_CTYPE_STREAM_WV;
				case ".mpc": return BASSChannelType.BASS_CTYPE_STREAM_MPC;
				case ".spx": return BASSChannelType.BASS_CTYPE_STREAM_SPX;
				case ".tta": return BASSChannelType.BASS_CTYPE_STREAM_TTA;
				case ".dsf": case ".dff": return BASSChannelType.BASS_CTYPE_STREAM_DSD;
				default: return BASSChannelType.BASS_CTYPE_UNKNOWN;
			}
		}
	}
}
